// Stand-in for Adyen.EcommLibrary (the Adyen .NET library, not served by any registry here): the
// Terminal API services post the Nexo SaleToPOI request as JSON to the configured endpoint and parse
// the terminal's reply. Local mode sends the message unencrypted; the terminal stand-in reads it so.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Adyen.EcommLibrary.Model.Nexo;
using Adyen.EcommLibrary.Model.Nexo.Message;
using Adyen.EcommLibrary.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Adyen.EcommLibrary
{
    /// <summary>
    /// Imitates the Adyen library's Terminal API. The cloud and local services turn a
    /// SaleToPOIRequest into Nexo JSON through NexoJson.Write, send it with Client.Post, and turn
    /// the reply back into a SaleToPOIResponse with NexoJson.Read, which picks the payload class by
    /// matching the JSON property name to a Nexo type in this assembly. Client.Post adds the
    /// X-API-Key header only on the cloud call and logs each request and reply through LogCallback.
    /// It turns timeouts, connection failures and non-success statuses into WebException. With
    /// SkipCertValidation set, it uses an HttpClient whose certificate callback always returns
    /// true.
    /// </summary>
    public class Config
    {
        public string Endpoint { get; set; }
        public string CloudApiEndPoint { get; set; }
        public string HppEndpoint { get; set; }
        public string MerchantAccount { get; set; }
        public string XApiKey { get; set; }
        public bool SkipCertValidation { get; set; }
        /// <summary>Request timeout in milliseconds; 0 keeps the default.</summary>
        public int Timeout { get; set; }
    }

    public class Client
    {
        public Client(string apiKey, Model.Enum.Environment environment)
        {
            Config = new Config { XApiKey = apiKey };
            Environment = environment;
        }

        public Config Config { get; set; }
        public Model.Enum.Environment Environment { get; }

        public event Action<string> LogCallback;

        internal void Log(string message) => LogCallback?.Invoke(message);

        private static readonly HttpClient Checked = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private static readonly HttpClient Unchecked = new HttpClient(new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => true
        }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>Posts the JSON text and returns the reply body; a timeout is a WebException as in the library.</summary>
        internal string Post(string url, string json, bool sendApiKey)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
            if (sendApiKey && !string.IsNullOrEmpty(Config.XApiKey))
                request.Headers.Add("X-API-Key", Config.XApiKey);
            using var timeout = new System.Threading.CancellationTokenSource(Config.Timeout > 0 ? Config.Timeout : 100000);
            Log("Request: " + json);
            try
            {
                using HttpResponseMessage response = (Config.SkipCertValidation ? Unchecked : Checked).Send(request, timeout.Token);
                string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                Log("Response: " + body);
                if (!response.IsSuccessStatusCode)
                    throw new WebException($"The remote server returned an error: ({(int)response.StatusCode}) {body}", WebExceptionStatus.ProtocolError);
                return body;
            }
            catch (OperationCanceledException e) when (timeout.IsCancellationRequested)
            {
                throw new WebException("The operation has timed out.", e, WebExceptionStatus.Timeout, null);
            }
            catch (HttpRequestException e)
            {
                throw new WebException(e.Message, e, WebExceptionStatus.ConnectFailure, null);
            }
        }
    }

    /// <summary>Nexo JSON: {"SaleToPOIRequest": {"MessageHeader": {...}, "&lt;PayloadType&gt;": {...}}}.</summary>
    internal static class NexoJson
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

        public static string Write(SaleToPOIRequest request)
        {
            var body = new JObject { ["MessageHeader"] = JObject.FromObject(request.MessageHeader, Serializer) };
            if (request.MessagePayload != null)
                body[request.MessagePayload.GetType().Name] = JObject.FromObject(request.MessagePayload, Serializer);
            return new JObject { ["SaleToPOIRequest"] = body }.ToString(Formatting.None);
        }

        public static SaleToPOIResponse Read(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            JObject root = JObject.Parse(json);
            var body = (JObject)(root["SaleToPOIResponse"] ?? root["SaleToPOIRequest"]);
            if (body == null)
                throw new JsonException("Not a SaleToPOI message: " + json);
            var response = new SaleToPOIResponse();
            foreach (JProperty property in body.Properties())
            {
                if (property.Name == "MessageHeader")
                    response.MessageHeader = property.Value.ToObject<MessageHeader>(Serializer);
                else
                {
                    Type type = typeof(SaleToPOIResponse).Assembly.GetType("Adyen.EcommLibrary.Model.Nexo." + property.Name)
                                ?? throw new JsonException("Unknown Nexo message: " + property.Name);
                    response.MessagePayload = property.Value.ToObject(type, Serializer);
                }
            }
            return response;
        }
    }
}

namespace Adyen.EcommLibrary.Model.Enum
{
    public enum Environment { Test, Live }
}

namespace Adyen.EcommLibrary.Security
{
    public class EncryptionCredentialDetails
    {
        public int AdyenCryptoVersion { get; set; }
        public string KeyIdentifier { get; set; }
        public string Password { get; set; }
        public int KeyVersion { get; set; }
    }
}

namespace Adyen.EcommLibrary.Service
{
    public class PosPaymentCloudApi
    {
        private readonly Client client;
        public PosPaymentCloudApi(Client client) { this.client = client; }

        public string TerminalApiCloudSyncRaw(SaleToPOIRequest request) =>
            client.Post(client.Config.CloudApiEndPoint, NexoJson.Write(request), true);

        public SaleToPOIResponse TerminalApiCloudSync(SaleToPOIRequest request) => NexoJson.Read(TerminalApiCloudSyncRaw(request));
    }

    public class PosPaymentLocalApi
    {
        private readonly Client client;
        public PosPaymentLocalApi(Client client) { this.client = client; }

