using System.Linq;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Server;
using Xunit;

namespace Tests.App
{
    /// <summary>Return by receipt with a cash refund, the journal, offline sales, suspended sales and the background work (jobs E1-E4, C7, D7, B4).</summary>
    public class ReturnsTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ReturnsTests(ServerFixture server)
        {
            this.server = server;
        }

        private Sales Sales => server.BackOffice.Sales;

        /// <summary>A new phone printing on the back office's printer, then the manager logged in, then the commands.</summary>
        private string[] Start(string store, string terminal, string updateFrequency, params string[] then) =>
            new[] { "type url " + server.Url, "type storeId " + store, "type terminalId " + terminal, "type updateFrequency " + updateFrequency,
                "select tabs Accessories", "select printerSpinner Epson TM printer", "back", "dialog positive",
                "type login_username_field 101", "type login_password_field manager1", "click login_button" }.Concat(then).ToArray();

        private static readonly string[] Cash = { "click payButton", "click payCashButton", "click button_done" };

        private static string[] Then(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        [Fact]
        public void A_receipt_typed_then_scanned_refunds_part_in_cash_and_then_allows_only_what_is_left_an_unknown_one_is_refused()
        {
            var phone = new DeviceRun();

            Transcript t = phone.Run(Then(Start("S0002", "P0040", "0", "click retailhome_sales", "scan 5690000500103", "scan 5690000000201",
                    "row retailPosRecycler 1", "click retailItemIncreaseButton", "click retailItemIncreaseButton", "back"), Cash,
                new[] { "dialog negative", "click retailhome_functions", "click function_return_receipt_button", "type searchEditText P004000000001",
                    "click searchButton", "click btnIncreaseQty", "scan 5690000000201", "scan 5690000000201", "pull swipe_refresh_layout" }, Cash,
                new[] { "dialog negative", "click retailhome_functions", "click function_return_receipt_button", "scan P004000000001", "back", "dialog positive",
                    "click retailhome_functions", "click function_return_receipt_button", "type searchEditText P004099999999", "click searchButton", "dialog positive" }));

            string lines = t.After("click searchButton");
            Assert.Contains("row 0: T-shirt | M | Qty: 0 | 0.00 EUR | - | Can Return: 3", lines);
            Assert.Contains("row 1: Sourdough bread | Qty: 0 | 0.00 EUR | - | Can Return: 1", lines);
            Assert.Contains("balance [TextView] \"-17.50 EUR\"", t.After("click payButton", 1));
            RetailTransaction refund = Sales.Posted.Single(p => p.RefundedReceiptNo == "P004000000001");
            Assert.Equal((-17.5m, -3.15m), (refund.GrossAmount.Value, refund.TaxAmount.Value));
            Assert.Equal(new[] { (1, 1m), (2, 1m) }, refund.SaleLines.Select(l => (l.OriginalTransactionLineNo, l.Quantity)));
            Assert.Equal(-17.5m, refund.TenderLines.Single().Payment.Amount.Value);
            string left = t.After("scan P004000000001");
            Assert.Contains("row 0: T-shirt | M | Qty: 0 | 0.00 EUR | - | Can Return: 2", left);
            Assert.Contains("row 1: Sourdough bread | Qty: 0 | 0.00 EUR | - | Can Return: 0", left);
            Assert.Contains("dialog: The transaction was not found.", t.After("click searchButton", 1));
            Assert.Contains("dialog: This transaction cannot be returned.", t.After("dialog positive", 2));
        }
    }
}
