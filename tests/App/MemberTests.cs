/*
 * Drives the device host through loyalty-member and customer flows against a shared server
 * fixture, checking the printed screens, the sale saved in the phone's database and the
 * back-office calls. Each test gets a fresh phone, runs one scripted command list and reads the
 * Transcript by command and occurrence; a second Run on the same phone continues from the state
 * the first left.
 */
using System.Linq;
using Xunit;

namespace Tests.App
{
    /// <summary>Loyalty members and customers: find, attach, their screens, create, pay with points (jobs F1-F4, D2 points).</summary>
    public class MemberTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public MemberTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Logs in as staff 101, opens sales and adds the first row of the item search; Take(3)
        /// keeps only the login steps and Skip(3) only the sale steps.
        /// </summary>
        private static readonly string[] SaleOpen = { "type login_username_field 101", "type login_password_field manager1", "click login_button",
            "click retailhome_sales", "menu toolbarItemSearch", "row items 0" };

        private static string[] Then(string[] start, params string[] commands) => start.Concat(commands).ToArray();

        /// <summary>What a command's output shows on screen, without the lines it took away ("- ").</summary>
        private static string Shown(string after) => string.Join("\n", after.Split('\n').Where(l => !l.StartsWith("- ")));

        /// <summary>
        /// Reads the Json column of the first row in UnfinishedTransactions, where the tests look
        /// for the id of an attached member or customer.
        /// </summary>
        private static string SavedSale(DeviceRun phone)
        {
            using var db = phone.Database();
            return db.ExecuteScalar<string>("SELECT Json FROM UnfinishedTransactions");
        }

        [Fact]
        public void A_member_is_found_by_phone_and_by_card_and_attached_to_the_sale_a_card_nobody_has_finds_nothing()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // The three IME submits give three searches: by phone, then key 99999, then key 10021;
            // After's occurrence index picks each one's output in that order.
            Transcript t = phone.Run(Then(SaleOpen, "menu toolbarCustomer", "select loyaltyContactSearchType Phone", "type loyaltyContactSearchKey 9876",
                "ime loyaltyContactSearchKey", "select loyaltyContactSearchType 3", "type loyaltyContactSearchKey 99999", "ime loyaltyContactSearchKey",
                "type loyaltyContactSearchKey 10021", "ime loyaltyContactSearchKey", "row loyaltyContactSearchList 0",
                "click ButtonAddLoyaltyContactToTransaction"));

