/*
 * Checks the start-up path on the mock services: login, terms, PIN creation and unlock, plan and
 * member choice, the offline screen and About. A test's commands run in one Phone.Run, where
 * screens[0] is the opening screen and screens[i] the screen after command i, so indexes can name
 * steps directly. A second Run on the same data folder starts the app again with whatever state
 * the first run left.
 */
using System.Linq;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The jobs of the start and landing path, on the mock services, through the app as Setup starts it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A new folder for each test, since xUnit builds a fresh instance for every test.
        /// </summary>
        private readonly string _data = Phone.NewDataDirectory();

        [Fact]
        public void Log_in_is_enabled_only_with_both_fields_and_leads_to_the_terms()
        {
            var screens = Phone.Run(_data, Phone.LogIn);

            // Index 0 is the opening login screen and index 2 follows the username alone. Index 3
            // follows the password, with nothing disabled, and index 4 follows Log in.
            Assert.Contains("button \"Log in\" (disabled)", screens[0]);
            Assert.Contains("button \"Log in\" (disabled)", screens[2]);
            Assert.DoesNotContain("(disabled)", screens[3]);
            Assert.Contains("[TermsOfUseDisclaimerPage]", screens[4]);
        }

        [Fact]
        public void Accepting_the_terms_leads_to_pin_creation()
        {
            var screens = Phone.Run(_data, Phone.LogIn, new[] { "tap Agree" });

            Assert.Contains("[PinPage]", screens.Last());
            Assert.Contains("create a PIN", screens.Last());
        }

        [Fact]
        public void A_pin_is_created_after_a_mismatched_second_entry_is_refused()
        {
            var screens = Phone.Run(_data, Phone.LogIn, new[] { "tap Agree", "tap 1", "tap 2", "tap 3", "tap 4", "tap 1", "tap 2", "tap 3", "tap 5" },
                                    new[] { "tap 1", "tap 2", "tap 3", "tap 4" });

            // Length - 5 follows the mismatched final digit 5. The next four digits, 1234, then
            // complete the PIN and reach the plan choice.
            Assert.Contains("Incorrect PIN. 2 attempts remaining.", screens[screens.Length - 5]);
            Assert.Contains("[SelectPlanPage]", screens.Last());
        }

        [Fact]
        public void A_later_start_asks_for_the_pin_and_the_right_pin_unlocks()
        {
            Phone.Run(_data, Phone.LogIn, Phone.CreatePin);

            // 4321 is the wrong PIN, so screens[4], after its fourth digit, shows the error. The
            // invokes then leave one product and one customer, so the right PIN goes straight to
            // Home.
            var screens = Phone.Run(_data, new[] { "tap 4", "tap 3", "tap 2", "tap 1" },
                                    new[] { "invoke HasTwoOrMoreProducts false", "invoke HasTwoOrMoreCustomers false", "tap 1", "tap 2", "tap 3", "tap 4" });

            Assert.Contains("Enter your PIN", screens[0]);
            Assert.Contains("Invalid PIN. 2 attempts remaining.", screens[4]);
            Assert.Contains("[HomePage]", screens.Last());
        }

        [Fact]
        public void Choosing_plan_and_member_opens_home_with_the_card()
        {
            var screens = Phone.Run(_data, Phone.LogIn, Phone.CreatePin, new[] { "tap Test Corporation Product", "tap Mrs Testing Montgomery" });

            Assert.Contains("[SelectMemberPage]", screens[screens.Length - 2]);
            Assert.Contains("[HomePage]", screens.Last());
            Assert.Contains("Membership number\n920839057", screens.Last());
        }

        [Fact]
        public void The_offline_screen_retries_until_back_online()
        {
            // screens[1] follows going offline, screens[2] a retry while still offline, and
            // screens[4] the retry after going back online.
            var screens = Phone.Run(_data, new[] { "offline", "tap Try again", "online", "tap Try again" });

            Assert.Contains("[ErrorPage]", screens[1]);
            Assert.Contains("[ErrorPage]", screens[2]);
            Assert.Contains("[LoginPage]", screens[4]);
        }

        [Fact]
        public void My_benefits_lists_the_plan_benefits()
        {
            var screens = Phone.Run(_data, Phone.LogIn, Phone.CreatePin, new[] { "tap 1", "tap 1", "tap My Benefits" });

            Assert.Contains("[MyBenefitsPage]", screens.Last());
            Assert.Contains("Annual Limit\n  You have an annual limit of £30,000.00 per scheme year\n  £30,000.00", screens.Last());
        }

        [Fact]
        public void About_shows_the_app_version()
        {
            // About is reached from the opening screen, without logging in.
            var screens = Phone.Run(_data, new[] { "tap About" });

            Assert.Contains("[AboutPage]", screens.Last());
            Assert.Contains("Version: 1.0 (1)", screens.Last());
        }
    }
}
