/*
 * Describes one bonus game prize: its identity, text, values, redeem and claim data, a nested
 * prize type and nested claim information. It keeps two image URLs, one per asset resolution. The
 * ImageURL property picks between them from the active asset mode each time it is read.
 * PrizeTypeDataVO is nested inside this class and is filled from the "prizeType" key.
 */
using Altetia;
using Altetia.Data;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.Data.GamePath
{
  public class BonusGamePrizeDataVO : KAbstractDataVO
  {
    /// <summary>
    /// Prize type names. They are static readonly rather than const, so they cannot be used as
    /// switch case labels, and nothing in this class compares against them.
    /// </summary>
    public static readonly string PRIZE_TYPE_CASH = "Cash";
    public static readonly string PRIZE_TYPE_TOKEN = "Token";

    public int Id;
    public string Name;
    public string Code;
    public string Description;
    public int PrizeValue;
    public int DollarValue;
    /// <summary>
    /// Returns the tablet URL only when AssetMultiplier equals exactly 2; a multiplier of 1 or 3
    /// gives the phone URL. It reads AssetManager.Instance on every access, so the asset manager
    /// must be set up before this property is used, and the result follows any later change of
    /// asset mode.
    /// </summary>
    public string ImageURL { get { return (AssetManager.Instance.ActiveAssetModeVO.AssetMultiplier == 2) ? ImageURL2X : ImageURL1X; } }
    private string ImageURL1X;
    private string ImageURL2X;
    public string RedeemURL;
    public string ClaimCode;
    public PrizeTypeDataVO PrizeType;
    public BonusGameClaimInformationDataVO BonusGameClaimInformationDataVO;

    public BonusGamePrizeDataVO()
      : base()
    {
      OptInSerialization();
    }

    #region Serialization
    public override void DeserializeProperties()
    {
      Id = Serialization.DeserializeElement<int>("id");
      Name = Serialization.DeserializeElement<string>("name");
      Code = Serialization.DeserializeElement<string>("code");
      Description = Serialization.DeserializeElement<string>("description");
	  PrizeValue = Serialization.DeserializeElement<int>("prizeValue");
      DollarValue = Serialization.DeserializeElement<int>("dollarValue");
      // The phone image fills the 1X field and the tablet image fills the 2X field; ImageURL
      // chooses between these two.
      ImageURL1X = Serialization.DeserializeElement<string>("imageUrlPhone");
      ImageURL2X = Serialization.DeserializeElement<string>("imageUrlTablet");
      RedeemURL = Serialization.DeserializeElement<string>("redeemUrl");
      ClaimCode = Serialization.DeserializeElement<string>("claimCode");
      PrizeType = Serialization.DeserializeElementVO<PrizeTypeDataVO>("prizeType");
      BonusGameClaimInformationDataVO = Serialization.DeserializeElementVO<BonusGameClaimInformationDataVO>("claimInformation");
    }

    protected override void DisposeSelf()
    {
      base.DisposeSelf();
    }
    #endregion  

    /// <summary>
    /// Holds the id, name and description of a prize type, as sent under "prizeType".
    /// </summary>
    public class PrizeTypeDataVO : KAbstractDataVO
    {
      public int Id;

      public string Name;

      public string Description;

      public PrizeTypeDataVO()
        : base()
      {
        OptInSerialization();
      }

      #region Serialization
      public override void DeserializeProperties()
      {
        Id = Serialization.DeserializeElement<int>("id");
        Name = Serialization.DeserializeElement<string>("name");
        Description = Serialization.DeserializeElement<string>("description");
      }

      protected override void DisposeSelf()
      {
        base.DisposeSelf();
      }
      #endregion 
    }
  }
}
