using System;
using System.Linq;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

namespace Tests.App
{
    /// <summary>The Adyen terminal stand-in on port 8443 of a loopback address of its own.</summary>
    public class TerminalFixture : IAsyncLifetime
    {
        /// <summary>
        /// Kept from StartAsync so DisposeAsync can stop the host when the class's tests finish.
        /// </summary>
        private WebApplication app;

        public AdyenTerminal Terminal { get; private set; }
        public string Address { get; } = "127.0." + Random.Shared.Next(1, 255) + "." + Random.Shared.Next(2, 255);

        /// <summary>
        /// StartAsync returns the web host and the terminal together, and the tuple is split into
        /// the two members.
        /// </summary>
        public async Task InitializeAsync() => (app, Terminal) = await AdyenTerminal.StartAsync(8443, Address);

        public async Task DisposeAsync() => await app.StopAsync();
    }

    /// <summary>Card payments on every provider, tender lines, recovery, refunds, the signature (jobs A3, D3, D4, D5, D7, G2, G3).</summary>
    public class CardTests : IClassFixture<ServerFixture>, IClassFixture<TerminalFixture>
    {
        private readonly ServerFixture server;
        private readonly TerminalFixture terminal;

        public CardTests(ServerFixture server, TerminalFixture terminal)
        {
            this.server = server;
            this.terminal = terminal;
        }

