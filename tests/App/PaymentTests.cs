/*
 * Runs sales on freshly configured phones against the shared server fixture, checking the printed
 * screens and what the back office recorded: posted sales with their tender lines, printed slips
 * and mails. Sale configures a phone in a first run and returns the commands for a second run that
 * logs in, adds an item and opens payment, with each test's own steps appended.
 */
using System.Linq;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Server;
using Xunit;

namespace Tests.App
{
    /// <summary>Paying in cash and in a foreign currency, finishing the sale, reports and declarations (jobs D1, D2, D6, B3).</summary>
    public class PaymentTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public PaymentTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>A new phone that prints on the back office's printer, logged in, with item N of the search in the sale and the payment screen open.</summary>
        private (DeviceRun Phone, string[] Commands) Sale(string store, string terminal, string staff, string password, int item, params string[] then)
        {
            // Uses a new DeviceRun rather than the fixture's phones, so this setup run points the
            // phone at the fixture's server, store and terminal and picks the printer before any
            // sale.
            var phone = new DeviceRun();
            phone.Run("type url " + server.Url, "type storeId " + store, "type terminalId " + terminal, "select tabs Accessories", "select printerSpinner Epson TM printer", "back", "dialog positive");
            return (phone, new[] { "type login_username_field " + staff, "type login_password_field " + password, "click login_button",
                "click retailhome_sales", "menu toolbarItemSearch", "row items " + item, "click payButton" }.Concat(then).ToArray());
        }

        private Sales Sales => server.BackOffice.Sales;

        [Fact]
        public void Cash_less_leaves_a_balance_a_broken_rounding_is_refused_and_more_gives_a_change_line()
        {
            (DeviceRun phone, string[] commands) = Sale("S0001", "P0032", "101", "manager1", 1, "click payCashButton", "click button_one", "click button_done",
                "click payCashButton", "click button_two", "click button_comma", "click button_five", "click button_three", "click button_done", "dialog positive",
                "click payCashButton", "click button_five", "click button_done", "click CashBackButton", "dialog negative");

            Transcript t = phone.Run(commands);

            // A 1.10 balance after paying 1 means a 2.10 total; the 2.53 entry is then refused,
            // and 5 over the 1.10 balance gives 3.90 change.
            Assert.Contains("balance [TextView] \"1.10 EUR\"", t.After("click button_done"));
            Assert.Contains("dialog: The amount must be a multiple of 0.05", t.After("click button_done", 1));
            Assert.Contains("CashBackAmount [TextView] \"3.90 EUR\"", t.After("click button_done", 2));
            // The refused amount leaves no tender line, and the change is posted as a negative
            // line: 1 + 5 - 3.9 = 2.1.
            Assert.Equal(new[] { 1m, 5m, -3.9m }, Sales.Posted.Last().TenderLines.Select(l => l.Payment.Amount.Value));
        }

        [Fact]
        public void A_foreign_currency_pays_at_the_seed_rate()
        {
            (DeviceRun phone, string[] commands) = Sale("S0001", "P0032", "101", "manager1", 0, "click payCashButton", "menu selectCurrency", "menu USD",
                "menu selectCurrency", "menu EUR", "menu selectCurrency", "menu USD", "click button_done", "dialog negative");

            Transcript t = phone.Run(commands);

            // At a factor of 0.9 the 2.50 due becomes 2.50 / 0.9 = 2.777..., shown and posted as
            // 2.78 USD; switching back to EUR shows the original 2.50.
            Assert.Contains("amountTextView [TextView] \"$ 2.78 \"", t.After("menu USD"));
            Assert.Contains("amountTextView [TextView] \" 2.50  EUR\"", t.After("menu EUR"));
            Payment usd = Sales.Posted.Last().TenderLines.Single().Payment;
            Assert.Equal(("USD", 2.78m, 0.9m), (usd.Amount.Currency.Id, usd.Amount.Value, usd.CurrencyExchRate.CurrencyFactor));
            Assert.Contains("balance [TextView] \"0.00 EUR\"", t.After("click button_done"));
        }

