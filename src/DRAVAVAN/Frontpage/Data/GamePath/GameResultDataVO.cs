/*
 * Holds the result of one game on the bonus path and is shared by the scratch card, prize wheel
 * and press-your-luck slots of BonusGamePathDataVO. It carries a background image, a top prize
 * text, a claim flag, the prize itself as a nested BonusGamePrizeDataVO, and rules and facts URLs.
 * Every value comes straight from its key, with no fallbacks or checks.
 */
using Altetia;
using Altetia.Data;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.Data.GamePath
{
    public class GameResultDataVO : KAbstractDataVO
    {
        public string BackgroundImgURL;
        public string TopPrize;
        public bool ClaimWinner;
        public BonusGamePrizeDataVO BonusGamePrizeDataVO;
        public string RulesUrl;
        public string FactsUrl;

        public GameResultDataVO() : base()
        {
            OptInSerialization();
        }

        #region KAbstractDataVO
        public override void DeserializeProperties()
        {
            BackgroundImgURL = Serialization.DeserializeElement<string>("backgroundImage");
            TopPrize = Serialization.DeserializeElement<string>("topPrize");
            ClaimWinner = Serialization.DeserializeElement<bool>("claimWinner");
            BonusGamePrizeDataVO = Serialization.DeserializeElementVO<BonusGamePrizeDataVO>("prize");
			RulesUrl = Serialization.DeserializeElement<string>("rulesUrl");
			FactsUrl = Serialization.DeserializeElement<string>("factsUrl");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #endregion
    }
}
