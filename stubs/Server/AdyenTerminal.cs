// Stand-in for an Adyen card terminal in local mode: Nexo JSON (SaleToPOIRequest) posted over HTTPS
// to 127.0.0.1:8443/nexo/, with a self-signed certificate made at start. It approves payments,
// refunds and reversals and answers diagnosis and status requests, with receipts built from the
// request. An amount whose cents are 13 is declined, one whose cents are 14 is cancelled, one whose
// cents are 15 asks for the cardholder's signature; one whose cents are 16 is approved, but the terminal
// then stops answering for a few seconds (as does one told to be Silent), so the result is lost on the way:
// a request it does not answer stays open until the caller gives up waiting.
// A real terminal listens on port 8443 of its own address, so a second one gets another loopback address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class AdyenTerminal
    {
        private readonly object sync = new object();
        private int nextId = 1000;
        private JObject lastResult;
        private readonly Dictionary<string, JObject> payments = new Dictionary<string, JObject>();

        /// <summary>Every request body received, oldest first.</summary>
        public List<JObject> Received { get; } = new List<JObject>();

        /// <summary>While true the terminal takes requests but answers none.</summary>
        public bool Silent { get; set; }

        private DateTime silentUntil;

        /// <summary>How long the terminal takes to answer, as when a cardholder is slow to present the card.</summary>
        public TimeSpan AnswerDelay { get; set; }

        public static async Task<(WebApplication App, AdyenTerminal Terminal)> StartAsync(int port = 8443, string address = "127.0.0.1")
        {
            var terminal = new AdyenTerminal();
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            // The certificate is made fresh at each start and signs itself, so a client has to
            // accept it without a chain; a real Adyen terminal presents a certificate issued under
            // Adyen's own root.
            X509Certificate2 certificate = SelfSignedCertificate();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Parse(address), port, l => l.UseHttps(certificate)));
            WebApplication app = builder.Build();
            app.MapPost("/nexo/", async (HttpContext context) =>
            {
                string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                string answer = terminal.Handle(body);
                if (terminal.Silent || DateTime.Now < terminal.silentUntil)
                {
                    // An answer lost on the way: nothing comes back until the caller gives up waiting.
                    await Task.Delay(System.Threading.Timeout.Infinite, context.RequestAborted).ContinueWith(t => { });
                    return;
                }
                await Task.Delay(terminal.AnswerDelay);
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(answer);
            });
            await app.StartAsync();
            return (app, terminal);
        }

        private static X509Certificate2 SelfSignedCertificate()
        {
            using RSA key = RSA.Create(2048);
            var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
        }

        /// <summary>Answers one SaleToPOIRequest with the matching SaleToPOIResponse (empty for an abort).</summary>
        public string Handle(string json)
        {
            var request = (JObject)JObject.Parse(json)["SaleToPOIRequest"];
            lock (sync)
            {
                Received.Add(request);
                var header = (JObject)request["MessageHeader"].DeepClone();
                header["MessageType"] = "Response";
                JProperty payload = request.Properties().First(p => p.Name != "MessageHeader");
                JObject body = (JObject)payload.Value;
                Console.WriteLine("Adyen terminal: " + payload.Name + " " + (body.SelectToken("PaymentTransaction.AmountsReq") ?? body.SelectToken("OriginalPOITransaction.POITransactionID"))?.ToString(Newtonsoft.Json.Formatting.None));
                string name;
                JObject result;
                switch (payload.Name)
                {
                    case "DiagnosisRequest":
                        name = "DiagnosisResponse";
                        result = new JObject
                        {
                            ["Response"] = new JObject { ["Result"] = "Success" },
                            ["POIStatus"] = new JObject { ["GlobalStatus"] = "OK", ["CommunicationOKFlag"] = true },
                            ["HostStatus"] = new JArray(new JObject { ["AcquirerID"] = "TestAcquirer", ["IsReachableFlag"] = true })
                        };
                        break;
                    case "PaymentRequest":
                        name = "PaymentResponse";
                        result = Payment(body);
                        lastResult = new JObject { [name] = result };
                        break;
                    case "ReversalRequest":
                        name = "ReversalResponse";
                        result = Reversal(body);
                        lastResult = new JObject { [name] = result };
                        break;
                    case "TransactionStatusRequest":
                        name = "TransactionStatusResponse";
                        result = lastResult == null
                            ? new JObject { ["Response"] = new JObject { ["Result"] = "Failure", ["ErrorCondition"] = "NotFound" } }
                            : new JObject
                            {
                                ["Response"] = new JObject { ["Result"] = "Success" },
                                ["RepeatedMessageResponse"] = new JObject { ["RepeatedResponseMessageBody"] = lastResult.DeepClone() }
                            };
                        break;
                    case "AbortRequest":
                        return string.Empty;
                    default:
                        name = "EventNotification";
                        result = new JObject { ["EventToNotify"] = "Reject", ["EventDetails"] = "message=Unsupported request " + payload.Name };
                        break;
                }
                return new JObject { ["SaleToPOIResponse"] = new JObject { ["MessageHeader"] = header, [name] = result } }.ToString();
            }
        }

        private JObject Payment(JObject request)
        {
            var amounts = (JObject)request.SelectToken("PaymentTransaction.AmountsReq");
            decimal amount = amounts?.Value<decimal?>("RequestedAmount") ?? 0;
            string currency = amounts?.Value<string>("Currency");
            decimal? cashBack = amounts?.Value<decimal?>("CashBackAmount");
            string type = request.SelectToken("PaymentData.PaymentType")?.ToString() ?? "Normal";
            var saleData = (JObject)request["SaleData"];
            string saleTransactionId = saleData?.SelectToken("SaleTransactionID.TransactionID")?.ToString();
            if (string.IsNullOrEmpty(saleTransactionId) || amount <= 0 || string.IsNullOrEmpty(currency))
                return new JObject
                {
                    ["Response"] = new JObject
                    {
                        ["Result"] = "Failure",
                        ["ErrorCondition"] = "MessageFormat",
                        ["AdditionalResponse"] = Uri.EscapeDataString("message=Missing or malformed SaleTransactionID, RequestedAmount or Currency")
                    }
                };

            int cents = (int)(amount * 100 % 100);
            string id = (nextId++).ToString();
            var poiData = new JObject { ["POITransactionID"] = new JObject { ["TransactionID"] = id, ["TimeStamp"] = DateTime.Now } };
            var result = new JObject
            {
                ["PaymentType"] = type,
                ["PaymentInstrumentData"] = new JObject(),
                ["AuthenticationMethod"] = new JArray(),
                ["AmountsResp"] = new JObject { ["Currency"] = currency, ["AuthorizedAmount"] = 0m }
            };
            var response = new JObject { ["SaleData"] = saleData, ["POIData"] = poiData, ["PaymentResult"] = result };
            if (cents == 14)
            {
                response["Response"] = new JObject { ["Result"] = "Failure", ["ErrorCondition"] = "Cancel", ["AdditionalResponse"] = "message=Cancelled on terminal" };
                return response;
            }

            // Every payment that is not cancelled reports this same masked card number and brand
            // in this stub, whatever card is used; a real terminal reports the card the cardholder
            // presented.
            result["PaymentInstrumentData"] = new JObject { ["CardData"] = new JObject { ["MaskedPAN"] = "541333******4111", ["PaymentBrand"] = "mc" } };
            result["AuthenticationMethod"] = new JArray(cents == 15 ? "SignatureCapture" : "OfflinePIN");
            bool approved = cents != 13;
            if (cents == 16)
                silentUntil = DateTime.Now.AddSeconds(5);
            if (approved)
            {
                result["AmountsResp"]["AuthorizedAmount"] = amount;
                if (cashBack > 0) result["AmountsResp"]["CashBackAmount"] = cashBack;
                payments[id] = response;
            }
            response["Response"] = approved
                ? new JObject { ["Result"] = "Success" }
                : new JObject { ["Result"] = "Failure", ["ErrorCondition"] = "Refusal", ["AdditionalResponse"] = "message=Declined&refusalReason=Not enough balance" };
            string title = type == "Refund" ? "REFUND" : "PURCHASE";
            response["PaymentReceipt"] = new JArray(
                Receipt("CashierReceipt", "MERCHANT COPY", title, amount, currency, id, approved),
                Receipt("CustomerReceipt", "CUSTOMER COPY", title, amount, currency, id, approved));
            return response;
        }

        private static JObject Receipt(string qualifier, string copy, string title, decimal amount, string currency, string id, bool approved)
        {
            var lines = new List<(string, string)>
            {
                (copy, ""), (title, ""), ("Card", "541333******4111"), ("Transaction", id),
                ("Date", DateTime.Now.ToString("yyyy-MM-dd HH:mm")),
                ("TOTAL", amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + currency),
                (approved ? "APPROVED" : "DECLINED", "")
            };
            return new JObject
            {
                ["DocumentQualifier"] = qualifier,
                ["OutputContent"] = new JObject
                {
                    ["OutputText"] = new JArray(lines.Select(l => new JObject
                    {
                        ["Text"] = "name=" + Uri.EscapeDataString(l.Item1) + "&value=" + Uri.EscapeDataString(l.Item2)
                    }))
                }
            };
        }

        private JObject Reversal(JObject request)
        {
            string original = request.SelectToken("OriginalPOITransaction.POITransactionID.TransactionID")?.ToString();
            bool known = original != null && payments.Remove(original);
            return new JObject
            {
                ["POIData"] = new JObject { ["POITransactionID"] = new JObject { ["TransactionID"] = original ?? string.Empty, ["TimeStamp"] = DateTime.Now } },
                ["Response"] = known
                    ? new JObject { ["Result"] = "Success" }
                    : new JObject { ["Result"] = "Failure", ["ErrorCondition"] = "NotAllowed", ["AdditionalResponse"] = "message=Original transaction not found" }
            };
        }
    }
}