        /// <summary>
        /// The credentials argument is never read in this stub, while the Adyen library's local
        /// call uses it to encrypt the message before sending.
        /// </summary>
        public string TerminalApiLocalRaw(SaleToPOIRequest request, EncryptionCredentialDetails credentials) =>
            client.Post(client.Config.Endpoint, NexoJson.Write(request), false);

        public SaleToPOIResponse TerminalApiLocal(SaleToPOIRequest request, EncryptionCredentialDetails credentials) =>
            NexoJson.Read(TerminalApiLocalRaw(request, credentials));
    }
}

namespace Adyen.EcommLibrary.Model.Nexo.Message
{
    public class SaleToPOIRequest
    {
        public MessageHeader MessageHeader { get; set; }
        public object MessagePayload { get; set; }
    }
}

namespace Adyen.EcommLibrary.Model.Nexo
{
    public class SaleToPOIResponse
    {
        public MessageHeader MessageHeader { get; set; }
        public object MessagePayload { get; set; }
    }

    public class MessageHeader
    {
        public string ProtocolVersion { get; set; }
        public string MessageClass { get; set; }
        public string MessageCategory { get; set; }
        public string MessageType { get; set; }
        public string ServiceID { get; set; }
        public string SaleID { get; set; }
        public string POIID { get; set; }
    }

    public class DiagnosisRequest { public bool HostDiagnosisFlag { get; set; } }

    public class DiagnosisResponse
    {
        public Response Response { get; set; }
        public POIStatus POIStatus { get; set; }
        public HostStatus[] HostStatus { get; set; }
    }

    public class POIStatus
    {
        public string GlobalStatus { get; set; }
        public bool CommunicationOKFlag { get; set; }
    }

    public class HostStatus
    {
        public string AcquirerID { get; set; }
        public bool IsReachableFlag { get; set; }
    }

    public class EventNotification
    {
        public string EventToNotify { get; set; }
        public string EventDetails { get; set; }
    }

    public class PaymentRequest
    {
        public SaleData SaleData { get; set; }
        public PaymentTransaction PaymentTransaction { get; set; }
        public PaymentData PaymentData { get; set; }
    }

    public class SaleData
    {
        public TransactionIdentification SaleTransactionID { get; set; }
        public string TokenRequested { get; set; }
        public string SaleToAcquirerData { get; set; }
    }

    public class TransactionIdentification
    {
        public string TransactionID { get; set; }
        public DateTime TimeStamp { get; set; }
    }

    public class PaymentTransaction { public AmountsReq AmountsReq { get; set; } }

    public class AmountsReq
    {
        public string Currency { get; set; }
        public decimal RequestedAmount { get; set; }
        public decimal? CashBackAmount { get; set; }
        public decimal? TipAmount { get; set; }
    }

    public class PaymentData { public string PaymentType { get; set; } }

    public class ReversalRequest
    {
        public OriginalPOITransaction OriginalPOITransaction { get; set; }
        public string ReversalReason { get; set; }
    }

    public class OriginalPOITransaction { public TransactionIdentification POITransactionID { get; set; } }

    public class TransactionStatusRequest
    {
        public MessageReference MessageReference { get; set; }
        public string[] DocumentQualifier { get; set; }
        public bool ReceiptReprintFlag { get; set; }
    }

    public class MessageReference
    {
        public string MessageCategory { get; set; }
        public string ServiceID { get; set; }
        public string SaleID { get; set; }
    }

    public class AbortRequest
    {
        public MessageReference MessageReference { get; set; }
        public string AbortReason { get; set; }
    }

    public class Response
    {
        public string Result { get; set; }
        public string ErrorCondition { get; set; }
        public string AdditionalResponse { get; set; }
    }

    public class PaymentResponse
    {
        public Response Response { get; set; }
        public SaleData SaleData { get; set; }
        public POIData POIData { get; set; }
        public PaymentResult PaymentResult { get; set; }
        public PaymentReceipt[] PaymentReceipt { get; set; }
    }

    public class POIData { public TransactionIdentification POITransactionID { get; set; } }

    public class PaymentResult
    {
        public string PaymentType { get; set; }
        public PaymentInstrumentData PaymentInstrumentData { get; set; }
        public string[] AuthenticationMethod { get; set; }
        public AmountsResp AmountsResp { get; set; }
    }

    public class PaymentInstrumentData { public CardData CardData { get; set; } }

    public class CardData
    {
        public string MaskedPAN { get; set; }
        public string PaymentBrand { get; set; }
    }

    public class AmountsResp
    {
        public string Currency { get; set; }
        public decimal AuthorizedAmount { get; set; }
        public decimal? TipAmount { get; set; }
        public decimal? CashBackAmount { get; set; }
    }

    public class PaymentReceipt
    {
        public string DocumentQualifier { get; set; }
        public OutputContent OutputContent { get; set; }
    }

    public class OutputContent { public OutputText[] OutputText { get; set; } }

    public class OutputText { public string Text { get; set; } }

    public class ReversalResponse
    {
        public Response Response { get; set; }
        public POIData POIData { get; set; }
    }

    public class TransactionStatusResponse
    {
        public Response Response { get; set; }
        public RepeatedMessageResponse RepeatedMessageResponse { get; set; }
    }

    public class RepeatedMessageResponse
    {
        public MessageHeader MessageHeader { get; set; }
        public RepeatedResponseMessageBody RepeatedResponseMessageBody { get; set; }
    }

    public class RepeatedResponseMessageBody
    {
        public PaymentResponse PaymentResponse { get; set; }
        public ReversalResponse ReversalResponse { get; set; }
        [JsonIgnore]
        public object MessagePayload { get; set; }
    }
}
