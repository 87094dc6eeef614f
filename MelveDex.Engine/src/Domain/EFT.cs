/*
 * Defines the payment contracts the engine calls and the data they exchange. IPED drives a
 * terminal through async purchase, refund, void and session calls. IPIS packs requests for another
 * app and decodes its reply with ProcessResponse. Requests and responses derive from LoggedObject
 * so they can be written whole to the log. Failures surface as EFTException with an error code,
 * and EFTArgumentException also names the faulty parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelveDex.Engine.Domain.Services;

namespace MelveDex.Engine.Domain.EFT
{
    public delegate void EFTProgressUpdate(string message);

    /// <summary>Marks a plug-in's payment part; it is also an IPED (device) or an IPIS (another app).</summary>
    public interface IEFT { }

    /// <summary>A payment terminal the app drives directly.</summary>
    public interface IPED
    {
        event EFTProgressUpdate ProgressUpdate;

        Task<TransactionResponse> PurchaseAsync(PurchaseRequest purchaseRequest);
        Task<TransactionResponse> RefundAsync(RefundRequest refundRequest);
        Task<TransactionResponse> VoidAsync(VoidRequest voidRequest);
        Task<TransactionResponse> GetTransactionAsync(string EFTTransactionId = "");
        Task<string> GetLastRawTransactionDataAsync();
        Task CancelAsync();
        /// <summary>
        /// Marked obsolete, so any call still compiles and runs but raises a compiler warning.
        /// </summary>
        [Obsolete("Method will be depricated in version 2.0, use functions in IReport")]
        Task SendBatch();
        Task<SessionResponse> StartSessionAsync(string clientReferenceId);
        Task<SessionResponse> FinishSessionAsync();
        /// <summary>
        /// Lets code outside the implementing class raise ProgressUpdate, since an interface event
        /// can only be invoked from inside the class that implements it.
        /// </summary>
        void PublishProgressUpdate(string message);
    }

    /// <summary>A payment initiation service: another app on the device takes the payment and replies.</summary>
    public interface IPIS
    {
        /// <summary>
        /// The request builders and both reply readers use object, so this contract names no
        /// platform type; the same intent and context pair feeds both ProcessResponse and
        /// GetTransactionType.
        /// </summary>
        object GetPurchaseInitiationService(PurchaseRequest request, string applicationName, string schema);
        object GetRefundInitiationService(RefundRequest request, string applicationName, string schema);
        object GetVoidInitiationService(VoidRequest request, string applicationName, string schema);
        object GetLastTransaction(string applicationName, string schema);
        TransactionResponse ProcessResponse(object intent, object context);
        TransactionType GetTransactionType(object intent, object context);
    }

    public enum SessionResponse { Success }

    public enum TransactionType { NotAvailable, Purchase, Refund, Void }

    public enum AuthorizationStatus
    {
        Unknown,
        Success,
        Failed,
        Cancelled,
        PendingOriginalTransaction,
        SignatureNeeded
    }

    public enum ResultCode { Unsuccessful, Success, DevicesUnexpectedInput }

    public enum EFTVerificationMethod { None, NotAvailable, PIN, Signature, PINAndSignature, ChipCard, Card, NYC, UID }

    public enum TenderType { credit, MasterCard, VISA }

    public enum TextSize { Small, Medium, Large }

    public enum TextWeight { Normal, Bold }

    public enum ParamName
    {
        Amount,
        TotalAmount,
        UnknownSurchargeAmountType,
        CurrencyCode,
        TransactionId,
        EFTTransactionId,
        AmountBreakdown,
        ApplicationId,
        RequestType,
        Schema
    }

    /// <summary>Lists the public properties, for the plug-ins' debug log.</summary>
    public abstract class LoggedObject
    {
        /// <summary>
        /// Reads every public property by reflection and joins name=value pairs, so a subclass's
        /// new properties appear without extra code. A null value prints as nothing, and a nested
        /// object prints through its own ToString; an AmountBreakdown with TotalAmount 12.50 shows
        /// TotalAmount=12.50, SurchargeAmount=0 and so on.
        /// </summary>
        public override string ToString() =>
            GetType().Name + " { " + string.Join(", ", GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(this))) + " }";
    }

    public class AmountBreakdown : LoggedObject
    {
        public decimal TotalAmount { get; set; }
        public decimal SurchargeAmount { get; set; }
        public decimal CashbackAmount { get; set; }
        public decimal TipAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public CurrencyCode CurrencyCode { get; set; }
    }

    public abstract class BaseRequest : LoggedObject
    {
        /// <summary>
        /// Printed through AmountBreakdown's own ToString when a request is logged, so the amounts
        /// appear nested inside the request's text.
        /// </summary>
        public AmountBreakdown AmountBreakdown { get; set; }
        public string TransactionId { get; set; }
    }

    public class PurchaseRequest : BaseRequest { }

    public class RefundRequest : BaseRequest { }

    public class VoidRequest : BaseRequest
    {
        public string EFTTransactionId { get; set; }
        public TenderType TenderType { get; set; }
        public string CardNumberShort { get; set; }
    }

    /// <summary>
    /// TextSize and TextWeight read as Small and Normal, the first enum members, when not set.
    /// </summary>
    public class ReceiptLine
    {
        public string Line { get; set; }
        public TextSize TextSize { get; set; }
        public TextWeight TextWeight { get; set; }
    }

    public class Receipt
    {
        public enum ReceiptType { Customer, Merchant }

        /// <summary>
        /// The type is fixed here; only the lines can be replaced later.
        /// </summary>
        public Receipt(ReceiptType type)
        {
            Type = type;
        }

        public ReceiptType Type { get; }
        public List<ReceiptLine> Lines { get; set; } = new List<ReceiptLine>();

        /// <summary>
        /// Gives a short summary such as "Customer receipt, 3 lines"; this is what a logged
        /// TransactionResponse shows for its receipts, since Receipt is not a LoggedObject.
        /// </summary>
        public override string ToString() => Type + " receipt, " + Lines.Count + " lines";
    }

    /// <summary>
    /// Enum fields left unset read as their first member: Unknown status, Unsuccessful result and
    /// NotAvailable type.
    /// </summary>
    public class TransactionResponse : LoggedObject
    {
        public string TransactionId { get; set; }
        public string EFTTransactionId { get; set; }
        public TransactionType TransactionType { get; set; }
        public AuthorizationStatus AuthorizationStatus { get; set; }
        public ResultCode ResultCode { get; set; }
        public EFTVerificationMethod VerificationMethod { get; set; }
        public string MaskedCardNumber { get; set; }
        public string CardIssuer { get; set; }
        public string EftMessage { get; set; }
        public TenderType TenderType { get; set; }
        public AmountBreakdown AmountBreakdown { get; set; }
        public Receipt CustomerReceipt { get; set; }
        public Receipt MerchantReceipt { get; set; }
    }

    public class EFTException : EngineException
    {
        public enum EFTErrorCode
        {
            UnknownError,
            NotSupported,
            InputArgumentMissing,
            InvalidConnection,
            GeneralError,
            TransactionNotFound,
            NoResponseDataReturned,
            GeneralFailure,
            InvalidParameter,
            DeviceVerificationFailure,
            BadParameterValue,
            CommunicatingWithEnquirer,
            DevicePaymentFailed,
            ApplicationPaymentFailed,
            PaymentCancelled,
            PinBlockRequested,
            SignatureMismatch
        }

        /// <summary>
        /// The inner exception is optional and is passed to the base, so the underlying cause stays
        /// on the chain.
        /// </summary>
        public EFTException(EFTErrorCode errorCode, string message, Exception innerException = null) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public EFTErrorCode ErrorCode { get; }
    }

    public class EFTArgumentException : EFTException
    {
        /// <summary>
        /// Passes no inner exception, so argument errors carry only the code, the parameter and the
        /// message.
        /// </summary>
        public EFTArgumentException(EFTErrorCode errorCode, ParamName paramName, string message) : base(errorCode, message)
        {
            ParamName = paramName;
        }

        public ParamName ParamName { get; }
    }
}
