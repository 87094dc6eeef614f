/*
 * Runs a simulated phone against the shared back-office server to check receipt printing on a
 * Zebra LinkOS printer and on the payment device, and the hand-over of the logged-in user to the
 * Inventory app. Setup builds the common command prefix; each test appends its own steps and
 * asserts on the part of the transcript after a chosen command. After(command, n) counts that
 * command's occurrences from zero over the whole run, Setup included, so the indexes below are one
 * higher than the test's own steps suggest.
 */
using System.Linq;
using Xunit;

namespace Tests.App
{
    /// <summary>Receipt printers on the device (job G1) and the Inventory app with the hints (A8, B1).</summary>
    public class PrinterTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public PrinterTests(ServerFixture server)
        {
            this.server = server;
        }

        private static readonly string[] Login = { "type login_username_field 101", "type login_password_field manager1", "click login_button" };

        /// <summary>
        /// The accessory choices go between opening the Accessories tab and 'back', so they are set
        /// before the 'dialog positive' that leaves settings; that answer is number 0 among the
        /// run's 'dialog positive' commands.
        /// </summary>
        private string[] Setup(params string[] accessories) =>
            new[] { "type url " + server.Url, "select tabs Accessories" }.Concat(accessories).Concat(new[] { "back", "dialog positive" }).Concat(Login).ToArray();

        [Fact]
        public void LinkOS_prints_card_and_sale_receipts_at_the_print_width_and_an_X_report_after_a_retry()
        {
            // Two sales are made: a card sale with the printer on, then a cash sale with both the
            // network and the printer off. Between them an X report is asked for while the printer
            // is off, which fails, and is retried after the printer is switched back on.
            Transcript t = new DeviceRun().Run(Setup("select printerSpinner Zebra LinkOS printer (Bluetooth)", "select printerBluetoothSpinner Zebra ZQ520",
                    "type printWidthVal 80")
                .Concat(new[] { "click retailhome_sales", "menu toolbarItemSearch", "row items 0", "click payButton", "click payCardButton", "click button_done",
                    "dialog positive", "dialog negative", "click retailhome_functions", "device ZQ520 off", "click home_function_x_report_button", "dialog positive",
                    "device ZQ520 on", "dialog positive", "back", "click retailhome_sales", "menu toolbarItemSearch", "row items 0", "network off", "device ZQ520 off",
                    "click payButton", "click payCashButton", "click button_done", "device ZQ520 on", "dialog positive", "dialog negative" }).ToArray());

            Assert.Contains("device: Zebra ZQ520: [^AAN,15,12] MERCHANT COPY", t.After("click button_done"));
            string receipt = server.BackOffice.Sales.Posted.Last().ReceiptNumber;
            // Number 1 is the answer given right after the card sale is finished, where the
            // customer copy and the receipt must print.
            Assert.Contains("device: Zebra ZQ520: [^AAN,15,12] CUSTOMER COPY", t.After("dialog positive", 1));
            Assert.Contains("device: Zebra ZQ520: [^AAN,15,12] Receipt " + receipt, t.After("dialog positive", 1));
            // Number 2 answers the X report request made with the printer off and must lead to the
            // retry prompt; number 3, sent after switching the printer on, is the retry that
            // prints.
            Assert.Contains("dialog: The report could not be printed. Try again?", t.After("dialog positive", 2));
            Assert.Contains("device: Zebra ZQ520: [^AAN,15,12] X report P0032  staff 101", t.After("dialog positive", 3));
            // The second 'click button_done' ends the cash sale made with the network and the
            // printer off.
            Assert.Contains("dialog: The transaction receipt could not be printed.", t.After("click button_done", 1));
            Assert.Contains("Offline receipt P0032", t.After("dialog positive", 4));
        }

        [Fact]
        public void The_payment_device_printer_prints_through_the_SytaRen_plugin_on_the_PAX_printer()
        {
            // With the SytaRen payment plugin and the payment device printer chosen, the cash
            // sale's receipt must go to the PAX device.
            Transcript t = new DeviceRun().Run(Setup("select paySpinner SytaRen", "select printerSpinner Payment device printer")
                .Concat(new[] { "click retailhome_sales", "menu toolbarItemSearch", "row items 0", "click payButton", "click payCashButton", "click button_done" }).ToArray());

            Assert.Contains("device: PAX: [15] Receipt " + server.BackOffice.Sales.Posted.Last().ReceiptNumber, t.After("click button_done"));
        }

        [Fact]
        public void The_Inventory_app_hands_a_user_over_and_gets_it_back_and_home_clears_and_resets_hints()
        {
            (DeviceRun phone, Transcript first) = server.NewPhone();
            Transcript t = phone.Run("device inventory on", "menu menu_login_logs", "back", "menu menu_login_open_inventory", "inventory 101 manager1",
                "menu clear_hint", "click retailhome_sales", "back", "dialog positive", "menu hint", "click retailhome_sales", "back", "dialog positive", "menu logoff");

            // The first-start transcript is taken before the Inventory app is switched on, so it
            // must not offer the menu entry.
            Assert.DoesNotContain("menu_login_open_inventory", first.Text);
            Assert.Contains("menu_login_open_inventory (Open inventory)", t.After("back"));
            Assert.Contains("== InventoryApp \"Inventory\"", t.After("menu menu_login_open_inventory"));
            Assert.Contains("menu: hint (Show hints), clear_hint (Clear hints), logoff (Log off)", t.After("inventory 101 manager1"));
            // The first visit to the sale screen comes after 'clear_hint' and must show no hint;
            // the second comes after 'menu hint' and must show it again.
            Assert.DoesNotContain("hint: No items yet", t.After("click retailhome_sales"));
            Assert.Contains("hint: No items yet", t.After("click retailhome_sales", 1));
            Assert.Contains("== InventoryApp \"Inventory, user 101\"", t.After("menu logoff"));
        }
    }
}
