/*
 * Drives the sale screen of a phone set up through the shared server fixture and checks what the
 * transcript shows after each step. Sale logs in the given staff member and opens the sale screen,
 * so each command list starts on an empty sale. New lines appear as row 0 and older ones move
 * down. The tests cover how items get into a sale, line changes guarded by manager permission,
 * totals and discounts computed online and offline, return mode, item lookup and member QR codes.
 */
using System.Linq;
using Xunit;

namespace Tests.App
{
    /// <summary>Selling through the sale screen: barcodes, search, PLU, lines, totals, void, return mode, lookup (jobs C1-C6, C8, C9, G4).</summary>
    public class SellingTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public SellingTests(ServerFixture server)
        {
            this.server = server;
        }

        private static string[] Sale(string staff, string password, params string[] commands) =>
            new[] { "type login_username_field " + staff, "type login_password_field " + password, "click login_button", "click retailhome_sales" }
                .Concat(commands).ToArray();

        [Fact]
        public void Items_come_from_the_scanner_the_camera_the_search_masks_and_a_qr_code_and_unknown_or_blocked_codes_are_refused()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // A camera command sets what the camera reads next; the item is only added when menu
            // toolbarBarcode opens the camera, and the second time the camera is opened the read
            // is cancelled. The unknown and blocked codes add nothing, so the sale ends with seven
            // lines.
            Transcript t = phone.Run(Sale("101", "manager1", "scan 5690000000201", "camera 5690000001802", "menu toolbarBarcode",
                "camera cancel", "menu toolbarBarcode", "scan 2360010012505", "scan 2440020003509", "scan 9999999999999",
                "scan 5690000700011", "dialog positive", "scan 5690000000300;5690000001802 qr",
                "menu toolbarItemSearch", "type searchKey coffee", "ime searchKey", "row items 0", "screen"));