        [Fact]
        public void Finishing_posts_prints_on_the_back_office_mails_and_journals_and_offline_keeps_the_sale()
        {
            (DeviceRun phone, string[] commands) = Sale("S0001", "P0032", "101", "manager1", 0, "click payCashButton", "click button_done",
                "dialogtype anna@example.com", "dialog positive");

            Transcript t = phone.Run(commands);

            RetailTransaction posted = Sales.Posted.Last();
            Assert.Equal(2.5m, posted.GrossAmount.Value);
            Assert.Contains("Receipt " + posted.ReceiptNumber, Sales.Printed.Last());
            // The text typed into the dialog after paying becomes the mail recipient, and the
            // subject carries the same receipt number as the printed slip.
            Assert.Contains(Sales.Mails, m => (string)m["To"] == "anna@example.com" && (string)m["Subject"] == "Receipt " + posted.ReceiptNumber);
            Assert.Contains("== RetailHomeActivity", t.After("dialog positive"));
            using (var db = phone.Database())
                Assert.Contains(posted.ReceiptNumber, db.ExecuteScalar<string>("SELECT Json FROM Journal"));

            // The network goes off before paying, so this sale must not reach the back office: the
            // last posted sale stays the same object, while the phone's journal gains a second row
            // and the sale is kept in OfflineTransactions.
            t = phone.Run("type login_username_field 101", "type login_password_field manager1", "click login_button", "click retailhome_sales",
                "menu toolbarItemSearch", "row items 0", "network off", "click payButton", "click payCashButton", "click button_done", "dialog negative", "dialog negative");

            Assert.Contains("== RetailHomeActivity", t.After("dialog negative", 1));
            Assert.Same(posted, Sales.Posted.Last());
            using (var db = phone.Database())
            {
                Assert.Equal(2, db.ExecuteScalar<int>("SELECT COUNT(*) FROM Journal"));
                Assert.Contains("\"OfflinePosted\":true", db.ExecuteScalar<string>("SELECT Json FROM OfflineTransactions"));
            }
        }

        [Fact]
        public void Reports_and_declarations_ask_a_cashier_for_a_manager_and_give_the_period_figures()
        {
            // Each till function the cashier opens here asks for manager approval first; Then
            // prefixes each step with these three commands.
            string[] manager = { "type managerStaffId 101", "type managerPassword manager1", "dialog positive" };
            string[] Then(params string[] commands) => manager.Concat(commands).ToArray();
            (DeviceRun phone, string[] sale) = Sale("S0002", "P0040", "102", "cashier1", 1, "click payCashButton", "click button_done", "dialog negative",
                "click retailhome_functions", "click home_function_float_button");

            Transcript t = phone.Run(sale.Concat(Then("dialogtype 100", "dialog positive", "click home_function_tender_button"))
                .Concat(Then("dialogtype abc", "dialog positive", "dialog positive", "click home_function_tender_button"))
                .Concat(Then("dialogtype 250.5", "dialog positive", "click home_function_x_report_button"))
                .Concat(Then("dialog positive", "click home_function_z_report_button")).Concat(Then("dialog positive", "click home_function_x_report_button"))
                .Concat(Then("dialog positive", "network off", "screen")).ToArray());

            Assert.Contains("dialog \"Manager permission\"", t.After("click home_function_float_button"));
            // Counting dialog positive in order: approval, float 100, approval, then the one
            // submitting "abc", so occurrence 3 shows the refusal and the next positive dismisses
            // it.
            Assert.Contains("dialog: abc is not a number.", t.After("dialog positive", 3));
            // Filtering on terminal P0040 keeps other tests' slips out; each slip is an array of
            // lines joined with "|" for comparison.
            string[] reports = Sales.Printed.Where(p => p[0].Contains(" report P0040")).Select(p => string.Join("|", p)).ToArray();
            // The X and Z reports show the same period: one 2.10 cash sale, the float of 100 and
            // only the accepted declaration of 250.50; the X report after the Z is all zeros, so
            // the Z closed the period.
            Assert.Equal(new[]
            {
                "X report P0040  staff 102|Sales 1  items 1|Total 2.10|Discount 0.00  VAT 0.21|Cash  2.10|Float entries 100.00|Tender declarations 250.50",
                "Z report P0040  staff 102|Sales 1  items 1|Total 2.10|Discount 0.00  VAT 0.21|Cash  2.10|Float entries 100.00|Tender declarations 250.50",
                "X report P0040  staff 102|Sales 0  items 0|Total 0.00|Discount 0.00  VAT 0.00|Float entries 0.00|Tender declarations 0.00"
            }, reports);
            string offline = t.After("screen");
            // Offline, six buttons on the functions screen are disabled, and the newline right
            // after its label checks that the offline-transactions button is not among them.
            Assert.Equal(6, offline.Split('\n').Count(l => l.Contains("\" disabled")));
            Assert.Contains("home_function_offline_button [ColoredButton] \"Offline transactions\"\n", offline);
        }
    }
}
