/*
 * Contract for driving a refund: async receipt printing and error handling, with synchronous
 * voiding by EFT transaction id and status checks.
 */
using System;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;

namespace PaymentService
{
    public interface IRefundController
    {
        Task PrintReceipts(AuthorizationStatus authorizationStatus);
        void Void(string eftTransactionId);
        Task HandleError(Exception exception);
        void CheckTransactionStatus();
    }
}
