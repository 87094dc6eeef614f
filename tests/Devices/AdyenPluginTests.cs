/*
 * Drives the payment-terminal plug-in end to end against a local HTTPS terminal that records every
 * JSON message it receives and answers it. A class fixture starts that terminal once, with its own
 * temporary data directory, and every test shares it. Before each test, InitializeAsync builds a
 * fresh engine in LOCAL mode, checks that it is connected and takes its IPED. Because the
 * terminal's Received list only grows across tests, the tests read the newest message or compare
 * counts taken before and after a call.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;
using MelveDex.Engine.Plugin.AdyenCom;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

namespace Tests.Devices
{
    /// <summary>The Adyen plug-in of part 001 against the terminal stand-in, in local mode.</summary>
    public class AdyenPluginTests : IClassFixture<AdyenPluginTests.TerminalFixture>, IAsyncLifetime
    {
        public class TerminalFixture : IAsyncLifetime
        {
            public AdyenTerminal Terminal;
            private Microsoft.AspNetCore.Builder.WebApplication app;

            public async Task InitializeAsync()
            {
                // A fresh directory under the temp path for each fixture means anything the engine
                // writes there starts empty for this class.
                Android.Runtime.DeviceState.DataDir = Path.Combine(Path.GetTempPath(), "adyen-tests-" + Guid.NewGuid());
                (app, Terminal) = await AdyenTerminal.StartAsync();
                // The plug-in pings with a one-second timeout and blocks a pool thread per request: have
                // threads ready and make the first TLS handshake before it.
                System.Threading.ThreadPool.SetMinThreads(16, 16);
                var handler = new System.Net.Http.HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true };
                using var http = new System.Net.Http.HttpClient(handler);
                // The response is never inspected: the point of this call is the handshake it
                // makes.
                await http.GetAsync("https://127.0.0.1:8443/");
            }

            /// <summary>
            /// Stops the terminal's web app once, after every test in the class has run.
            /// </summary>
            public async Task DisposeAsync() => await app.StopAsync();
        }

        private readonly AdyenTerminal terminal;
        /// <summary>
        /// Set anew by InitializeAsync before each test, so no test reuses another's engine.
        /// </summary>
        private IPED ped;

        public AdyenPluginTests(TerminalFixture fixture)
        {
            terminal = fixture.Terminal;
        }

        /// <summary>
        /// If the engine does not report Connected after InitAsync, the assertion fails the set-up
        /// and none of the test body runs.
        /// </summary>
        public async Task InitializeAsync()
        {
            var management = new EAManagement();
            management.GetSettingsService().UpdateValue(SettingType.ConnectionType, "LOCAL");
            management.GetSettingsService().UpdateValue(SettingType.POIID, "V400m-324688179");
            await management.InitAsync();
            Assert.Equal(ConnectionStatus.Connected, await management.GetConnectionStatusAsync());
            ped = (IPED)management.GetEFT();
        }

        public Task DisposeAsync() => Task.CompletedTask;

        /// <summary>
        /// Builds a EUR purchase; the id defaults to "T-1" for tests that do not read it back.
        /// </summary>
        private static PurchaseRequest Purchase(decimal amount, string id = "T-1") =>
            new PurchaseRequest { TransactionId = id, AmountBreakdown = new AmountBreakdown { TotalAmount = amount, CurrencyCode = CurrencyCode.EUR } };

        /// <summary>
        /// The newest message the shared terminal has received. Last() throws if the terminal has
        /// received nothing yet, so read it only after a call that sends.
        /// </summary>
        private JObject LastSent => terminal.Received.Last();

        [Fact]
        public async Task Purchase_is_sent_as_a_nexo_payment_and_an_approval_is_read_with_its_receipts()
        {
            // The first part checks the request fields in the JSON sent; the second checks the
            // approval that comes back, its receipts included.
            TransactionResponse response = await ped.PurchaseAsync(Purchase(12.50m, "SALE-7"));

            Assert.Equal("Payment", (string)LastSent["MessageHeader"]["MessageCategory"]);
            Assert.Equal("V400m-324688179", (string)LastSent["MessageHeader"]["POIID"]);
            Assert.Equal("Test_MelriVik_POS", (string)LastSent["MessageHeader"]["SaleID"]);
            Assert.Equal("SALE-7", (string)LastSent.SelectToken("PaymentRequest.SaleData.SaleTransactionID.TransactionID"));
            Assert.Equal("EUR", (string)LastSent.SelectToken("PaymentRequest.PaymentTransaction.AmountsReq.Currency"));
            Assert.Equal(12.50m, (decimal)LastSent.SelectToken("PaymentRequest.PaymentTransaction.AmountsReq.RequestedAmount"));

            Assert.Equal(AuthorizationStatus.Success, response.AuthorizationStatus);
            Assert.Equal(ResultCode.Success, response.ResultCode);
            Assert.Equal(TransactionType.Purchase, response.TransactionType);
            Assert.Equal(EFTVerificationMethod.PIN, response.VerificationMethod);
            Assert.Equal("SALE-7", response.TransactionId);
            Assert.False(string.IsNullOrEmpty(response.EFTTransactionId));
            Assert.Equal(12.50m, response.AmountBreakdown.TotalAmount);
            Assert.Equal(CurrencyCode.EUR, response.AmountBreakdown.CurrencyCode);
            Assert.Equal("CUSTOMER COPY", response.CustomerReceipt.Lines[0].Line.Trim());
            Assert.Equal("MERCHANT COPY", response.MerchantReceipt.Lines[0].Line.Trim());
            // Single() also checks that the customer receipt has exactly one line starting with
            // TOTAL. Its length of 40 matches the receipt line width that the settings test puts
            // back when it ends.
            string total = response.CustomerReceipt.Lines.Single(l => l.Line.StartsWith("TOTAL")).Line;
            Assert.Equal(40, total.Length);
            Assert.EndsWith("12.50 EUR", total);

            // The one-second ping before does not cut short a payment the cardholder takes longer over.
            terminal.AnswerDelay = TimeSpan.FromSeconds(1.5);
            try
            {
                Assert.Equal(AuthorizationStatus.Success, (await ped.PurchaseAsync(Purchase(3m, "SALE-8"))).AuthorizationStatus);
            }
            finally
            {
                // Reset in finally because the terminal is shared, and a delay left behind would
                // slow every later test.
                terminal.AnswerDelay = TimeSpan.Zero;
            }
        }

        [Fact]
        public async Task A_declined_and_a_cancelled_payment_are_read_as_such()
        {
            // The amount picks the outcome: a decline is expected for 10.13 and a cancellation for
            // 10.14. Both come back as statuses and neither throws.
            Assert.Equal(AuthorizationStatus.Failed, (await ped.PurchaseAsync(Purchase(10.13m))).AuthorizationStatus);
            Assert.Equal(AuthorizationStatus.Cancelled, (await ped.PurchaseAsync(Purchase(10.14m))).AuthorizationStatus);
        }

        [Fact]
        public async Task Refund_is_a_payment_of_type_refund()
        {
            TransactionResponse response = await ped.RefundAsync(new RefundRequest
            {
                TransactionId = "R-1",
                AmountBreakdown = new AmountBreakdown { TotalAmount = 5m, CurrencyCode = CurrencyCode.EUR }
            });

            // A refund goes out as a payment request whose PaymentType is Refund. The engine still
            // reports it as TransactionType.Refund.
            Assert.Equal("Refund", (string)LastSent.SelectToken("PaymentRequest.PaymentData.PaymentType"));
            Assert.Equal(TransactionType.Refund, response.TransactionType);
            Assert.Equal(AuthorizationStatus.Success, response.AuthorizationStatus);
        }

        [Fact]
        public async Task Reversal_names_the_terminal_transaction_and_only_a_known_one_succeeds()
        {
            TransactionResponse payment = await ped.PurchaseAsync(Purchase(20m));

            // The reversal names the terminal's own id (EFTTransactionId) and not the sale's
            // TransactionId.
            TransactionResponse reversal = await ped.VoidAsync(new VoidRequest { EFTTransactionId = payment.EFTTransactionId });

            Assert.Equal("Reversal", (string)LastSent["MessageHeader"]["MessageCategory"]);
            Assert.Equal(payment.EFTTransactionId, (string)LastSent.SelectToken("ReversalRequest.OriginalPOITransaction.POITransactionID.TransactionID"));
            Assert.Equal("MerchantCancel", (string)LastSent.SelectToken("ReversalRequest.ReversalReason"));
            Assert.Equal(AuthorizationStatus.Success, reversal.AuthorizationStatus);
            Assert.Equal(TransactionType.Void, reversal.TransactionType);

            // A second reversal of the same payment comes back as Failed rather than throwing.
            TransactionResponse again = await ped.VoidAsync(new VoidRequest { EFTTransactionId = payment.EFTTransactionId });
            Assert.Equal(AuthorizationStatus.Failed, again.AuthorizationStatus);
        }

        [Fact]
        public async Task Status_request_returns_the_last_transaction_and_refuses_another_id()
        {
            TransactionResponse payment = await ped.PurchaseAsync(Purchase(7m));

            // With no id, the engine sends a TransactionStatus request with ReceiptReprintFlag
            // set. The answer is the payment just made.
            TransactionResponse last = await ped.GetTransactionAsync();

            Assert.Equal("TransactionStatus", (string)LastSent["MessageHeader"]["MessageCategory"]);
            Assert.True((bool)LastSent.SelectToken("TransactionStatusRequest.ReceiptReprintFlag"));
            Assert.Equal(payment.EFTTransactionId, last.EFTTransactionId);
            Assert.Equal(AuthorizationStatus.Success, last.AuthorizationStatus);
            // Asking for a specific id is refused with NotSupported.
            var error = await Assert.ThrowsAsync<EFTException>(() => ped.GetTransactionAsync("other"));
            Assert.Equal(EFTException.EFTErrorCode.NotSupported, error.ErrorCode);
        }

        [Fact]
        public async Task A_terminal_error_reply_becomes_an_engine_error()
        {
            // This refund has no TransactionId. It still goes to the terminal, and the terminal's
            // error reply surfaces as an EFTException whose message contains "Missing or
            // malformed".
            var error = await Assert.ThrowsAsync<EFTException>(() => ped.RefundAsync(new RefundRequest
            {
                AmountBreakdown = new AmountBreakdown { TotalAmount = 5m, CurrencyCode = CurrencyCode.EUR }
            }));

            Assert.Equal(EFTException.EFTErrorCode.NoResponseDataReturned, error.ErrorCode);
            Assert.Contains("Missing or malformed", error.Message);
        }

        [Theory]
        [InlineData(0, "T-1", ParamName.TotalAmount)]
        [InlineData(-3, "T-1", ParamName.TotalAmount)]
        [InlineData(3, "", ParamName.TransactionId)]
        public async Task A_bad_request_is_refused_before_anything_is_sent(decimal amount, string id, ParamName param)
        {
            // The count is taken first because Received is shared: equal counts afterwards mean
            // this call sent nothing.
            int sent = terminal.Received.Count;

            var error = await Assert.ThrowsAsync<EFTArgumentException>(() => ped.PurchaseAsync(Purchase(amount, id)));

            Assert.Equal(param, error.ParamName);
            Assert.Equal(EFTException.EFTErrorCode.InputArgumentMissing, error.ErrorCode);
            Assert.Equal(sent, terminal.Received.Count);
        }

        [Fact]
        public void Settings_are_validated_and_kept_for_the_next_start()
        {
            // A new EAManagement reads the stored settings, so the second instance proves the
            // values persist.
            ISettingsService settings = new EAManagement().GetSettingsService();

            Assert.Throws<ArgumentException>(() => settings.UpdateValue(SettingType.IpAddress, "300.1.1"));
            Assert.Throws<ArgumentException>(() => settings.UpdateValue(SettingType.Description, "x"));
            settings.UpdateValue(SettingType.ReceiptLineWidth, 32);

            ISettingsService restarted = new EAManagement().GetSettingsService();
            Assert.Equal(32, restarted.GetValueInt(SettingType.ReceiptLineWidth));
            Assert.Equal("127.0.0.1", restarted.GetValueString(SettingType.IpAddress));
            // Puts the width back to 40 because the persisted setting would otherwise change the
            // 40-character receipt lines the purchase test expects.
            restarted.UpdateValue(SettingType.ReceiptLineWidth, 40);
        }
    }
}
