/*
 * Network response whose DeserializeData reads the whole bonus game path from the "bonusGamePath"
 * key into a BonusGamePathDataVO.
 */
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data.GamePath
{
    public class GamePathDataVO : BaseNetDataVO
    {
        /// <summary>
        /// Int codes 0 to 4 named after the game kinds. They are static readonly rather than const,
        /// so they cannot be used as switch case labels.
        /// </summary>
        public static readonly int GAME_PATH_TYPE_SCRATCHCARD = 0;
        public static readonly int GAME_PATH_TYPE_ADVERTISEMENT = 1;
        public static readonly int GAME_PATH_TYPE_CONTEST = 2;
        public static readonly int GAME_PATH_TYPE_PRIZEWHEEL = 3;
        public static readonly int GAME_PATH_TYPE_PRESS_YOUR_LUCK = 4;

        public BonusGamePathDataVO BonusGamePathDataVO;

        #region Serialization

        public override void DeserializeData()
        {
            BonusGamePathDataVO = Serialization.DeserializeElementVO<BonusGamePathDataVO>("bonusGamePath");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #endregion
    }
}