            Assert.Contains("row 0: Sourdough bread | Qty: 1 | 2.50 EUR", t.After("scan 5690000000201"));
            Assert.Contains("row 0: Milk 1 l | Qty: 1 | 1.20 EUR", t.After("menu toolbarBarcode"));
            // The cancelled camera read must put no line in its section.
            Assert.DoesNotContain("row 0:", t.After("menu toolbarBarcode", 1));
            Assert.Contains("row 0: Apples | Qty: 1.25 | 4.99 EUR", t.After("scan 2360010012505"));
            // The weighted barcodes carry their own quantity; for the bread, 1.4 × 2.50 = 3.50.
            Assert.Contains("row 0: Sourdough bread | Qty: 1.4 | 3.50 EUR", t.After("scan 2440020003509"));
            Assert.Contains("toast: No item found for barcode 9999999999999", t.After("scan 9999999999999"));
            Assert.Contains("dialog: This item is blocked for sale.", t.After("scan 5690000700011"));
            string qr = t.After("scan 5690000000300;5690000001802 qr");
            // Both codes in one QR text are added, and the later code ends up on top.
            Assert.Contains("row 0: Milk 1 l", qr);
            Assert.Contains("row 1: Butter 250 g", qr);
            Assert.Contains("row 0: Coffee beans 500 g | Qty: 1 | 8.90 EUR", t.After("screen"));
            // The Items figure counts quantities, not lines: 1 + 1 + 1.25 + 1.4 + 1 + 1 + 1 =
            // 7.65.
            Assert.Contains("items [TextView] \"Items: 7.65\"", t.After("screen"));
        }

        [Fact]
        public void A_searched_item_with_variants_asks_for_one_and_both_plu_pages_add_items()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // Variant 1 of the T-shirt is M. Among the PLU buttons, c_1_3 on the first page adds
            // milk, c_1_1 on the second page adds coffee, and c_1_1 on the third page is a blocked
            // item whose dialog is closed before going back to the sale.
            Transcript t = phone.Run(Sale("101", "manager1", "menu toolbarItemSearch", "type searchKey shirt", "ime searchKey", "row items 0",
                "row selectVariant 1", "menu toolbarMenu", "click c_1_3", "select viewpager 1", "click c_1_1", "select viewpager 2", "click c_1_1", "dialog positive",
                "back"));

            Assert.Contains("== SelectVariantActivity", t.After("row items 0"));
            Assert.Contains("row 0: T-shirt | M | Qty: 1 | 15.00 EUR", t.After("row selectVariant 1"));
            Assert.Contains("in_1_3_text [TextView] \"Milk 1 l\"", t.After("menu toolbarMenu"));
            Assert.Contains("in_1_1_text [TextView] \"Coffee beans 500 g\"", t.After("select viewpager 1"));
            Assert.Contains("in_1_1_text [TextView] \"Garden chair\"", t.After("select viewpager 2"));
            Assert.Contains("in_1_2_text [TextView] \"Butter 250 g\"", t.After("select viewpager 2"));
            // The second click on c_1_1 is the one on the third page.
            Assert.Contains("dialog: This item is blocked for sale.", t.After("click c_1_1", 1));
            string sale = t.After("back");
            Assert.Contains("row 0: Coffee beans 500 g", sale);
            Assert.Contains("row 1: Milk 1 l", sale);
            Assert.Contains("row 2: T-shirt | M", sale);
        }

        [Fact]
        public void A_cashier_changes_a_line_and_each_right_she_lacks_needs_a_manager()
        {
            (DeviceRun phone, _) = server.NewPhone();
            // Applies a line discount using the first menu entry with 10 typed in. It is applied
            // twice below: first refused at the manager prompt, then approved.
            string[] discount10 = { "click retailItemDiscountButton", "menu 0", "click button_one", "click button_zero", "click button_done" };

            // Cashier 102 works on one line. The quantity goes 1, 3, 2 with the buttons, then 4
            // from the keypad, all without a manager. Five deletes clear the price before 8 is
            // typed, and that change needs manager 101. Voiding is tried with the cashier's own
            // credentials, then approved twice by the manager, which first voids the line and then
            // restores it.
            Transcript t = phone.Run(Sale("102", "cashier1", "scan 5690000800016", "row retailPosRecycler 0", "click retailItemIncreaseButton",
                    "click retailItemIncreaseButton", "click retailItemDecreaseButton", "click retailItemQty", "click button_four", "click button_done",
                    "click retailItemPricePerUnit", "click button_delete", "click button_delete", "click button_delete", "click button_delete",
                    "click button_delete", "click button_eight", "click button_done", "type managerStaffId 101", "type managerPassword manager1",
                    "dialog positive")
                .Concat(discount10).Concat(new[] { "dialog negative" })
                .Concat(discount10).Concat(new[] { "type managerStaffId 101", "type managerPassword manager1", "dialog positive",
                    "click retailVoidButton", "type managerStaffId 102", "type managerPassword cashier1", "dialog positive", "dialog positive",
                    "click retailVoidButton", "type managerStaffId 101", "type managerPassword manager1", "dialog positive",
                    "click retailVoidButton", "type managerStaffId 101", "type managerPassword manager1", "dialog positive",
                    "click retailItemUOM", "row selectUOMList 0", "click retailItemQty", "click button_two", "click button_comma", "click button_five",
                    "click button_done" }).ToArray());

            Assert.Contains("retailItemQty [TextView] \"Qty: 3\"", t.After("click retailItemIncreaseButton", 1));
            Assert.Contains("retailItemQty [TextView] \"Qty: 2\"", t.After("click retailItemDecreaseButton"));
            Assert.Contains("retailItemQty [TextView] \"Qty: 4\"", t.After("click button_done"));
            // Unlike the quantity change, the price change opens the manager prompt.
            Assert.Contains("dialog \"Manager permission\"", t.After("click button_done", 1));
            // Once the manager approves, 4 × 8.00 = 32.00.
            Assert.Contains("retailItemTotal [TextView] \"32.00 EUR\"", t.After("dialog positive"));
            Assert.Contains("dialog \"Manager permission\"", t.After("click button_done", 2));
            // The refused discount leaves no discount on the line.
            Assert.DoesNotContain("Discount:", t.After("dialog negative"));
            // A 10 percent discount on 32.00 gives 3.20.
            Assert.Contains("retailItemDiscount [TextView] \"Discount: 3.20 EUR\"", t.After("dialog positive", 1));
            Assert.Contains("dialog \"Manager permission\"", t.After("click retailVoidButton"));
            // Number 2 of 'dialog positive' submits the cashier's own credentials, which lack the
            // void right.
            Assert.Contains("dialog: This staff member does not have the permission", t.After("dialog positive", 2));
            // Number 4 is the manager's approval that voids the line; number 5 approves pressing
            // the button again.
            Assert.Contains("retailVoidButton [ColoredButton] \"Unvoid\"", t.After("dialog positive", 4));
            Assert.Contains("retailVoidButton [ColoredButton] \"Void\"", t.After("dialog positive", 5));
            Assert.Contains("retailItemPricePerUnit [TextView] \"8.00 EUR per Box of 6\"", t.After("row selectUOMList 0"));
            // After the box unit is chosen, the quantity keypad accepts a decimal comma, giving
            // 2.5.
            Assert.Contains("retailItemQty [TextView] \"Qty: 2.5\"", t.After("click button_done", 4));
        }

        [Fact]
        public void Totals_come_from_the_server_and_offline_alike_with_total_discounts_return_mode_and_void()
        {
            (DeviceRun phone, _) = server.NewPhone();
            // The server's call count is taken first so the later check sees new
            // TransactionCalculate calls despite the shared fixture.
            int calculations = server.BackOffice.Calls.Count(c => c == "TransactionCalculate");

            // From the drawer, row 2 takes a total discount of 10 and row 3 a total discount of 2;
            // row 6 switches to return mode and row 1 voids the sale. The third pull to refresh is
            // made with the network off.
            Transcript t = phone.Run(Sale("101", "manager1", "scan 5690000000201", "scan 5690000500103", "pull swipeCustomer",
                "row drawerRecyclerView 2", "click button_one", "click button_zero", "click button_done", "pull swipeCustomer",
                "network off", "pull swipeCustomer", "network on", "row drawerRecyclerView 3", "click button_two", "click button_done",
                "row drawerRecyclerView 6", "scan 5690000001802", "row drawerRecyclerView 1", "dialog positive"));

            Assert.Contains("tax [TextView] \"Tax: 3.15 EUR\"", t.After("scan 5690000500103"));
            Assert.Contains("row 0: T-shirt | M | Qty: 1.0 | 15.00 EUR", t.After("pull swipeCustomer"));
            Assert.True(server.BackOffice.Calls.Count(c => c == "TransactionCalculate") > calculations);
            // Bread at 2.50 and a T-shirt at 15.00 make 17.50; the 10 percent total discount takes
            // 1.75, leaving 15.75.
            Assert.Contains("total [TextView] \"15.75 EUR\"", t.After("click button_done"));
            Assert.Contains("discount [TextView] \"Discount: 1.75 EUR\"", t.After("click button_done"));
            Assert.DoesNotContain("total [TextView]", t.After("pull swipeCustomer", 2));
            // 15.50 is 17.50 less 2.00, so the later discount replaces the percent one rather than
            // adding to it.
            Assert.Contains("total [TextView] \"15.50 EUR\"", t.After("click button_done", 1));
            Assert.Contains("returnSaleLayout [TextView] \"Return sale\"", t.After("row drawerRecyclerView 6"));
            // In return mode a scanned item enters with quantity -1 and a negative amount.
            Assert.Contains("row 0: Milk 1 l | Qty: -1 | -1.20 EUR", t.After("scan 5690000001802"));
            Assert.Contains("dialog: Void this transaction?", t.After("row drawerRecyclerView 1"));
            Assert.Contains("== RetailHomeActivity", t.After("dialog positive"));
        }

        [Fact]
        public void Lookup_shows_the_item_its_price_stock_in_each_store_and_cross_sell_and_adds_them_to_the_sale()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // Lookup is opened from home. After the looked-up item is added, the cross-sell list
            // of that line is opened and its second entry added, and drawer row 9 opens the item
            // search to pick a variant.
            Transcript t = phone.Run("type login_username_field 101", "type login_password_field manager1", "click login_button",
                "click retailhome_lookup", "scan 5690000999990", "scan 5690000000201", "click itemStock", "back", "click selectItemButton",
                "row retailPosRecycler 0", "click retailCrossSellButton", "row items 1", "back", "row drawerRecyclerView 9",
                "type searchKey shirt", "ime searchKey", "row items 0", "row selectVariant 1");

            Assert.Contains("toast: No item found for barcode 5690000999990", t.After("scan 5690000999990"));
            // An unknown barcode on the lookup screen ends in a toast, and the crash text must
            // appear nowhere in the run.
            Assert.DoesNotContain("the app crashed", t.Text);
            string detail = t.After("scan 5690000000201");
            Assert.Contains("itemImage [ImageView] picture 2x2", detail);
            Assert.Contains("pricePerUnit [TextView] \"2.50 EUR per Piece\"", detail);
            Assert.Contains("itemStock [TextView] \"In stock: 24\"", detail);
            // Stock is listed per store, and the first row's 24 matches the In stock line on the
            // detail screen.
            Assert.Contains("row 0: Main Street store | Main Street 1, 101, Reykjavik | 24", t.After("click itemStock"));
            Assert.Contains("row 1: Harbour store | Harbour Road 7, 101, Hafnarfjordur | 7", t.After("click itemStock"));
            Assert.Contains("row 0: Sourdough bread | Qty: 1 | 2.50 EUR", t.After("click selectItemButton"));
            Assert.Contains("row 1: Milk 1 l", t.After("click retailCrossSellButton"));
            Assert.Contains("retailItemName [TextView] \"Milk 1 l\"", t.After("row items 1"));
            // The second 'back' returns to the sale, where the cross-sell item is now on top.
            Assert.Contains("row 0: Milk 1 l", t.After("back", 1));
            Assert.Contains("== SelectVariantActivity", t.After("row items 0"));
            string variant = t.After("row selectVariant 1");
            Assert.Contains("itemDescription [TextView] \"T-shirt\"", variant);
            Assert.Contains("itemImage [ImageView] picture 3x3", variant);
            Assert.Contains("itemStock [TextView] \"In stock: 5\"", variant);
            Assert.Contains(new[] { "ImagesGetByItemId", "ItemsInStockGet", "ItemPriceCheck", "CrossSellItemIdsGet" },
                op => server.BackOffice.Calls.Contains(op));
        }

        [Fact]
        public void A_member_card_qr_code_opens_the_member_from_the_sale_scanner_and_the_member_search_camera()
        {
            (DeviceRun phone, _) = server.NewPhone();
            // The card QR text holds a card id in XML; the same text goes to the sale scanner and
            // to the camera opened from the member search.
            const string card = "<QRCodeObject><CardId>10021</CardId></QRCodeObject>";

            Transcript t = phone.Run(Sale("101", "manager1", "scan " + card + " qr", "back", "menu toolbarCustomer", "camera " + card + " qr",
                "menu menu_barcode"));

            Assert.Contains("loyaltyContactDetailName [TextView] \"Sara Jensen\"", t.After("scan " + card + " qr"));
            // Both paths must open the same member's details.
            Assert.Contains("loyaltyContactDetailName [TextView] \"Sara Jensen\"", t.After("menu menu_barcode"));
        }
    }
}
