/*
 * Contract for driving a purchase payment: async receipt printing and transaction recovery, with
 * synchronous void, signature and status-check calls.
 */
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;

namespace PaymentService
{
    public interface IPurchaseController
    {
        Task PrintReceipts(AuthorizationStatus authorizationStatus);
        Task RecoverTransaction();
        void Void(string eftTransactionId);
        void SignatureScreen();
        void CheckTransactionStatus();
    }
}
