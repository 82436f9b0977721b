using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The start and landing jobs in real service mode: the app's REST clients against the backend
    /// stand-in (its data: stubs/Backend/backend-data.json), as the app ships.
    /// </summary>
    public sealed class RealModeJobTests : IDisposable
    {
        /// <summary>
        /// Creates the PIN, then chooses member1's Harbour Family Cover plan and Ms Alice Harbour.
        /// </summary>
        private static readonly string[] CreatePinAndChoose = Phone.CreatePin.Concat(new[] { "tap Harbour Family Cover", "tap Ms Alice Harbour" }).ToArray();

        /// <summary>
        /// A new folder for each test; it holds what one app start saves for the next.
        /// </summary>
        private readonly string _data = Phone.NewDataDirectory();
        /// <summary>
        /// The backend process, one for each test instance.
        /// </summary>
        private readonly Process _backend;

        public RealModeJobTests()
        {
            // The backend listens at the port its backend.json names, which the embedded secure settings carry.
            _backend = Process.Start(new ProcessStartInfo("mono", "Backend.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true
            });
            // The event is set by the first output line the backend writes. Wait returns after
            // that line or after 30 seconds, whichever comes first.
            var listening = new ManualResetEventSlim();
            _backend.OutputDataReceived += (sender, e) => listening.Set();
            // OutputDataReceived fires only once BeginOutputReadLine has started the asynchronous
            // reads.
            _backend.BeginOutputReadLine();
            listening.Wait(TimeSpan.FromSeconds(30));
        }

        [Fact]
        public void Log_in_refuses_a_wrong_password_and_lands_on_home_with_the_backends_data()
        {
            // screens[3] follows the Log in with the wrong password. After OK and the right
            // password, Length - 3 is Home once the member is chosen, and My Benefits and Claims
            // then show the backend's figures.
            var screens = Run(new[] { "type Username member1", "type Password wrong", "tap Log in", "answer OK", "type Password secret1", "tap Log in" },
                              CreatePinAndChoose, new[] { "tap My Benefits", "tap Claims" });

            Assert.Contains("alert \"Error\": The username or password you entered is not correct.", screens[3]);
            Assert.Contains("Membership number\n51000011", screens[screens.Length - 3]);
            Assert.Contains("£650 of £1,000 left", screens[screens.Length - 2]);
            Assert.Contains("HRB001\n  Knee pain\n  Authorised", screens.Last());
        }

        [Fact]
        public void A_two_factor_log_in_is_completed_with_the_code_the_backend_sent()
        {
            // tap 3, at screens[4], opens code entry. The code 1111 is refused at screens[6], and
            // 2468 reaches the terms.
            var screens = Run(new[] { "type Username member3", "type Password secret3", "tap Log in", "tap 3", "type Code 1111", "tap Submit", "answer OK",
                                      "type Code 2468", "tap Submit" });

            Assert.Contains("[VerificationCodeEnterPage]", screens[4]);
            Assert.Contains("alert \"Information\": The code you entered is not correct.", screens[6]);
            Assert.Contains("[TermsOfUseDisclaimerPage]", screens.Last());
        }

        [Fact]
        public void A_temporary_password_is_replaced_and_the_new_one_logs_in_next()
        {
            // screens[3] follows the log in with the temporary password, and screens[6] follows
            // the password change. After going back to sign in, the old Temp1234 fails at
            // screens[10] and Fresh123 then logs in.
            var screens = Run(new[] { "type Username member4", "type Password Temp1234", "tap Log in", "type \"New password\" Fresh123",
                                      "type \"Confirm new password\" Fresh123", "tap Change password", "tap Back to sign in",
                                      "type Username member4", "type Password Temp1234", "tap Log in", "answer OK", "type Password Fresh123", "tap Log in" });

            Assert.Contains("[ChangeTemporaryPasswordPage]", screens[3]);
            Assert.Contains("[TermsOfUseDisclaimerPage]", screens[6]);
            Assert.Contains("The username or password you entered is not correct.", screens[10]);
            Assert.Contains("[TermsOfUseDisclaimerPage]", screens.Last());
        }

        [Fact]
        public void A_later_start_unlocks_with_the_pin_against_the_backend()
        {
            // The first start leaves the PIN and the choices in _data. The second start therefore
            // asks for the PIN at screens[0] and, after 1234, shows the plan list including
            // member1's second plan.
            Run(new[] { "type Username member1", "type Password secret1", "tap Log in" }, CreatePinAndChoose);

            var screens = Run(new[] { "tap 1", "tap 2", "tap 3", "tap 4" });

            Assert.Contains("Enter your PIN", screens[0]);
            Assert.Contains("[SelectPlanPage]", screens.Last());
            Assert.Contains("Lighthouse Cash Plan", screens.Last());
        }

        [Fact]
        public void An_accepted_fair_processing_notice_is_not_asked_for_again()
        {
            // member2 goes from the PIN to the notice (first Length - 2) and, once it is accepted,
            // to Home. The second start reaches Home straight after the PIN.
            var first = Run(new[] { "type Username member2", "type Password secret2", "tap Log in" }, Phone.CreatePin, new[] { "tap Accept" });

            var later = Run(new[] { "tap 1", "tap 2", "tap 3", "tap 4" });

            Assert.Contains("[FairProcessingNoticePage]", first[first.Length - 2]);
            Assert.Contains("We use your details to run your scheme and pay your claims.", first[first.Length - 2]);
            Assert.Contains("[HomePage]", first.Last());
            Assert.Contains("[HomePage]", later.Last());
            Assert.Contains("Quayside Corporate Care", later.Last());
        }

        [Fact]
        public void A_customer_signs_up_with_the_code_the_backend_sent_and_the_new_log_in_reaches_home()
        {
            // screens[9] follows Submit on the code page and shows the new username, and
            // screens[12] follows Confirm. Logging in as benharbour then reaches the member whose
            // number was typed at sign-up.
            var screens = Run(new[] { "tap Sign up", "type Customer 51000012", "type \"Date of birth\" 1980-09-30", "type Postcode ZX1 2AB", "tap Next",
                                      "tap By Email", "type Code 1357", "pick Two No", "tap Submit", "type Password Harbour80", "type Repeat Harbour80",
                                      "tap Confirm", "answer OK", "type Username benharbour", "type Password Harbour80", "tap Log in" },
                              Phone.CreatePin, new[] { "tap Mr Ben Harbour" });

            Assert.Contains("Username\nbenharbour", screens[9]);
            Assert.Contains("You are registered.", screens[12]);
            Assert.Contains("Membership number\n51000012", screens.Last());
        }

        [Fact]
        public void Personal_exclusions_show_the_members_exclusion_and_the_general_note()
        {
            var screens = Run(new[] { "type Username member2", "type Password secret2", "tap Log in" }, Phone.CreatePin,
                              new[] { "tap Accept", "tap Personal exclusions" });

            Assert.Contains("[PersonalExclusionsPage]", screens.Last());
            Assert.Contains("Treatment for the left knee injury you had before joining", screens.Last());
            Assert.Contains("Please refer to your Guide for details of any general exclusions", screens.Last());
        }

        [Fact]
        public void A_saved_name_is_what_the_details_load_next()
        {
            var screens = Run(new[] { "type Username member1", "type Password secret1", "tap Log in" }, CreatePinAndChoose,
                              new[] { "tap My details", "tap Edit name", "type \"First name\" Alicia", "tap Save", "back" });

            // Length - 5 follows tap My details and still shows the old first name. After Save and
            // back, the details reload with Alicia.
            Assert.Contains("Ms Alice Harbour", screens[screens.Length - 5]);
            Assert.Contains("[PersonalDetailsPage]", screens.Last());
            Assert.Contains("Ms Alicia Harbour", screens.Last());
        }

        [Fact]
        public void A_member_with_no_email_saves_a_new_mobile_number()
        {
            // member28 has no email. The new mobile shows in the reloaded details after back.
            var screens = Run(new[] { "type Username member28", "type Password secret28", "tap Log in" }, Phone.CreatePin,
                              new[] { "tap My details", "tap Edit contact details", "type Mobile 07700900999", "tap Save", "back" });

            Assert.Contains("Contact details\n07700900999", screens.Last());
        }

        [Fact]
        public void A_medical_claim_answered_to_its_outcome_then_shows_in_the_claims_list()
        {
            var screens = Run(new[] { "type Username member2", "type Password secret2", "tap Log in" }, Phone.CreatePin,
                              new[] { "tap Accept", "tap Claims", "tap Make a new claim", "tap Medical claim", "tap Next", "tap Next", "type Condition knee",
                                      "tap Search", "tap Knee pain", "tap A specialist", "type Name kee", "tap 9", "tap Mr Owen Keel", "tap Finish" });

            // Counting back from Finish, Length - 10 follows the first Next. Length - 2 follows
            // choosing Mr Owen Keel, and Finish then leaves the new claim in the list.
            Assert.Contains("please call us on 0800 111 4000.", screens[screens.Length - 10]);
            Assert.Contains("[MedicalClaimOutcomePage]\nYour Claim reference is: PMI001\nYour claim has been authorised.", screens[screens.Length - 2]);
            Assert.Contains("PMI001\n  Knee pain\n  Authorised", screens.Last());
        }

        [Fact]
        public void A_cash_benefit_claim_with_an_uploaded_receipt_is_confirmed_and_listed()
        {
            // NewDataDirectory only builds a path, so the folder must be created before the
            // receipt file is written into it.
            Directory.CreateDirectory(_data);
            var receipt = Path.Combine(_data, "receipt.png");
            using (var file = File.Create(receipt))
            {
                // Copies the test.png embedded in the Common assembly into receipt.png, which the
                // photo step hands to the app before Take photo.
                typeof(Common.Constants).Assembly.GetManifestResourceStream("Zalnetra.Mobile.Common.test.png").CopyTo(file);
            }

            var screens = Run(new[] { "type Username member1", "type Password secret1", "tap Log in" }, Phone.CreatePin,
                              new[] { "tap Lighthouse Cash Plan", "tap Claims", "tap Make a new claim", "tap Cash benefit claim", "tap Next", "tap Next", "pick 5 Yes",
                                      "tap Next", "tap Dental", "tap NHS", "tap Band 1", "type 3 2024-01-15", "type Amount 12.5", "tap Submit",
                                      $"photo {receipt}", "tap Take photo", "tap Next", "switch 2", "tap Next", "tap Complete" });

            // Length - 5 follows Take photo, Length - 2 the Next after switch 2, and the last
            // screen Complete.
            Assert.Contains("receipt.png", screens[screens.Length - 5]);
            Assert.Contains("[CashBenefitConfirmationPage]", screens[screens.Length - 2]);
            Assert.Contains("Receipts received: receipt.png", screens[screens.Length - 2]);
            Assert.Contains("NHS Dental Treatment\n  Awaiting processing", screens.Last());
        }

        [Fact]
        public void New_bank_details_given_after_answering_No_are_saved_for_the_next_claim()
        {
            // Steps from Home to the bank details step; they run twice in this test.
            var toBankDetails = new[] { "tap Claims", "tap Make a new claim", "tap Cash benefit claim", "tap Next", "tap Next" };
            // The first pass answers No, enters 87654321 and cancels the claim after Next. The
            // second pass should then show the saved account masked to its last four digits, 4321.
            var screens = Run(new[] { "type Username member1", "type Password secret1", "tap Log in" }, Phone.CreatePin, new[] { "tap Lighthouse Cash Plan" }, toBankDetails,
                              new[] { "pick 5 No", "type 2 87654321", "type 3 65-43-21", "type 4 A Harbour", "tap Next", "tap Cancel", "answer Yes" }, toBankDetails);

            Assert.Contains("entry \"Account number\" = \"****4321\" (disabled)", screens.Last());
        }

        [Fact]
        public void A_plan_without_in_app_benefits_offers_its_paper_claim_form()
        {
            var screens = Run(new[] { "type Username member28", "type Password secret28", "tap Log in" }, Phone.CreatePin,
                              new[] { "tap Claims", "tap Make a new claim", "tap Cash benefit claim", "tap Next", "tap Beacon Cash Plan claim form" });

            // With no in-app benefits, Length - 2 (after Next) is the claim form list, and tapping
            // the form opens it as a PDF.
            Assert.Contains("Please choose your claim form below:", screens[screens.Length - 2]);
            Assert.Contains("[PdfViewerPage]", screens.Last());
            Assert.Contains("beacon-claim-form.pdf", screens.Last());
        }

        private string[] Run(params string[][] commands)
        {
            // RunReal passes no assets folder, so the app reads its shipped App.config.
            return Phone.RunReal(_data, commands);
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes sure the backend has ended before the next test starts
            // its own backend on the same configured port.
            _backend.Kill();
            _backend.WaitForExit();
        }
    }
}
