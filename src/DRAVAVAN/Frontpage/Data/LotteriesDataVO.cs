/*
 * Lottery results response. On success it reads a list of lotteries and a reward. Each lottery
 * holds a name, a game ID, and last and next draw details. Each draw holds a date in seconds, a
 * prize, an image URL and its numbers.
 */
using System.Collections.Generic;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class LotteriesDataVO : BaseNetDataVO
    {
        public List<LotteryDataVO> Lotteries;
        public RewardDataVO RewardDataVO;

        /// <summary>
        /// Serialization is opted into by the BaseNetDataVO constructor, which runs before this
        /// one.
        /// </summary>
        public LotteriesDataVO() {}

        public override void DeserializeData()
        {
            Lotteries = Serialization.DeserializeListVO<LotteryDataVO>("lotteries");
            this.RewardDataVO = Serialization.DeserializeElementVO<RewardDataVO>("reward");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }

    public class LotteryDataVO : KAbstractDataVO
    {
        public string Name;
        public string GameId;
        public LotteryGameDetailsDataVO LastDraw;
        public LotteryGameDetailsDataVO NextDraw;

        public LotteryDataVO() : base() { OptInSerialization(); }

        public override void DeserializeProperties()
        {
            Name = Serialization.DeserializeElement<string>("name");
            GameId = Serialization.DeserializeElement<string>("gameId");
            LastDraw = Serialization.DeserializeElementVO<LotteryGameDetailsDataVO>("lastDraw");
            NextDraw = Serialization.DeserializeElementVO<LotteryGameDetailsDataVO>("nextDraw");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }

    public class LotteryGameDetailsDataVO : KAbstractDataVO
    {
        public long Date;
        public string Prize;
        public string ImgUrl;
        public LotteryNumbersDataVO Numbers;

        public LotteryGameDetailsDataVO() : base() { OptInSerialization(); }

        public override void DeserializeProperties()
        {
            // Divides by 1000 while reading, so 5000 becomes 5 seconds.
            Date = Serialization.DeserializeElement<long>("date") / 1000;
            ImgUrl = Serialization.DeserializeElement<string>("img");
            Numbers = Serialization.DeserializeElementVO<LotteryNumbersDataVO>("numbers");
            Prize = Serialization.DeserializeElement<string>("prize");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }

    public class LotteryNumbersDataVO : KAbstractDataVO
    {
        /// <summary>
        /// Numbers are kept as strings, exactly as they arrive in the list element.
        /// </summary>
        public List<string> Numbers;
        public string Special;
        /// <summary>
        /// The special and multiplier values are also strings, and they are not parsed here.
        /// </summary>
        public string Multiplier;

        public LotteryNumbersDataVO() : base() { OptInSerialization(); }

        public override void DeserializeProperties()
        {
            Numbers = Serialization.DeserializeList<string>("list");
            Special = Serialization.DeserializeElement<string>("special");
            Multiplier = Serialization.DeserializeElement<string>("multiplier");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
