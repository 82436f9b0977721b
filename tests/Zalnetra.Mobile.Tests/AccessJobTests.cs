/*
 * Drives the app's sign-in and sign-up journeys through Phone.Run and checks the screens it gives
 * back against expected page names, messages and device reports. Each test gets a fresh data
 * directory from Phone.NewDataDirectory. A test that calls Phone.Run twice with the same directory
 * checks what one app start leaves behind for the next. Lines starting "[device]" come from
 * DeviceHost.Report, which writes to Console.Out when nothing subscribes to Reported.
 */
using System.Linq;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The access jobs (two-factor log-in, biometrics, sign-up, forgotten details) on the mock
    /// services, through the app as Setup starts it.
    /// </summary>
    public class AccessJobTests
    {
        /// <summary>
        /// The user switch is invoked before typing credentials, so these log-in steps take the
        /// two-factor path rather than the plain one in Phone.LogIn.
        /// </summary>
        private static readonly string[] LogInTwoFactor = { "invoke ChangeFakeUserID 1", "type Username member1", "type Password secret1", "tap Log in" };

        /// <summary>
        /// Valid customer number and postcode that the sign-up and forgotten-details journeys
        /// share; the space in the postcode is required, as the sign-up check test shows.
        /// </summary>
        private static readonly string[] Identity = { "type Customer 920839057", "type Postcode SW1A 1AA", "tap Next" };

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own empty data
        /// folder.
        /// </summary>
        private readonly string _data = Phone.NewDataDirectory();

        [Fact]
        public void Two_factor_log_in_sends_a_code_and_the_code_signs_in()
        {
            // The three-digit code is typed before the four-digit one, so the Submit button is
            // seen both disabled and enabled.
            var screens = Phone.Run(_data, LogInTwoFactor, new[] { "tap By SMS", "tap Generate new code", "tap By Email", "type Code 123", "type Code 1234", "tap Submit" });

            Assert.Contains("[SendByMethodPage]", screens[4]);
            Assert.Contains("To complete your sign in we will send you a verification code.", screens[4]);
            Assert.Contains("[VerificationCodeEnterPage]", screens[5]);
            Assert.Contains("[SendByMethodPage]", screens[6]);
            Assert.Contains("button \"Submit\" (disabled)", screens[8]);
            Assert.DoesNotContain("(disabled)", screens[9]);
            Assert.Contains("[TermsOfUseDisclaimerPage]", screens.Last());
        }

        [Fact]
        public void Biometrics_opted_into_once_unlock_the_next_start()
        {
            // The first run turns fingerprint on, logs in, sets a PIN and opts in; the second run
            // uses the same folder, so both the fingerprint setting and the opt-in carry over.
            var first = Phone.Run(_data, new[] { "fingerprint on" }, Phone.LogIn, Phone.CreatePin, new[] { "tap Use biometrics" });
            // A failed finger falls back to the PIN page; sleep then resume raises the prompt
            // again, and the recognised finger gets through.
            var screens = Phone.Run(_data, new[] { "fingerprint fail", "sleep", "resume", "fingerprint ok" });

            Assert.Contains("[AccessBiometricsPage]", first[first.Length - 2]);
            Assert.Contains("[SelectPlanPage]", first.Last());
            // PromptFingerprint reports the prompt as "fingerprint title: reason", so any prompt
            // shows this prefix.
            Assert.Contains("[device] fingerprint", screens[0]);
            Assert.Contains("[PinPage]", screens[1]);
            Assert.Contains("[device] fingerprint", screens[3]);
            Assert.Contains("[SelectPlanPage]", screens.Last());
        }

        [Fact]
        public void Declining_biometrics_leaves_the_pin_alone_at_the_next_start()
        {
            var first = Phone.Run(_data, new[] { "fingerprint on" }, Phone.LogIn, Phone.CreatePin, new[] { "tap Don't use biometrics" });
            // With biometrics declined, the second start must ask for the PIN straight away and
            // show no fingerprint prompt.
            var screens = Phone.Run(_data, new[] { "tap 1", "tap 2", "tap 3", "tap 4" });

            Assert.Contains("[SelectPlanPage]", first.Last());
            Assert.DoesNotContain("[device] fingerprint", screens[0]);
            Assert.Contains("[SelectPlanPage]", screens.Last());
        }

        [Fact]
        public void Sign_up_registers_the_member_with_a_chosen_username()
        {
            // After the code step the default username is changed to newmember1 before the
            // password is set; the final alert is dismissed with OK.
            var screens = Phone.Run(_data, new[] { "tap Sign up" }, Identity,
                                    new[] { "tap By SMS", "type Code 1234", "pick Two Yes", "tap Submit", "tap Change username", "type Username newmember1", "tap Save" },
                                    new[] { "type Password Secret123", "type Repeat Secret123", "tap Confirm", "answer OK" });

            Assert.Contains("== Register [SendByMethodPage]", screens[4]);
            Assert.Contains("[RegisterAndSetCredentialsPage]", screens[8]);
            Assert.Contains("Username\nnewmember1", screens[11]);
            Assert.Contains("! alert \"Information\": Successfully saved", screens[14]);
            Assert.Contains("[LoginPage]", screens.Last());
        }

        [Fact]
        public void Sign_up_checks_the_customer_number_and_postcode()
        {
            // "12x" fails the customer number check and "SW1A1AA" lacks the space; "SW1A 1CC" has
            // the right shape but is not accepted, so the user stays on the sign-up page.
            var screens = Phone.Run(_data, new[] { "tap Sign up", "type Customer 12x", "type Postcode SW1A1AA", "tap Next", "type Postcode SW1A 1CC", "tap Next" });

            Assert.Contains("Invalid customer number", screens[4]);
            Assert.Contains("Please enter a space between the first and second parts of the postcode.", screens[4]);
            Assert.Contains("Invalid postcode", screens.Last());
            Assert.Contains("[SignUpPage]", screens.Last());
        }

        [Fact]
        public void Registration_wants_a_two_factor_answer_and_a_strong_matching_password()
        {
            // Going back once and re-entering the details, submitting with no two-factor answer,
            // and trying a short password and then mismatched ones each produce their own message.
            var screens = Phone.Run(_data, new[] { "tap Sign up" }, Identity,
                                    new[] { "tap Back", "type Customer 920839057", "type Postcode SW1A 1AA", "tap Next", "tap By SMS", "type Code 1234", "tap Submit", "answer OK", "pick Two No", "tap Submit" },
                                    new[] { "type Password secret", "type Repeat secret", "tap Confirm", "answer OK", "type Password Secret123", "type Repeat Secret124", "tap Confirm" });

            Assert.Contains("== Register [SignUpPage]", screens[5]);
            Assert.Contains("Please select whether you wish to enable Two-Factor Authentication", screens[11]);
            Assert.Contains("[RegisterAndSetCredentialsPage]", screens[14]);
            Assert.Contains("Your password must be a minimum of 8 characters long", screens[17]);
            Assert.Contains("New password fields do not match.", screens.Last());
        }

        [Fact]
        public void A_forgotten_username_is_sent_and_the_user_is_back_at_log_in()
        {
            var screens = Phone.Run(_data, new[] { "tap Forgotten", "tap Forgotten username" }, Identity, new[] { "tap By Email" });

            Assert.Contains("Please select how you would like to receive your username:", screens[5]);
            Assert.Contains("[LoginPage]", screens.Last());
            Assert.Contains("Your username has been sent successfully", screens.Last());
        }

        [Fact]
        public void A_forgotten_password_gets_the_advice_to_contact_us()
        {
            // The password journey ends after identity, with no way of sending the details
            // offered.
            var screens = Phone.Run(_data, new[] { "tap Forgotten", "tap Forgotten password" }, Identity);

            Assert.Contains("== Forgotten Password [SendByMethodPage]", screens.Last());
            Assert.Contains("Please contact us to update your details.", screens.Last());
            Assert.DoesNotContain("button \"By", screens.Last());
        }
    }
}
