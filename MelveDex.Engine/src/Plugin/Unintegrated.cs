using MelveDex.Engine.Domain.EFT;

namespace MelveDex.Engine.Plugin.Unintegrated
{
    /// <summary>
    /// The engine's provider for a card terminal that is not connected to the app: the cashier takes
    /// the card on the terminal, and the app records the tender as approved, with no card data and no
    /// receipts of its own.
    /// </summary>
    public class EAManagement : Demo.EAManagement
    {
        public override IEFT GetEFT() => new EFT(this);
    }

    public class EFT : Demo.EFT
    {
        public EFT(EAManagement eaManagement) : base(eaManagement) { }

        protected override TransactionResponse Response(TransactionType type, BaseRequest request, string number)
        {
            TransactionResponse response = base.Response(type, request, number);
            response.MaskedCardNumber = null;
            response.CardIssuer = null;
            response.VerificationMethod = EFTVerificationMethod.NotAvailable;
            response.CustomerReceipt = null;
            response.MerchantReceipt = null;
            return response;
        }
    }
}
