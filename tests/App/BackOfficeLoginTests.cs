using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.App
{
    /// <summary>Replication, licence, login, home and log off against the server stand-in (jobs A4, A5, B1, B2).</summary>
    public class BackOfficeLoginTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public BackOfficeLoginTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Staff 101 with password manager1 is the login that succeeds in these tests; the array
        /// also opens longer command lists.
        /// </summary>
        private static readonly string[] LogIn = { "type login_username_field 101", "type login_password_field manager1", "click login_button" };

        /// <summary>
        /// Counts the MasterData rows of one Kind in the phone's database; the connection is
        /// disposed on return, so each call opens its own.
        /// </summary>
        private static int Rows(DeviceRun phone, string kind)
        {
            using var db = phone.Database();
            return db.ExecuteScalar<int>("SELECT COUNT(*) FROM MasterData WHERE Kind = ?", kind);
        }

        [Fact]
        public void Replication_fills_the_database_the_trial_allows_login_and_the_server_answers_ping()
        {
            (DeviceRun phone, Transcript t) = server.NewPhone();

            Assert.Contains("licence_text [TextView] \"Free trial: 30 days left\"", t.After("dialog positive"));
            Assert.Contains("login_button [ColoredButton] \"Log in\"", t.After("dialog positive"));
            Assert.Equal(3, Rows(phone, "Terminal"));
            Assert.Equal(2, Rows(phone, "Staff"));
            Assert.Equal(7, Rows(phone, "Item"));
            Assert.Equal(4, Rows(phone, "TenderType"));
            Assert.Equal(8, Rows(phone, "Price"));
            Assert.Contains("LicenceStatus", server.BackOffice.Calls);

            // Other tests in the class also trigger ReplItems, so only an increase over this
            // baseline shows that the resync below replicated.
            int calls = server.BackOffice.Calls.Count(c => c == "ReplItems");
            t = phone.Run("menu menu_login_resync", "menu menu_login_settings", "dialogtype 1212", "dialog positive", "click connectToServer");
            Assert.True(server.BackOffice.Calls.Count(c => c == "ReplItems") > calls);
            Assert.Contains("dialog: Back-office server stand-in is up", t.After("click connectToServer"));
        }

        [Fact]
        public void An_expired_trial_blocks_login()
        {
            (DeviceRun phone, _) = server.NewPhone();
            // The trial start is stored in the phone's licence.json as DateTime ticks. Moving it
            // 31 days back passes the 30 days seen in the first test, so the login screen shows
            // the expired text and a disabled button.
            string prefs = Path.Combine(phone.DataDir, "shared_prefs", "licence.json");
            JObject licence = JObject.Parse(File.ReadAllText(prefs));
            licence["TrialFirstUse"] = DateTime.Today.AddDays(-31).Ticks;
            File.WriteAllText(prefs, licence.ToString());

            Transcript t = phone.Run(LogIn);

            // t.Start is the screen before the first command, so the disabled button is checked
            // before any typing.
            Assert.Contains("licence_text [TextView] \"The free trial has expired.\"", t.Start);
            Assert.Contains("login_button [ColoredButton] \"Log in\" disabled", t.Start);
            Assert.DoesNotContain("RetailHomeActivity", t.Text);
        }

        [Fact]
        public void Login_refuses_a_wrong_password_an_unknown_staff_and_an_unknown_terminal()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // Each failed attempt raises a dialog that "dialog positive" closes before the next
            // attempt; only the third attempt, staff 102 with cashier1, reaches the home screen.
            Transcript t = phone.Run("type login_username_field 101", "type login_password_field nope", "click login_button", "dialog positive",
                "type login_username_field 555", "type login_password_field manager1", "click login_button", "dialog positive",
                "type login_username_field 102", "type login_password_field cashier1", "click login_button");

            Assert.Contains("dialog: Wrong staff id or password", t.After("click login_button"));
            Assert.Contains("dialog: Wrong staff id or password", t.After("click login_button", 1));
            Assert.Contains("== RetailHomeActivity", t.After("click login_button", 2));

            (DeviceRun stranger, _) = server.NewPhone("P9999");
            t = stranger.Run(LogIn);
            Assert.Contains("dialog: There is no terminal data. Check the settings and replicate.", t.After("click login_button"));
        }

        [Fact]
        public void Home_reaches_sale_lookup_functions_and_journal_and_resumes_an_unfinished_sale()
        {
            (DeviceRun phone, _) = server.NewPhone();

            // The run ends with Sourdough bread in a sale that is never finished; the second run
            // below relies on that sale still being on the phone.
            Transcript t = phone.Run(LogIn.Concat(new[] { "click retailhome_lookup", "back", "click retailhome_functions", "back",
                "click retailhome_journal", "back", "click retailhome_sales", "menu toolbarItemSearch", "row items 0" }).ToArray());
            Assert.Contains("== RetailScanLookupActivity", t.After("click retailhome_lookup"));
            Assert.Contains("home_function_x_report_button", t.After("click retailhome_functions"));
            Assert.Contains("== JournalActivity", t.After("click retailhome_journal"));
            Assert.Contains("== RetailPosActivity", t.After("click retailhome_sales"));
            Assert.Contains("Sourdough bread", t.After("row items 0"));

            t = phone.Run(LogIn);
            string resumed = t.After("click login_button");
            Assert.Contains("== RetailPosActivity", resumed);
            Assert.Contains("row 0: Sourdough bread", resumed);
            Assert.Contains("TransactionCalculate", server.BackOffice.Calls);
        }

        [Fact]
        public void Log_off_asks_first_and_the_terminal_logs_off_by_itself_after_its_idle_minutes()
        {
            (DeviceRun phone, _) = server.NewPhone("P0033");
            // Baseline for ReplTerminals, for the same reason as the ReplItems count in the first
            // test.
            int replications = server.BackOffice.Calls.Count(c => c == "ReplTerminals");

            // Order of steps: back asks to log off and "dialog negative" stays; back with "dialog
            // positive" logs off; log in, log off again, log in, then wait 65 seconds, which must
            // outlast the idle time of terminal P0033. The login screen comes back three times
            // (two log offs and the idle one), hence the check for at least three more
            // ReplTerminals calls.
            Transcript t = phone.Run(LogIn.Concat(new[] { "back", "dialog negative", "back", "dialog positive" }).Concat(LogIn)
                .Concat(new[] { "back", "dialog positive" }).Concat(LogIn).Concat(new[] { "wait 65000" }).ToArray());

            Assert.Contains("dialog: Do you want to log off?", t.After("back"));
            Assert.DoesNotContain("LoginActivity", t.After("dialog negative"));
            Assert.Contains("== LoginActivity", t.After("dialog positive"));
            Assert.Contains("== RetailHomeActivity", t.After("click login_button", 1));
            Assert.Contains("== LoginActivity", t.After("wait 65000"));
            // The login screen replicates each time it comes back, and never fails for it.
            Assert.True(server.BackOffice.Calls.Count(c => c == "ReplTerminals") >= replications + 3);
            Assert.DoesNotContain("Replication failed.", t.Text);
        }
    }
}