        /// <summary>
        /// Opens the card payment and types the amount key by key: '.' presses button_comma, and a
        /// digit picks its button name by c - '0'. For example, "1.13" gives payCardButton,
        /// button_one, button_comma, button_one, button_three, button_done. Only digits and '.' are
        /// accepted; any other character falls outside the name array.
        /// </summary>
        private static string[] Amount(string amount) =>
            new[] { "click payCardButton" }.Concat(amount.Select(c => "click button_" + (c == '.' ? "comma" : new[] { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" }[c - '0'])))
                .Append("click button_done").ToArray();

        /// <summary>A new phone of the store with the provider chosen, logged in, an item in the sale (a return line with returning), the payment screen open.</summary>
        private (DeviceRun Phone, string[] Commands) Sale(string provider, string store, string terminalId, bool returning, params string[] then)
        {
            // Settings are applied on the spot: server URL, store and terminal, then the provider.
            // The connection fields are typed only for "Adyen" and point at this class's terminal.
            // The receipt printer is chosen for every provider before the dialog is confirmed.
            var phone = new DeviceRun();
            string[] adyen = { "type connectionVal LOCAL", "type ipAddressVal " + terminal.Address, "type terminalIdVal V400m-1", "type keyIdentifierVal key", "type passwordVal secret" };
            phone.Run(new[] { "type url " + server.Url, "type storeId " + store, "type terminalId " + terminalId, "select tabs Accessories", "select paySpinner " + provider }
                .Concat(provider == "Adyen" ? adyen : new string[0]).Concat(new[] { "select printerSpinner Epson TM printer", "back", "dialog positive" }).ToArray());
            // Returned, not run: login as 101, the sale screen, "row drawerRecyclerView 6" first
            // when returning, items row 1, the pay button, and then the caller's extra commands.
            return (phone, new[] { "type login_username_field 101", "type login_password_field manager1", "click login_button", "click retailhome_sales" }
                .Concat(returning ? new[] { "row drawerRecyclerView 6" } : new string[0])
                .Concat(new[] { "menu toolbarItemSearch", "row items 1", "click payButton" }).Concat(then).ToArray());
        }

        private JObject[] Received(string request) => terminal.Terminal.Received.Where(r => r[request] != null).Select(r => (JObject)r[request]).ToArray();

        [Fact]
        public void Accessory_tab_says_which_providers_have_no_plug_in_keeps_and_checks_Adyen_settings_and_pairs_with_the_terminal()
        {
            var phone = new DeviceRun();
            // Baseline for DiagnosisRequest; the connection test and pairing steps below must add
            // at least two.
            int diagnoses = Received("DiagnosisRequest").Length;

            Transcript t = phone.Run("select tabs Accessories", "select paySpinner PayEx", "select paySpinner Adyen", "type connectionVal LOCAL", "type ipAddressVal 127.0.0.300",
                "type ipAddressVal " + terminal.Address, "type terminalIdVal V400m-1", "click btnTestConnection", "dialog positive", "click btnUnregister", "dialog positive",
                "click btnRegister", "dialog positive", "select paySpinner Demo", "select paySpinner Adyen");

            Assert.Contains("toast: There is no plug-in for PayEx in this program", t.After("select paySpinner PayEx"));
            Assert.Contains("ipAddresslayout [TextInputLayout] error \"Invalid value.\"", t.After("type ipAddressVal 127.0.0.300"));
            Assert.Contains("dialog: Connection test succeeded.", t.After("click btnTestConnection"));
            Assert.Contains("dialog: Unpaired.", t.After("click btnUnregister"));
            Assert.Contains("dialog: Paired.", t.After("click btnRegister"));
            Assert.True(Received("DiagnosisRequest").Length >= diagnoses + 2);
            Assert.Contains("ipAddressVal [EditText] \"" + terminal.Address + "\"", t.After("select paySpinner Adyen", 1));
            Assert.Contains("connectionVal [EditText] \"LOCAL\"", t.After("select paySpinner Adyen", 1));
            Assert.DoesNotContain("the app crashed", t.Text);

            (phone, string[] sale) = Sale("Valitor", "S0001", "P0032", false);
            // A provider with no plug-in is refused only when the card amount is confirmed, and it
            // gives a dialog rather than a crash.
            t = phone.Run(sale.Concat(Amount("1")).ToArray());

            Assert.Contains("dialog: There is no plug-in for Valitor in this program", t.After("click button_done"));
            Assert.DoesNotContain("the app crashed", t.Text);
        }

        [Fact]
        public void Adyen_declines_asks_for_a_signature_and_gives_card_cash_back()
        {
            (DeviceRun phone, string[] sale) = Sale("Adyen", "S0002", "P0040", false);
            // Trace on a 2.10 sale: 1.13 is declined; 1.15 is approved after a signature, leaving
            // 0.95. Then 1.02 would give 0.07 change, which is not a multiple of 0.05, so it is
            // refused. Finally 5 leaves 4.05 as card cash back, which the last PaymentRequest
            // carries with the requested 5.
            string[] commands = sale.Concat(Amount("1.13")).Append("dialog negative").Concat(Amount("1.15"))
                .Concat(new[] { "dialog positive", "sign signaturePad", "click buttonSignatureOk" }).Concat(Amount("1.02")).Append("dialog positive").Concat(Amount("5")).Append("dialog negative").ToArray();

            Transcript t = phone.Run(commands);

            Assert.Contains("dialog \"Transaction failed\"", t.After("click button_done"));
            Assert.Contains("signaturePad [SignaturePadView] blank", t.After("dialog positive"));
            Assert.Contains("balance [TextView] \"0.95 EUR\"", t.After("click buttonSignatureOk"));
            Assert.Contains("dialog: The change must be a multiple of 0.05", t.After("click button_done", 2));
            Assert.Contains("CashBackAmount [TextView] \"4.05 EUR\"", t.After("dialog negative", 1));
            // The signed payment's merchant receipt reaches the back office's printer with a TOTAL
            // line ending in 1.15 EUR.
            Assert.Contains(server.BackOffice.Sales.Printed, p => p[0] == "Merchant receipt" && p.Any(l => l.StartsWith("TOTAL") && l.EndsWith("1.15 EUR")));
            JObject last = Received("PaymentRequest").Last();
            Assert.Equal((5m, 4.05m), ((decimal)last.SelectToken("PaymentTransaction.AmountsReq.RequestedAmount"), (decimal)last.SelectToken("PaymentTransaction.AmountsReq.CashBackAmount")));
        }

        [Fact]
        public void An_Adyen_tender_line_is_reprinted_and_voided_on_the_terminal_and_a_lost_result_is_recovered()
        {
            (DeviceRun phone, string[] sale) = Sale("Adyen", "S0001", "P0032", false);
            // Trace: 1.00 is paid, reprinted and voided on the terminal, which brings the balance
            // back to 2.10; then 1.16 is sent. After the 45-second wait, a new card payment is
            // refused until the last payment is recovered, and the recovered 1.16 leaves 2.10 -
            // 1.16 = 0.94.
            string[] commands = sale.Concat(Amount("1")).Concat(new[] { "dialog negative", "menu menu_tender", "row items 0", "menu action_reprint", "dialog positive",
                "row items 0", "menu action_void", "dialog positive", "dialog negative", "back" }).Concat(Amount("1.16")).Concat(new[] { "wait 45000", "dialog positive", "click payCardButton", "dialog positive", "dialog negative" }).ToArray();

            Transcript t = phone.Run(commands);

            Assert.Contains(server.BackOffice.Sales.Printed, p => p[0] == "Customer receipt" && p.Any(l => l.StartsWith("TOTAL") && l.EndsWith("1.00 EUR")));
            Assert.Contains(Received("PaymentRequest"), r => (decimal)r.SelectToken("PaymentTransaction.AmountsReq.RequestedAmount") == 1m);
            Assert.Contains("541333******4111 | Voided", t.After("dialog negative", 1));
            Assert.Contains("dialog: The last payment must be recovered first.", t.After("click payCardButton", 2));
            Assert.Contains("balance [TextView] \"0.94 EUR\"", t.After("dialog negative", 2));
            Assert.NotEmpty(Received("TransactionStatusRequest"));
            Assert.NotEmpty(Received("ReversalRequest"));
        }

        [Fact]
        public async Task A_terminal_that_stops_answering_is_shown_disconnected_and_is_reconnected()
        {
            (DeviceRun phone, string[] sale) = Sale("Adyen", "S0001", "P0032", false, "click payCardButton", "wait 15000", "screen");
            int diagnoses = Received("DiagnosisRequest").Length;
            terminal.Terminal.Silent = true;
            Task answering = Task.Run(async () =>
            {
                while (Received("DiagnosisRequest").Length == diagnoses) await Task.Delay(100);
                await Task.Delay(1500);
                terminal.Terminal.Silent = false;
            });

            Transcript t = phone.Run(sale);
            // Awaiting makes sure Silent is false again before the assertions and before the other
            // tests of the class use the terminal.
            await answering;

            Assert.Contains("top_bar_network_logo_frame [FrameLayout]", t.After("click payButton"));
            Assert.DoesNotContain("top_bar_network_logo_frame", t.After("screen"));
            Assert.True(Received("DiagnosisRequest").Length >= diagnoses + 3);
        }

        [Fact]
        public void The_PAX_app_declines_approves_voids_recovers_the_last_result_and_refunds()
        {
            (DeviceRun phone, string[] sale) = Sale("SytaRen", "S0001", "P0032", false);
            string[] commands = sale.Concat(Amount("1.13")).Append("dialog negative").Concat(Amount("1")).Concat(new[] { "dialog negative", "menu menu_tender", "row items 0",
                "menu action_void", "dialog positive", "dialog negative" }).Concat(Amount("1.16")).Concat(new[] { "click payCardButton", "dialog positive", "dialog negative" }).ToArray();

            Transcript t = phone.Run(commands);

            Assert.Contains("PAX payment app: PAYMENT 1.13 DECLINED", t.Text);
            Assert.Contains("balance [TextView] \"2.10 EUR\"", t.After("click button_done"));
            Assert.Contains("PAX payment app: REVERSAL 1.00 APPROVED", t.Text);
            Assert.Contains("PAX payment app: LAST_PAYMENT_RESULT", t.After("dialog positive", 1));
            Assert.Contains("balance [TextView] \"0.94 EUR\"", t.After("dialog positive", 1));

            (phone, sale) = Sale("SytaRen", "S0001", "P0032", true);
            t = phone.Run(sale.Concat(new[] { "click payCardButton", "click button_done", "dialog negative", "dialog negative" }).ToArray());

            Assert.Contains("PAX payment app: REFUND 2.10 APPROVED", t.Text);
            RetailTransaction refunded = server.BackOffice.Sales.Posted.Last();
            Assert.Equal((-2.1m, AuthorizationStatus.Success), (refunded.TenderLines.Single().Payment.Amount.Value, refunded.TenderLines.Single().Payment.AuthorizationStatus));
        }

        [Fact]
        public void Adyen_refunds_to_the_card_and_Unintegrated_records_a_payment_without_a_device()
        {
            (DeviceRun phone, string[] sale) = Sale("Adyen", "S0001", "P0032", true);

            // Card refund of the returned item: the terminal must get a Refund PaymentRequest for
            // 2.1, and the posted sale's only tender line must be -2.1.
            Transcript t = phone.Run(sale.Concat(new[] { "click payCardButton", "click button_done", "dialog negative", "dialog negative" }).ToArray());

            Assert.Contains(Received("PaymentRequest"), r => (string)r.SelectToken("PaymentData.PaymentType") == "Refund" && (decimal)r.SelectToken("PaymentTransaction.AmountsReq.RequestedAmount") == 2.1m);
            Assert.Equal(-2.1m, server.BackOffice.Sales.Posted.Last().TenderLines.Single().Payment.Amount.Value);

            (phone, sale) = Sale("Unintegrated", "S0001", "P0032", false);
            // With no device the card line is recorded directly: 1 is paid and voided, then the
            // card pays the full 2.10. The posted line has no card number, and the printed receipt
            // shows only the 2.10 card line, not the voided one.
            t = phone.Run(sale.Concat(Amount("1")).Concat(new[] { "dialog negative", "menu menu_tender", "row items 0", "menu action_void", "dialog positive", "dialog negative", "back",
                "click payCardButton", "click button_done", "dialog negative", "dialog negative" }).ToArray());

            Assert.Contains("| Voided", t.After("dialog negative", 1));
            RetailTransaction posted = server.BackOffice.Sales.Posted.Last();
            Payment card = posted.TenderLines.Last().Payment;
            Assert.Equal((2.1m, AuthorizationStatus.Success, null), (card.Amount.Value, card.AuthorizationStatus, card.CardNumber));
            // Takes the last printed page that holds this sale's receipt line, then keeps only its
            // lines that start with Card.
            Assert.Equal(new[] { "Card  2.10 EUR" }, server.BackOffice.Sales.Printed.Last(p => p.Contains("Receipt " + posted.ReceiptNumber)).Where(l => l.StartsWith("Card")));
            Assert.Contains("== RetailHomeActivity", t.Text);

            // Sale lines that cancel out (gross 0) with a cash line before them: the card pays, and refunds, the rest.
            string[] butter = { "menu toolbarItemSearch", "row items 1" }, cashOne = { "click payButton", "click payCashButton", "click button_one", "click button_done", "back" };
            string[] byCard = { "click payButton", "click payCardButton", "click button_done", "dialog negative", "dialog negative", "click retailhome_sales" };
            // Two sales follow. The first starts in return mode, pays -1 in cash for the returned
            // butter, adds butter again so the lines net to 0, and pays the remaining 1 by card.
            // The second sells butter, pays 1 in cash, returns butter and refunds 1 to the card.
            t = phone.Run(new[] { "type login_username_field 101", "type login_password_field manager1", "click login_button", "click retailhome_sales", "row drawerRecyclerView 6" }
                .Concat(butter).Concat(cashOne).Concat(butter).Concat(byCard).Concat(butter).Concat(cashOne).Append("row drawerRecyclerView 6").Concat(butter).Concat(byCard).ToArray());

            Assert.DoesNotContain("the app crashed", t.Text);
            // Posted[^2] is the first of these two sales and Posted[^1] the second; their tender
            // amounts are listed in the order they were paid.
            Assert.Equal(new[] { -1m, 1m }, server.BackOffice.Sales.Posted[^2].TenderLines.Select(l => l.Payment.Amount.Value));
            Assert.Equal(new[] { 1m, -1m }, server.BackOffice.Sales.Posted[^1].TenderLines.Select(l => l.Payment.Amount.Value));
        }
    }
}
