/*
 * Checks first start, settings that survive a restart, database clearing, the settings PIN and the
 * logs screen on new phones that reach no back-office server. MasterRows and AddMasterRow open the
 * phone's local database directly: one counts the replicated master data, and the other puts a row
 * there so a later clear has something to remove. Several tests call Run more than once on the
 * same DeviceRun to start the app again over its stored data.
 */
using System.Linq;
using Xunit;

namespace Tests.App
{
    /// <summary>Start, settings, PIN and logs (jobs A1, A2, A6, A7), through the device host.</summary>
    public class StartAndSettingsTests
    {
        /// <summary>
        /// Leaves the first-start settings screen and confirms, which reaches the login screen.
        /// </summary>
        private static readonly string[] ToLogin = { "back", "dialog positive" };

        private static int MasterRows(DeviceRun phone)
        {
            using var db = phone.Database();
            return db.ExecuteScalar<int>("SELECT COUNT(*) FROM MasterData");
        }

        private static void AddMasterRow(DeviceRun phone)
        {
            using var db = phone.Database();
            // One Store row is enough to make MasterRows non-zero.
            db.Execute("INSERT INTO MasterData (RowKey, Kind, Key, Json) VALUES (?, ?, ?, ?)", "Store|X", "Store", "X", "{}");
        }

        [Fact]
        public void First_start_goes_through_splash_to_settings_then_login_with_the_database_created()
        {
            var phone = new DeviceRun();

            // Only 'back' is sent: at first start the app reaches settings on its own, and leaving
            // settings goes to login.
            Transcript t = phone.Run("back");

            Assert.Contains("== SettingsActivity", t.Start);
            Assert.Contains("storeId [EditText] \"S0001\"", t.Start);
            Assert.Contains("== LoginActivity", t.After("back"));
            Assert.Contains("login_username_field", t.After("back"));
            Assert.Contains("licence_text [TextView] \"Free trial: 30 days left\"", t.After("back"));
            // With no server nothing is replicated, so MasterData exists but is empty.
            Assert.Equal(0, MasterRows(phone));
        }

        [Fact]
        public void General_settings_are_kept_when_the_phone_starts_again()
        {
            var phone = new DeviceRun();
            // The first run saves the general settings and answers the leave dialog with negative;
            // the second run reopens settings from login with PIN 1212 to read them back.
            phone.Run("type storeId S0002", "type terminalId P0099", "type timeout 30", "type updateFrequency 15", "type batchSize 500",
                "select decimalFormat 1", "select logSpinner Error", "back", "dialog negative");

            Transcript t = phone.Run("dialog positive", "menu menu_login_settings", "dialogtype 1212", "dialog positive");

            // Number 1 of 'dialog positive' confirms the PIN, so its section is the reopened
            // settings screen.
            string settings = t.After("dialog positive", 1);
            Assert.Contains("storeId [EditText] \"S0002\"", settings);
            Assert.Contains("terminalId [EditText] \"P0099\"", settings);
            Assert.Contains("timeout [EditText] \"30\"", settings);
            Assert.Contains("updateFrequency [EditText] \"15\"", settings);
            Assert.Contains("batchSize [EditText] \"500\"", settings);
            Assert.Contains("decimalFormat [Spinner] selected \"Decimal point (1,234,567.89)\"", settings);
            Assert.Contains("logSpinner [Spinner] selected \"Error\"", settings);
        }

        [Fact]
        public void Clear_database_empties_it_and_a_changed_url_asks_to_clear_it_on_leaving()
        {
            var phone = new DeviceRun();
            phone.Run("back", "dialog positive");
            AddMasterRow(phone);

            // PIN 1212 opens settings, and deleteDB removes the row planted above.
            Transcript t = phone.Run("dialog positive", "menu menu_login_settings", "dialogtype 1212", "dialog positive", "click deleteDB");
            Assert.Equal(0, MasterRows(phone));

            AddMasterRow(phone);
            // A changed server URL makes leaving settings ask to delete the local database; the
            // positive answer clears it before login.
            t = phone.Run("dialog positive", "menu menu_login_settings", "dialogtype 1212", "dialog positive",
                "type url http://127.0.0.1:9/OmniService/appjson.svc", "back", "dialog positive");
            Assert.Contains("The server URL changed. Delete the local database?", t.After("back"));
            // Number 2 is that answer, since the start and PIN confirmations come before it.
            Assert.Contains("== LoginActivity", t.After("dialog positive", 2));
            Assert.Equal(0, MasterRows(phone));
        }

        [Fact]
        public void Settings_open_from_login_only_with_the_pin()
        {
            var phone = new DeviceRun();

            // PIN 1111 is tried first and must not open settings; 1212 then does.
            Transcript t = phone.Run(ToLogin.Concat(new[] { "menu menu_login_settings", "dialogtype 1111", "dialog positive",
                "menu menu_login_settings", "dialogtype 1212", "dialog positive" }).ToArray());

            Assert.Contains("dialog \"Enter the password\"", t.After("menu menu_login_settings"));
            Assert.DoesNotContain("SettingsActivity", t.After("dialog positive", 1));
            Assert.Contains("== SettingsActivity", t.After("dialog positive", 2));
        }

        [Fact]
        public void Logs_screen_lists_entries_by_tab_and_level_shows_details_and_shares_the_file()
        {
            var phone = new DeviceRun();

            // The Client tab lists the entries, row 0 opens a detail dialog, the display menu
            // switches to errors, and the two send actions hand files to the mail app.
            Transcript t = phone.Run(ToLogin.Concat(new[] { "menu menu_login_logs", "select tabLayout Client", "row rvLog 0", "dialog positive",
                "menu menu_log_display", "menu Show errors", "menu action_send_file", "menu action_send_db" }).ToArray());

            string all = t.After("select tabLayout Client");
            Assert.Contains("LoginActivity:OnResume", all);
            Assert.Contains("dialog \"", t.After("row rvLog 0"));
            string errors = t.After("menu Show errors");
            Assert.Contains("- row", errors);
            // Lines starting with '- ' are dropped and the rest are joined, so once errors are
            // shown OnResume may appear only in the dropped lines.
            Assert.DoesNotContain("OnResume", errors.Split('\n').Where(l => !l.StartsWith("- ")).Aggregate("", (a, b) => a + b));
            Assert.Contains("device: mail app: \"Logger\" with android_logs.txt", t.After("menu action_send_file"));
            // Sending writes the log file where the phone shares it, so the file must exist on
            // disk.
            Assert.True(System.IO.File.Exists(phone.SharedFile("android_logs.txt")));
            Assert.Contains("device: mail app: \"Logger\" with android_logs.txt", t.After("menu action_send_db"));
            // Sending the database attaches the database file as well as the log file.
            Assert.Contains("device: mail app: \"Logger\" with MelriVikMobilePos.db3", t.After("menu action_send_db"));
        }
    }
}
