/*
 * Checks returns by receipt, the journal, offline sales, suspended sales and the app's background
 * reconnect against the shared back-office server, each on a new phone. Start points the phone at
 * the server with the given store, terminal and update frequency, selects a receipt printer and
 * logs in the manager. Then joins command groups in order so Cash can sit between a test's own
 * steps. Because the server is shared by the class, tests find their own data on it by receipt
 * number, by a count saved beforehand or by taking the last entry.
 */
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

        /// <summary>
        /// Ends a sale in cash; the prompt that follows is answered by the 'dialog negative' that
        /// opens the next command group.
        /// </summary>
        private static readonly string[] Cash = { "click payButton", "click payCashButton", "click button_done" };

        private static string[] Then(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        [Fact]
        public void A_receipt_typed_then_scanned_refunds_part_in_cash_and_then_allows_only_what_is_left_an_unknown_one_is_refused()
        {
            var phone = new DeviceRun();

            // Increasing row 1 twice makes three T-shirts M beside one bread, which are the counts
            // the return screen offers later. The receipts typed or scanned below are the first
            // and third of terminal P0040, and P004099999999 is a number this run never issues.
            Transcript t = phone.Run(Then(Start("S0002", "P0040", "0", "click retailhome_sales", "scan 5690000500103", "scan 5690000000201",
                    "row retailPosRecycler 1", "click retailItemIncreaseButton", "click retailItemIncreaseButton", "back"), Cash,
                new[] { "dialog negative", "click retailhome_functions", "click function_return_receipt_button", "type searchEditText P004000000001",
                    "click searchButton", "click btnIncreaseQty", "scan 5690000000201", "scan 5690000000201", "pull swipe_refresh_layout" }, Cash,
                new[] { "dialog negative", "click retailhome_functions", "click function_return_receipt_button", "scan P004000000001", "back", "dialog positive",
                    "click retailhome_functions", "click function_return_receipt_button", "type searchEditText P004099999999", "click searchButton", "dialog positive",
                    "dialog positive", "back", "back", "click retailhome_sales", "menu toolbarItemSearch", "type searchKey shirt", "ime searchKey",
                    "row items 0", "row selectVariant 2", "scan 5690000500103" }, Cash,
                new[] { "dialog negative", "click retailhome_functions", "click function_return_receipt_button", "type searchEditText P004000000003",
                    "click searchButton", "click btnIncreaseQty", "scan 5690000500103", "screen" }));

            // The first search shows each original line at quantity 0, together with how much may
            // still be returned.
            string lines = t.After("click searchButton");
            Assert.Contains("row 0: T-shirt | M | Qty: 0 | 0.00 EUR | - | Can Return: 3", lines);
            Assert.Contains("row 1: Sourdough bread | Qty: 0 | 0.00 EUR | - | Can Return: 1", lines);
            // The second payment is the refund: one T-shirt at 15.00 plus one bread at 2.50 gives
            // -17.50.
            Assert.Contains("balance [TextView] \"-17.50 EUR\"", t.After("click payButton", 1));
            RetailTransaction refund = Sales.Posted.Single(p => p.RefundedReceiptNo == "P004000000001");
            Assert.Equal((-17.5m, -3.15m), (refund.GrossAmount.Value, refund.TaxAmount.Value));
            // Each refund line keeps the line number of the sale line it returns, 1 and 2, with
            // quantity 1.
            Assert.Equal(new[] { (1, 1m), (2, 1m) }, refund.SaleLines.Select(l => (l.OriginalTransactionLineNo, l.Quantity)));
            Assert.Equal(-17.5m, refund.TenderLines.Single().Payment.Amount.Value);
            // Scanning the receipt reopens the first sale with the refunded units taken off: 3 - 1
            // = 2 T-shirts and 1 - 1 = 0 bread.
            string left = t.After("scan P004000000001");
            Assert.Contains("row 0: T-shirt | M | Qty: 0 | 0.00 EUR | - | Can Return: 2", left);
            Assert.Contains("row 1: Sourdough bread | Qty: 0 | 0.00 EUR | - | Can Return: 0", left);
            // The second search is for the receipt number that was never issued.
            Assert.Contains("dialog: The transaction was not found.", t.After("click searchButton", 1));
            Assert.Contains("dialog: This transaction cannot be returned.", t.After("dialog positive", 2));
            // The last return is on the third receipt: a T-shirt variant picked from the search
            // and the scanned M one, each at -15.00, so -30.00 in all.
            string variants = t.After("screen");
            Assert.Contains("row 0: T-shirt | S | Qty: -1 | -15.00 EUR", variants);
            Assert.Contains("row 1: T-shirt | M | Qty: -1 | -15.00 EUR", variants);
            Assert.Contains("total [TextView] \"-30.00 EUR\"", variants);
        }

        [Fact]
        public void The_journal_reprints_a_sale_receipt_and_has_no_merchant_card_receipt_for_a_cash_sale()
        {
            var phone = new DeviceRun();

            // Makes one cash sale of bread, then prints the journal's first row again as a
            // customer copy and asks for a merchant copy of it.
            Transcript t = phone.Run(Then(Start("S0001", "P0032", "0", "click retailhome_sales", "scan 5690000000201"), Cash,
                new[] { "dialog negative", "click retailhome_journal", "row recyclerView 0", "menu action_customer", "row recyclerView 0", "menu action_merchant" }));

            string receipt = "Receipt " + Sales.Posted.Last().ReceiptNumber;
            Assert.Contains("| 2.50 EUR", t.After("click retailhome_journal"));
            // Two printouts carry the receipt number: the one made at the sale and the journal's
            // reprint.
            Assert.Equal(2, Sales.Printed.Count(p => p.Contains(receipt)));
            Assert.Contains("dialog: This transaction has no card payment.", t.After("menu action_merchant"));
        }

        [Fact]
        public void Two_sales_kept_offline_are_listed_with_status_and_mail_and_posted_once_when_online()
        {
            var phone = new DeviceRun();
            // Only sales posted after this count belong to this test, because the server fixture
            // is shared by the class.
            int before = Sales.Posted.Count;

            // Both sales are made with the network off, and only the first gets an e-mail address
            // in the receipt dialog. Row 1 of the offline list is opened before and after the
            // network returns, with Post clicked twice in between.
            Transcript t = phone.Run(Then(Start("S0001", "P0032", "0", "network off", "click retailhome_sales", "scan 5690000000201"), Cash,
                new[] { "dialog negative", "dialogtype carl@example.com", "dialog positive", "click retailhome_sales", "scan 5690000500103" }, Cash,
                new[] { "dialog negative", "dialog negative", "click retailhome_functions", "click home_function_offline_button",
                    "row offlineTransactionRecyclerView 1", "dialog positive", "network on", "click offlineTransactionPostButton",
                    "click offlineTransactionPostButton", "row offlineTransactionRecyclerView 1" }));

            string list = t.After("click home_function_offline_button");
            Assert.Contains("row 0: ", list);
            Assert.Contains("| 15.00 EUR", list);
            Assert.Contains("| 2.50 EUR", list);
            Assert.Contains("dialog_offline_status [TextView] \"Not posted\"", t.After("row offlineTransactionRecyclerView 1"));
            Assert.Contains("dialog_email [TextView] \"carl@example.com\"", t.After("row offlineTransactionRecyclerView 1"));
            Assert.Contains("dialog_offline_status [TextView] \"Posted\"", t.After("row offlineTransactionRecyclerView 1", 1));
            // The two Post clicks still add exactly two sales, 15.00 then 2.50, which is the
            // reverse of the order they were rung up.
            Assert.Equal(new[] { 15m, 2.5m }, Sales.Posted.Skip(before).Select(p => p.GrossAmount.Value));
            // The mailed sale is the 2.50 one, which is posted last, so Posted.Last() gives its
            // receipt number.
            Assert.Contains(Sales.Mails, m => (string)m["To"] == "carl@example.com" && (string)m["Subject"] == "Receipt " + Sales.Posted.Last().ReceiptNumber);
            // The phone's own table must likewise mark exactly two sales as posted.
            using (var db = phone.Database())
                Assert.Equal(2, db.ExecuteScalar<int>("SELECT COUNT(*) FROM OfflineTransactions WHERE Posted = 1"));
        }

        [Fact]
        public void An_empty_or_offline_sale_is_not_suspended_two_are_listed_and_one_recalled_into_the_sale()
        {
            var phone = new DeviceRun();

            // Drawer row 4 is tried three times on the first sale: while it is empty, with the
            // network off and with it on, and only the last try asks for a name. A second sale is
            // suspended under another name, then the recall list is refreshed once and its first
            // entry is recalled.
            Transcript t = phone.Run(Start("S0001", "P0032", "0", "click retailhome_sales", "row drawerRecyclerView 4", "dialog positive",
                "scan 5690000500103", "network off", "row drawerRecyclerView 4", "network on", "row drawerRecyclerView 4", "dialogtype table 7",
                "dialog positive", "click retailhome_sales", "scan 5690000000201", "row drawerRecyclerView 4", "dialogtype anna", "dialog positive",
                "click retailhome_functions", "click home_function_recall_button", "pull swipeRefreshSuspendedTransaction", "row suspendedTransactionList 0"));

            Assert.Contains("dialog: An empty transaction cannot be suspended.", t.After("row drawerRecyclerView 4"));
            // The attempt made with the network off must show no dialog at all.
            Assert.DoesNotContain("dialog", t.After("row drawerRecyclerView 4", 1));
            // Only the two named suspends reach the server.
            Assert.Equal(2, server.BackOffice.Calls.Count(c => c == "TransactionSuspend"));
            string list = t.After("click home_function_recall_button");
            Assert.Contains("row 0: table 7 [", list);
            Assert.Contains("row 1: anna [", list);
            // The list is fetched twice: when the recall screen opens and on the pull to refresh.
            Assert.Equal(2, server.BackOffice.Calls.Count(c => c == "SuspendedTransactionsGet"));
            Assert.Contains("row 0: T-shirt | M", t.After("row suspendedTransactionList 0"));
            // Asking the server directly shows that the recalled entry is gone from the store's
            // list while the other one stays.
            string left = server.BackOffice.Handle("SuspendedTransactionsGet", "{\"storeId\":\"S0001\"}").Body;
            Assert.Contains("anna", left);
            Assert.DoesNotContain("table 7", left);
        }

        [Fact]
        public void Without_the_server_the_app_goes_offline_comes_back_by_itself_posts_the_kept_sale_replicates_again_and_keeps_the_open_sale()
        {
            var phone = new DeviceRun();

            // Update frequency 1 and the two waits give the background work room to notice that
            // the server is back, post the kept cash sale and replicate; the T-shirt scanned at
            // the end is left as an open sale.
            Transcript t = phone.Run(Then(Start("S0001", "P0032", "1", "server off", "click retailhome_sales", "scan 5690000000201", "pull swipeCustomer",
                "dialog positive"), Cash, new[] { "dialog negative", "dialog negative", "screen", "server on", "wait 10000", "screen", "wait 50000",
                "click retailhome_sales", "scan 5690000500103" }));
            // A second Run on the same phone starts the app again, so this checks that the open
            // sale survived the restart.
            Transcript next = phone.Run("type login_username_field 101", "type login_password_field manager1", "click login_button");

            Assert.Contains("dialog: The server settings are not valid.", t.After("pull swipeCustomer"));
            Assert.Contains("top_bar_network_disconnected", t.After("screen"));
            Assert.DoesNotContain("top_bar_network_disconnected", t.After("screen", 1));
            // Calls after the server's last 'Answering' entry are the ones made once it was back
            // on, and Ping and ReplTerminals must be among them.
            int on = server.BackOffice.Calls.LastIndexOf("Answering");
            Assert.Contains("Ping", server.BackOffice.Calls.Skip(on));
            Assert.Contains("ReplTerminals", server.BackOffice.Calls.Skip(on));
            // The kept sale must arrive flagged as posted from offline.
            Assert.True(Sales.Posted.Last(p => p.Terminal.Id == "P0032").OfflinePosted);
            using (var db = phone.Database())
                Assert.Equal(1, db.ExecuteScalar<int>("SELECT COUNT(*) FROM OfflineTransactions WHERE Posted = 1"));
            Assert.Contains("row 0: T-shirt | M", next.After("click login_button"));
        }
    }
}