            Assert.Contains("row 0: Tom Berg | tom.berg@example.com", t.After("ime loyaltyContactSearchKey"));
            // The second search shows the earlier result taken away as a "- " line and, as the
            // next check confirms, nothing shown in its place.
            Assert.Contains("- row 0: Tom Berg", t.After("ime loyaltyContactSearchKey", 1));
            Assert.DoesNotContain("row 0:", Shown(t.After("ime loyaltyContactSearchKey", 1)));
            Assert.Contains("row 0: Sara Jensen | sara.jensen@example.com", t.After("ime loyaltyContactSearchKey", 2));
            Assert.Contains("\"Add to transaction\"", t.After("row loyaltyContactSearchList 0"));
            Assert.Contains("row 0: Sara Jensen - 2,500 points", t.After("click ButtonAddLoyaltyContactToTransaction"));
            Assert.Contains("\"MC00001\"", SavedSale(phone));
        }

        [Fact]
        public void The_member_screen_starts_a_sale_selects_a_coupon_removes_the_member_and_shows_past_sales()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // Only logs in, so the member is reached from the lookup screen with no sale open; the
            // details then offer "Create transaction", and the add button starts a sale with the
            // member. Later steps reopen the member from the sale, pick offer row 1, remove the
            // member with the same button and open another member's past sales.
            Transcript t = phone.Run(SaleOpen.Take(3).Concat(new[] { "click retailhome_lookup", "select tabLayout 1", "type loyaltyContactSearchKey sara",
                "ime loyaltyContactSearchKey", "row loyaltyContactSearchList 0", "click ButtonAddLoyaltyContactToTransaction",
                "menu toolbarCustomer", "select loyaltyContactTabLayout 1", "row rvLoyaltyContactTransactionOffer 1", "dialog positive", "back",
                "menu toolbarCustomer", "click ButtonAddLoyaltyContactToTransaction",
                "menu toolbarCustomer", "type loyaltyContactSearchKey tom", "ime loyaltyContactSearchKey", "row loyaltyContactSearchList 0",
                "select loyaltyContactTabLayout 2", "row rvLoyaltyContactTransactions 1" }).ToArray());

            string details = t.After("row loyaltyContactSearchList 0");
            Assert.Contains("loyaltyContactDetailScheme [TextView] \"Gold\"", details);
            Assert.Contains("loyaltyContactDetailPoints [TextView] \"2,500 points\"", details);
            Assert.Contains("loyaltyContactDetailAddress [TextView] \"Laugavegur 12, 101 Reykjavik, IS\"", details);
            Assert.Contains("Coffee lover\nNewsletter", details);
            Assert.Contains("\"Create transaction\"", details);
            Assert.Contains("row 0: Sara Jensen - 2,500 points", t.After("click ButtonAddLoyaltyContactToTransaction"));
            Assert.Contains("dialog \"Free sourdough bread\"", t.After("row rvLoyaltyContactTransactionOffer 1"));
            Assert.Contains("Coupons selected: 1", t.After("back"));
            // The second customer menu opens the attached member, whose button now reads "Remove
            // from transaction"; the second click on that button removes the member from the sale
            // screen.
            Assert.Contains("\"Remove from transaction\"", t.After("menu toolbarCustomer", 1));
            Assert.DoesNotContain("Sara Jensen", Shown(t.After("click ButtonAddLoyaltyContactToTransaction", 1)));
            Assert.Contains("row 1: Main Street store | Monday, 02 November 2026 10:15", t.After("select loyaltyContactTabLayout 2"));
            string sale = t.After("row rvLoyaltyContactTransactions 1");
            Assert.Contains("row 1: Milk 1 l | 2 | Discount: 0.50 | 1.90", sale);
            Assert.Contains("row 5: Cash: | 6.90", sale);
            Assert.DoesNotContain("MC00001", SavedSale(phone));
        }

        [Fact]
        public void Creating_a_member_refuses_each_missing_field_and_a_taken_user_name()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // Each create click has one more field filled before it and a dialog positive after it
            // to dismiss the refusal; the final IME action on the first-name field submits the
            // form without the button.
            Transcript t = phone.Run(SaleOpen.Take(3).Concat(new[] { "click retailhome_lookup", "select tabLayout 1", "menu menu_add",
                "click btnCreateLoyaltyContact", "dialog positive", "type etUsername nina", "click btnCreateLoyaltyContact", "dialog positive",
                "type etEmail nina@example.com", "click btnCreateLoyaltyContact", "dialog positive", "type etPassword secret1",
                "type etConfirmPassword secret2", "click btnCreateLoyaltyContact", "dialog positive", "type etConfirmPassword secret1",
                "click btnCreateLoyaltyContact", "dialog positive", "type etUsername sara", "type etFirstName Nina", "click btnCreateLoyaltyContact",
                "dialog positive", "type etUsername nina", "ime etFirstName" }).ToArray());

            // Index i matches the i-th create click: empty form, user name only, e-mail added,
            // passwords differing, passwords matching without a first name, and a user name the
            // server already has.
            string[] refusals = { "Enter a username.", "Enter a valid email address.", "Enter a password.", "The passwords do not match.",
                "Enter a first name.", "The member account could not be created." };
            for (int i = 0; i < refusals.Length; i++)
                Assert.Contains("dialog: " + refusals[i], t.After("click btnCreateLoyaltyContact", i));
            // Two calls are expected, the taken-name attempt and the final submit, so the earlier
            // refusals must not reach the back office.
            Assert.Equal(2, server.BackOffice.Calls.Count(c => c == "ContactCreate"));
            string created = t.After("ime etFirstName");
            Assert.Contains("loyaltyContactDetailName [TextView] \"Nina\"", created);
            Assert.Contains("loyaltyContactDetailEmail [TextView] \"nina@example.com\"", created);
        }

        [Fact]
        public void A_customer_found_by_name_is_attached_shown_and_removed()
        {
            (DeviceRun phone, _) = server.NewPhone();

            Transcript t = phone.Run(Then(SaleOpen, "menu toolbarCustomer", "select loyaltyOrCustomerTabLayout 1", "select searchType Name",
                "type searchKey olafur", "ime searchKey", "row list 0", "menu toolbarCustomer"));
            Assert.Contains("row 0: Olafur Gunnarsson", t.After("row list 0"));
            Assert.Contains("\"CU0002\"", SavedSale(phone));
            string customer = t.After("menu toolbarCustomer", 1);
            Assert.Contains("email [TextView] \"olafur@example.com\"", customer);
            Assert.Contains("phone [TextView] \"6601234\"", customer);

            // The second run on the same phone keeps its data folder, so after only logging in the
            // sale saved by the first run still carries the customer, which removeButton then
            // detaches.
            t = phone.Run(Then(SaleOpen.Take(3).ToArray(), "menu toolbarCustomer", "click removeButton"));
            Assert.DoesNotContain("Olafur", Shown(t.After("click removeButton")));
            Assert.DoesNotContain("CU0002", SavedSale(phone));
        }

        [Fact]
        public void Points_pay_at_the_points_rate_up_to_the_member_balance_or_the_whole_balance_and_a_member_without_points_is_refused()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // Sets the scanned item's quantity to 200 by clearing the field and keying 2, 0, 0,
            // then attaches the member by a scanned QR card.
            Transcript t = phone.Run("type login_username_field 101", "type login_password_field manager1", "click login_button",
                "click retailhome_sales", "scan 5690000000201", "row retailPosRecycler 0", "click retailItemQty", "click button_delete",
                "click button_two", "click button_zero", "click button_zero", "click button_done", "back",
                "scan <QRCodeObject><CardId>10021</CardId></QRCodeObject> qr", "click ButtonAddLoyaltyContactToTransaction",
                "click payButton", "click payPointsButton", "click button_done");

            // Worked figures: a 500.00 balance, 2,500 points offered and 250.00 paid means ten
            // points per currency unit, and the whole member balance is offered because it is
            // worth less than the amount due.
            Assert.Contains("balance [TextView] \"500.00 EUR\"", t.After("click payButton"));
            Assert.Contains("amountTextView [TextView] \" 2500.0  pts\"", t.After("click payPointsButton"));
            Assert.Contains("payment [TextView] \"250.00 EUR\"", t.After("click button_done", 1));

            (DeviceRun other, _) = server.NewPhone();
            // A second phone runs two sales: one for the member with card 10023, paid in points,
            // and one for the member found by phone 9876, whose points request is refused before
            // the sale gets another item and reopens payment.
            t = other.Run(Then(SaleOpen.Take(4).ToArray(), "scan 5690000800016", "scan <QRCodeObject><CardId>10023</CardId></QRCodeObject> qr",
                "click ButtonAddLoyaltyContactToTransaction", "click payButton", "click payPointsButton", "click button_done", "dialog negative")
                .Concat(Then(SaleOpen.Skip(3).ToArray(), "menu toolbarCustomer", "select loyaltyContactSearchType Phone", "type loyaltyContactSearchKey 9876",
                "ime loyaltyContactSearchKey", "row loyaltyContactSearchList 0", "click ButtonAddLoyaltyContactToTransaction",
                "click payButton", "click payPointsButton", "dialog positive", "back", "row drawerRecyclerView 6", "scan 5690000500103",
                "click payButton")).ToArray());
            Assert.Contains("amountTextView [TextView] \" 89.0  pts\"", t.After("click payPointsButton"));
            // Here the points cover the whole 8.90 due: 8.9 times ten gives the 89 points posted
            // as the single tender line.
            Assert.Equal((8.9m, 89m), (server.BackOffice.Sales.Posted.Last().GrossAmount.Value, server.BackOffice.Sales.Posted.Last().TenderLines.Single().Payment.Amount.Value));
            Assert.Contains("dialog: The member has no points to spend.", t.After("click payPointsButton", 1));
            Assert.Contains("payPointsButton [ColoredButton] \"Points\" disabled", t.After("click payButton", 2));
        }
    }
}
