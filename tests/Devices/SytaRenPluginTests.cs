using System;
using System.IO;
using System.Linq;
using Android.Content;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Plugin.SytaRen.Droid;
using Xunit;
using Uri = Android.Net.Uri;

namespace Tests.Devices
{
    /// <summary>The SytaRen plug-in of part 004: the pax:// intents it builds and the reply it reads.</summary>
    public class SytaRenPluginTests
    {
        /// <summary>
        /// The caller's reply scheme: the payment intent carries it with a trailing colon, and
        /// Reply builds reply URIs on it.
        /// </summary>
        private const string Schema = "DordaVia.MelveDexPisResponseActivity";
        /// <summary>
        /// A field initializer, so each test gets a new engine and plug-in.
        /// </summary>
        private readonly IPIS pis = (IPIS)new EAManagement().GetEFT();

        private static PurchaseRequest Purchase(string id) =>
            new PurchaseRequest { TransactionId = id, AmountBreakdown = new AmountBreakdown { TotalAmount = 12.34m } };

        [Fact]
        public void Payment_intents_carry_amount_in_cents_caller_and_reply_scheme()
        {
            var intent = (Intent)pis.GetPurchaseInitiationService(Purchase("T-9"), "com.pos", Schema);

            Assert.Equal(Intent.ActionView, intent.Action);
            Assert.Equal("pax", intent.Data.Scheme);
            Assert.Equal("payment", intent.Data.Authority);
            // The amount is sent in cents: 12.34 becomes "1234".
            Assert.Equal("1234", intent.Data.GetQueryParameter("amount"));
            Assert.Equal("T-9", intent.Data.GetQueryParameter("callerTrxId"));
            Assert.Equal("com.pos", intent.Data.GetQueryParameter("callerPackage"));
            Assert.Equal(Schema + ":", intent.Data.GetQueryParameter("uri"));
            Assert.Equal("PAYMENT", intent.Data.GetQueryParameter("paymentType"));

            // Refund, reversal and last-result requests differ from the payment only in the fields
            // checked here. The last-result request uses the "service" authority instead of
            // "payment".
            var refund = (Intent)pis.GetRefundInitiationService(new RefundRequest { TransactionId = "T-9", AmountBreakdown = new AmountBreakdown() }, "com.pos", Schema);
            Assert.Equal("REFUND", refund.Data.GetQueryParameter("paymentType"));
            var reversal = (Intent)pis.GetVoidInitiationService(new VoidRequest { TransactionId = "T-9", AmountBreakdown = new AmountBreakdown() }, "com.pos", Schema);
            Assert.Equal("REVERSAL", reversal.Data.GetQueryParameter("paymentType"));
            var last = (Intent)pis.GetLastTransaction("com.pos", Schema);
            Assert.Equal("service", last.Data.Authority);
            Assert.Equal("LAST_PAYMENT_RESULT", last.Data.GetQueryParameter("serviceOperation"));
        }

        [Fact]
        public void A_request_without_transaction_id_or_schema_is_refused()
        {
            // An empty transaction id is refused before any intent is returned, naming
            // TransactionId. A null reply scheme is refused the same way.
            var missingId = Assert.Throws<EFTArgumentException>(() => pis.GetPurchaseInitiationService(Purchase(""), "com.pos", Schema));
            Assert.Equal(ParamName.TransactionId, missingId.ParamName);
            Assert.Throws<EFTArgumentException>(() => pis.GetLastTransaction("com.pos", null));
        }

        private Intent Reply(string query, string json)
        {
            // The reply arrives as a view intent on the caller's scheme, with the result fields in
            // its query string.
            var reply = new Intent(Intent.ActionView, Uri.Parse(Schema + ":?" + query));
            if (json != null)
            {
                // A unique temp file per reply, so replies never share a JSON file. A null json
                // leaves the extra off entirely.
                string file = Path.Combine(Path.GetTempPath(), "pax-" + Guid.NewGuid() + ".json");
                File.WriteAllText(file, json);
                reply.PutExtra("extendedUri", Uri.FromFile(new Java.IO.File(file)));
            }
            return reply;
        }

        [Fact]
        public void An_approved_reply_is_read_from_the_query_and_the_shared_json()
        {
            const string json = "{\"amount\":1234,\"callerTrxId\":\"T-9\",\"maskedPan\":\"5413********4111\",\"applicationLabel\":\"MasterCard\"," +
                                "\"result\":\"APPROVED\",\"authorizationCode\":\"HOSTOK\",\"cardInputType\":\"ICC\",\"operation\":\"PAYMENT\"," +
                                "\"receipt\":\"PURCHASE\\nAMOUNT EUR 12.34\\nCUSTOMER COPY\"}";

            // The JSON amount 1234 is read as cents, giving 12.34. EFTTransactionId comes from
            // callerTrxId, the application label MasterCard picks the tender type, and the input
            // type ICC gives ChipCard.
            TransactionResponse response = pis.ProcessResponse(Reply("callerTrxId=T-9&paymentType=PAYMENT&result=APPROVED", json), Android.App.Application.Context);

            Assert.Equal(AuthorizationStatus.Success, response.AuthorizationStatus);
            Assert.Equal(TransactionType.Purchase, response.TransactionType);
            Assert.Equal(12.34m, response.AmountBreakdown.TotalAmount);
            Assert.Equal("T-9", response.EFTTransactionId);
            Assert.Equal(TenderType.MasterCard, response.TenderType);
            Assert.Equal(EFTVerificationMethod.ChipCard, response.VerificationMethod);
            // The receipt text is split into lines with the first one bold. The customer copy's
            // marker appears as "--- CUSTOMER COPY ---", and a separate merchant receipt carries
            // "MERCHANT COPY".
            Assert.Equal(TextWeight.Bold, response.CustomerReceipt.Lines[0].TextWeight);
            Assert.Contains(response.CustomerReceipt.Lines, l => l.Line == "--- CUSTOMER COPY ---");
            Assert.Contains(response.MerchantReceipt.Lines, l => l.Line == "MERCHANT COPY");
        }

        [Fact]
        public void Cancelled_and_declined_replies()
        {
            // With no JSON file, the status, TransactionId and message all come from the query
            // string; the message is URL-decoded, so %20 becomes a space.
            TransactionResponse cancelled = pis.ProcessResponse(Reply("callerTrxId=T-9&result=CANCELLED&message=Cancelled%20by%20the%20cardholder", null), Android.App.Application.Context);
            Assert.Equal(AuthorizationStatus.Cancelled, cancelled.AuthorizationStatus);
            Assert.Equal("T-9", cancelled.TransactionId);
            Assert.Equal("Cancelled by the cardholder", cancelled.EftMessage);

            TransactionResponse declined = pis.ProcessResponse(
                Reply("result=DECLINED&callerTrxId=T-9", "{\"amount\":1213,\"callerTrxId\":\"T-9\",\"result\":\"DECLINED\",\"operation\":\"PAYMENT\",\"receipt\":\"TRANSACTION DECLINED\"}"),
                Android.App.Application.Context);
            // The query parameters come in a different order from the other replies, and the
            // DECLINED result still maps to Failed.
            Assert.Equal(AuthorizationStatus.Failed, declined.AuthorizationStatus);
        }
    }
}
