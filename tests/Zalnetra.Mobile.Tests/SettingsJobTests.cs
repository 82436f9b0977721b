/*
 * Drives the app through Phone.Run as command scripts and checks the text of the screens it
 * returns. Each Run on the same data directory starts the app again on the state earlier runs
 * left, so a later run must enter the PIN an earlier one created. Index 1 is the screen after the
 * first command, so most asserts count back from the end to reach the screen after a given step.
 */
using System.Linq;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// A message notification and the Settings tab's jobs, on the mock services, through the app as Setup starts it.
    /// </summary>
    public class SettingsJobTests
    {
        /// <summary>
        /// Steps from where Phone.CreatePin leaves the app to the Settings tab, placed before each
        /// test's own commands.
        /// </summary>
        private static readonly string[] ToSettings = { "tap 1", "tap 1", "tap Settings" };

        private const string Push = "push \"title=New message\" \"body=You have a new secure message\" policy=920136873 contract=15218460 customer=920695789";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts on its own directory with
        /// no saved login or PIN.
        /// </summary>
        private readonly string _data = Phone.NewDataDirectory();

        private string[] RunInSettings(params string[] commands)
        {
            // Login, PIN creation and the way to Settings run in the same start as the commands,
            // so the returned screens end with theirs.
            return Phone.Run(_data, Phone.LogIn, Phone.CreatePin, ToSettings, commands);
        }

        [Fact]
        public void A_tapped_message_notification_opens_the_messages_of_its_plan_after_the_pin()
        {
            Phone.Run(_data, Phone.LogIn, Phone.CreatePin);

            // On this second start the four taps after opening the notification enter the PIN.
            // With seven commands, the last screen follows "back" and the one before it follows
            // the fourth digit.
            var screens = Phone.Run(_data, new[] { Push + " type=2", "notification 1", "tap 1", "tap 2", "tap 3", "tap 4", "back" });

            Assert.Contains("notification 1: \"New message\" You have a new secure message", screens[1]);
            Assert.DoesNotContain("notification 1:", screens[2]);
            Assert.Contains("[MessagesPage]", screens[screens.Length - 2]);
            Assert.Contains("[HomePage]", screens.Last());
            Assert.Contains("Flexible Health Premier", screens.Last());
        }

        [Fact]
        public void A_notification_of_another_type_leaves_the_landing_as_it_is()
        {
            Phone.Run(_data, Phone.LogIn, Phone.CreatePin);

            // With type=1, the start after the PIN lands on plan selection as usual.
            var screens = Phone.Run(_data, new[] { Push + " type=1", "notification 1", "tap 1", "tap 2", "tap 3", "tap 4" });

            Assert.Contains("[SelectPlanPage]", screens.Last());
        }

        [Fact]
        public void A_new_username_is_saved_and_the_button_then_closes_the_page()
        {
            var screens = RunInSettings("tap Change username", "type 1 newmember1", "type 2 newmember1", "tap Save", "tap Close");

            Assert.Contains("button \"Close\"", screens[screens.Length - 2]);
            Assert.Contains("[SettingsPage]", screens.Last());
        }

        [Fact]
        public void Save_needs_both_usernames_of_seven_characters_that_match()
        {
            // Five back follows typing only the first field, so Save stays disabled; three back is
            // the Save with two six-character names; the last is the Save after member12 no longer
            // matches.
            var screens = RunInSettings("tap Change username", "type 1 member", "type 2 member", "tap Save", "type 1 member12", "tap Save");

            Assert.Contains("button \"Save\" (disabled)", screens[screens.Length - 5]);
            Assert.Contains("Username strength too weak, must be a minimum 7 characters.", screens[screens.Length - 3]);
            Assert.Contains("Please confirm your new username.", screens.Last());
        }

        [Fact]
        public void A_new_password_is_saved_after_the_rules_are_met()
        {
            // The first tap opens the page with the two-factor switch and the second opens the
            // password form, which Close leaves for that page. Seven back is the Save of the short
            // lowercase pair, four back Secret456 against Secret457.
            var screens = RunInSettings("tap Change password", "tap Change password", "type 1 Secret123", "type 2 secret", "type 3 secret", "tap Save",
                                        "type 2 Secret456", "type 3 Secret457", "tap Save", "type 3 Secret456", "tap Save", "tap Close");

            Assert.Contains("must be a minimum of 8 characters long", screens[screens.Length - 7]);
            Assert.Contains("New password fields do not match.", screens[screens.Length - 4]);
            Assert.Contains("button \"Close\"", screens[screens.Length - 2]);
            Assert.Contains("[ChangePasswordTwoFactorPage]", screens.Last());
        }

        [Fact]
        public void Two_factor_authentication_is_loaded_off_and_switched_on()
        {
            var screens = RunInSettings("tap Change password", "switch Two-factor authentication");

            Assert.Contains("Two-factor authentication\n[2] switch off", screens[screens.Length - 2]);
            Assert.Contains("Two-factor authentication\n[2] switch on", screens.Last());
        }

        [Fact]
        public void Biometric_login_is_offered_only_with_a_reader_and_stays_on_once_switched()
        {
            // Seven back is the visit before the reader is on, so the option is absent; the last
            // visit, after leaving, shows the switch kept on.
            var screens = RunInSettings("tap Change access settings", "back", "fingerprint on", "tap Change access settings",
                                        "switch Biometric login", "back", "tap Change access settings");

            Assert.DoesNotContain("Biometric login", screens[screens.Length - 7]);
            Assert.Contains("Biometric login\n[2] switch on", screens.Last());
        }

        [Fact]
        public void The_pin_is_changed_once_both_entries_match_and_unlocks_the_next_start()
        {
            // Five back follows a three-digit confirmation, which keeps Save disabled; three back
            // is the Save of 5678 against 5679.
            var screens = RunInSettings("tap Change access settings", "tap Change PIN", "type 1 5678", "type 2 567", "type 2 5679", "tap Save",
                                        "type 2 5678", "tap Save");
            // A new start unlocked with 5678 shows the changed PIN was stored.
            var restart = Phone.Run(_data, new[] { "tap 5", "tap 6", "tap 7", "tap 8" });

            Assert.Contains("button \"Save\" (disabled)", screens[screens.Length - 5]);
            Assert.Contains("The PINs you have provided do not match", screens[screens.Length - 3]);
            Assert.Contains("PIN successfully changed.", screens.Last());
            Assert.DoesNotContain("do not match", screens.Last());
            Assert.Contains("[SelectPlanPage]", restart.Last());
        }

        [Fact]
        public void Log_out_asks_first_and_leads_to_the_login_page()
        {
            // No returns to Settings; only Yes logs out, and the command-less run checks that this
            // holds on the next start.
            var screens = RunInSettings("tap Log out", "answer No", "tap Log out", "answer Yes");
            var restart = Phone.Run(_data);

            Assert.Contains("! alert \"Log Out\"", screens[screens.Length - 4]);
            Assert.Contains("[SettingsPage]", screens[screens.Length - 3]);
            Assert.Contains("[LoginPage]", screens.Last());
            Assert.Contains("[LoginPage]", restart[0]);
        }

        [Fact]
        public void The_log_viewer_from_about_sets_the_level_and_exports_the_log()
        {
            // No login here; index 2 follows opening the log viewer and index 3 the picker choice.
            var screens = Phone.Run(_data, new[] { "tap About", "tap Log viewer", "pick \"Logging level\" Debug", "tap Export" });

            Assert.Contains("[LogViewerPage]", screens[2]);
            Assert.Contains("picker \"Logging level\" = \"Debug\"", screens[3]);
            Assert.Contains("[device] share", screens.Last());
        }
    }
}
