/*
 * Transaction response carrying a token count and three pieces of display copy. These are read
 * only when the base class sees a zero error code.
 */
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class TransactionDataVO : BaseNetDataVO
    {
        /// <summary>
        /// A long, so large balances do not overflow an int.
        /// </summary>
        public long Tokens;
        public string HeaderCopy;
        public string MessageCopy;
        public string ButtonCopy;

        public TransactionDataVO(): base()
        {
        }

        public override void DeserializeData()
        {
            Tokens = Serialization.DeserializeElement<long>("tokens");
            HeaderCopy = Serialization.DeserializeElement<string>("headerCopy");
            MessageCopy = Serialization.DeserializeElement<string>("messageCopy");
            ButtonCopy = Serialization.DeserializeElement<string>("buttonCopy");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }

}
