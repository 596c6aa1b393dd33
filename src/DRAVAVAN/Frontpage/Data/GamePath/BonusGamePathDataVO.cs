/*
 * Holds the bonus game path state: the current item id, a game type code and progress counters,
 * plus one result slot for each kind of game. Scratch card, prize wheel and press-your-luck
 * results share GameResultDataVO, while advertisement and contest results have their own classes.
 * GamePathDataVO reads this whole object from its "bonusGamePath" key.
 */
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data.GamePath
{
    public class BonusGamePathDataVO : KAbstractDataVO
    {
        public int CurrentBonusGameItemId;
        public int BonusGameType;
        public int CurrentProgress;
        public int TotalProgress;
        public GameResultDataVO ScratchCardResultDataVO;
        public GameResultDataVO PrizeWheelResultDataVO;
        public GameResultDataVO PressYourLuckResultDataVO;
        public AdvertisementResultDataVO AdvertisementResultDataVO;
        public ContestResultDataVO ContestResultDataVO;

        #region Serialization

        public BonusGamePathDataVO() : base()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            CurrentBonusGameItemId = Serialization.DeserializeElement<int>("currentBonusGameItemId");
            // BonusGameType is a raw int. GamePathDataVO declares int codes 0 to 4 named after the
            // game kinds, but nothing here checks this value or uses it to pick a result slot.
            BonusGameType = Serialization.DeserializeElement<int>("bonusGameType");
            // Both progress counters are stored as sent; nothing here checks that the current
            // value stays within the total.
            CurrentProgress = Serialization.DeserializeElement<int>("currentProgress");
            TotalProgress = Serialization.DeserializeElement<int>("totalProgress");

            ScratchCardResultDataVO = Serialization.DeserializeElementVO<GameResultDataVO>("scratchCardResult");
            // The prize wheel result comes from the "spinWheelResult" key, whose name does not
            // match the field name.
            PrizeWheelResultDataVO = Serialization.DeserializeElementVO<GameResultDataVO>("spinWheelResult");
            PressYourLuckResultDataVO = Serialization.DeserializeElementVO<GameResultDataVO>("pressYourLuckResult");
            AdvertisementResultDataVO = Serialization.DeserializeElementVO<AdvertisementResultDataVO>("advertisementResult");
            ContestResultDataVO = Serialization.DeserializeElementVO<ContestResultDataVO>("contestResult");
        }
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #endregion
    }
}
