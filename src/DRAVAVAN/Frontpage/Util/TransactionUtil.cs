/*
 * Shows pending promo transactions one at a time as reward dialogs by walking a shared enumerator.
 * ProcessTransactions pulls the first token or contest transaction, and the button on that dialog
 * advances to the next one, so each dialog opens only after the previous one is dismissed. The
 * enumerator is consumed as it goes, and the chain stops when MoveNext returns false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Util
{
    public class TransactionUtil
    {

        private IEnumerator<PromoTransactionVO> m_pendingTransactionsIterator;

        public TransactionUtil(IEnumerator<PromoTransactionVO> transactions)
        {
            m_pendingTransactionsIterator = transactions;
        }

        public void ProcessTransactions()
        {
            ProcessTransaction();
        }

        private void ProcessTransaction()
        {
            // A transaction that is neither a token nor a contest type shows no message, so the
            // chain moves straight on to the next one.
            if (m_pendingTransactionsIterator.MoveNext())
            {
                if (m_pendingTransactionsIterator.Current.IsTransactionToken() || m_pendingTransactionsIterator.Current.IsTransactionContest())
                {
                    ShowTransaction(m_pendingTransactionsIterator.Current);
                }
                else
                {
                    ProcessTransaction();
                }
            }
        }

        /// <summary>
        /// Contest transactions get star and balloon effects. The token reward animation appears
        /// only for token transactions whose award is above zero.
        /// </summary>
        private void ShowTransaction(PromoTransactionVO transactionData)
        {
            var vo = GenericErrorDataVO.Create()
                .AddHeader(transactionData.GetHeaderCopy())
                .AddMessage(transactionData.GetBodyCopy())
                .AddStarEffects(transactionData.IsTransactionContest())
                .AddFireworkParticles(1F)
                .AddConfettiParticles(2.5F)
                .AddBalloonParticles(transactionData.IsTransactionContest())
                .AddTokenReward(transactionData.GetTokenAward(), 0.5F, 0.05F, transactionData.IsTransactionToken() && transactionData.GetTokenAward() > 0)
                .OverrideBlockerAlpha(1F)
                .AddButton(transactionData.GetButtonCopy(), () =>
                {
                    // On dismiss, the press is tracked and the token award is added to user credit
                    // whatever the transaction type. The next transaction is then pulled, so the
                    // recursion continues from inside this callback.
                    AppContent.Instance.TrackingManager.TrackPromoOnSuccess(transactionData.Url, string.Empty, string.Empty);
                    AppContent.Instance.UserData.UpdateUserCredit(transactionData.GetTokenAward());
                    ProcessTransaction();
                });

            AppContent.UIFactory.ShowInfoError(vo);
        }
    }
}
