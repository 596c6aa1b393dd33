/*
 * Claims a transaction by its id and parses the reply into a TransactionDataVO, which is created
 * anew on each validation.
 */
namespace DRAVAVAN.Frontpage.Net {

	public class  ClaimTransactionService : BaseFrontpageService
	{
		
		private Data.BaseNetDataVO transactionDataVO;
		
		
		public ClaimTransactionService( string transactionID ) : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/app/claim-transaction";
			AddParam("transactionId", transactionID);
		}
		
		/// <summary>
		/// Null until ValidateResponseData has run.
		/// </summary>
		public Data.TransactionDataVO TransactionDataVO { get { return transactionDataVO as Data.TransactionDataVO; } }
		
		protected override bool ValidateResponseData()
		{
			transactionDataVO = new Data.TransactionDataVO();
			
			bool success = ValidateBaseNetDataVO( ref transactionDataVO );
			
			return success;
		}

	}

}
