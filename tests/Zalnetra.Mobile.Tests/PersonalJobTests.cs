/*
 * Checks the Home card and the personal details, edit and claims bank details screens on the mock
 * services. Every test goes through the local Run, which puts login, PIN creation and the first
 * plan and member ahead of the test's own steps in one Phone.Run call. Run hands back only the
 * screens after those steps, so s[i] is the screen after step i. On edit pages the tests treat a
 * Close button appearing after Save as the sign of a saved edit.
 */
using System;
using System.Linq;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The Home tab's personal jobs (card, personal details and their edits, claims bank
    /// details), on the mock services, from Home with one plan and one member.
    /// </summary>
    public class PersonalJobTests
    {
        /// <summary>
        /// Entry 1 on the plan screen, then entry 1 on the member screen.
        /// </summary>
        private static readonly string[] Home = { "tap 1", "tap 1" };

        /// <summary>
        /// A new folder for each test, since xUnit builds a fresh instance for every test.
        /// </summary>
        private readonly string _data = Phone.NewDataDirectory();

        /// <summary>
        /// Runs the steps from Home and returns the screen after each step.
        /// </summary>
        private string[] Run(params string[] steps)
        {
            var screens = Phone.Run(_data, Phone.LogIn, Phone.CreatePin, Home, steps);
            // Phone.Run returns the opening screen plus one screen per command, so skipping Length
            // - steps.Length screens drops everything up to Home. With five steps, for example,
            // the last five screens come back.
            return screens.Skip(screens.Length - steps.Length).ToArray();
        }

        [Fact]
        public void Home_shows_the_card_and_its_links_open_my_details_and_a_message()
        {
            // show gives the current Home screen. After back, the Contact us link is tagged [11],
            // and tap 11 opens it.
            var s = Run("show", "tap My contact details", "back", "tap 11");

            Assert.Contains("Duke Benjamin Washington\nMembership number\n920839057", s[0]);
            Assert.Contains("button \"Claims bank details\"", s[0]);
            Assert.Contains("[PersonalDetailsPage]", s[1]);
            Assert.Contains("[11] button \"Contact us\"", s[2]);
            Assert.Contains("[SendMessagePage]", s[3]);
        }

        [Fact]
        public void My_details_show_name_birth_date_contact_address_and_practice()
        {
            var s = Run("tap My details");

            Assert.Contains("Name\nDuke Benjamin Washington", s[0]);
            Assert.Contains("Date of birth\n21/08/1975", s[0]);
            Assert.Contains("01000 000001 / 01000 000000 / test-mails@mail.example", s[0]);
            Assert.Contains("1 Sample Street / SAMPLETOWN / Samplecounty /  ZZ1 1ZZ", s[0]);
            Assert.Contains("SAMPLE DR / SAMPLE SURGERY", s[0]);
        }

        [Fact]
        public void A_changed_name_is_saved_and_the_page_then_closes()
        {
            var s = Run("tap My details", "tap Edit name", "type 2 Ben", "tap Save", "tap Close");

            Assert.Contains("button \"Save\"", s[2]);
            Assert.Contains("button \"Close\"", s[3]);
            Assert.Contains("[PersonalDetailsPage]", s[4]);
        }

        [Fact]
        public void A_changed_date_of_birth_is_saved()
        {
            var s = Run("tap My details", "tap Edit date of birth", "type 1 1976-01-02", "tap Save");

            // s[1] is the date edit, opened with the stored 1975-08-21 before the new date is
            // typed.
            Assert.Contains("date 1975-08-21", s[1]);
            Assert.Contains("button \"Save\"", s[2]);
            Assert.Contains("button \"Close\"", s[3]);
        }

        [Fact]
        public void A_new_mobile_number_becomes_the_preferred_one_and_is_saved()
        {
            var s = Run("tap My details", "tap Edit contact details", "type Mobile 07700900123", "tap Save");

            // Before the mobile is typed, the picker offers Home and Work. Afterwards Mobile is
            // added first and selected.
            Assert.Contains("picker \"Preferred contact number\" = \"Home\" (0:Home | 1:Work)", s[1]);
            Assert.Contains("picker \"Preferred contact number\" = \"Mobile\" (0:Mobile | 1:Home | 2:Work)", s[2]);
            Assert.Contains("button \"Close\"", s[3]);
        }

        [Fact]
        public void An_address_found_by_postcode_is_saved_with_todays_moving_date()
        {
            // Today's date keeps the move inside the 30-day window whenever the test runs. pick 3
            // 1 takes option 1, 4 Example Road, from the list found at s[3].
            var s = Run("tap My details", "tap Edit address", "type Postcode \"SW1A 1AA\"", "tap Find address", "pick 3 1",
                        "type 4 " + DateTime.Today.ToString("yyyy-MM-dd"), "tap Save");

            Assert.Contains("(0:2 Example Road | 1:4 Example Road)", s[3]);
            // s[6] follows Save: the postcode is locked and Close appears.
            Assert.Contains("entry \"Postcode\" = \"SW1A 1AA\" (disabled)", s[6]);
            Assert.DoesNotContain("within 30 days", s[6]);
            Assert.Contains("button \"Close\"", s[6]);
        }

        [Fact]
        public void A_practice_found_by_search_is_saved()
        {
            var s = Run("tap My details", "tap Edit GP practice", "type 2 Example", "tap Search", "tap EXAMPLE MEDICAL CENTRE", "tap Save");

            // s[1] opens on Private GP. s[4] follows picking the found practice and s[5] follows
            // the Save.
            Assert.Contains("picker \"Practice type\" = \"Private GP\"", s[1]);
            Assert.Contains("button \"Save\"", s[4]);
            Assert.Contains("button \"Search\" (disabled)", s[5]);
            Assert.Contains("button \"Close\"", s[5]);
        }

        [Fact]
        public void New_bank_details_replace_the_masked_ones_and_are_saved()
        {
            var s = Run("tap Claims bank details", "tap Enter new details", "type \"Account name\" \"Mr B Washington\"",
                        "type \"Account number\" 12345678", "type \"Sort code\" 123456", "tap Save", "tap Close");

            // s[0] shows the held details masked. The typed 123456 comes back at s[5], after Save,
            // as 12-34-56 and locked, and Close returns to Home.
            Assert.Contains("entry \"Account number\" = \"****0000\"", s[0]);
            Assert.Contains("entry \"Sort code\" = \"**-**-00\"", s[0]);
            Assert.Contains("entry \"Sort code\" = \"12-34-56\" (disabled)", s[5]);
            Assert.Contains("[HomePage]", s[6]);
        }

        [Fact]
        public void Name_a_missing_first_name_is_refused_until_it_is_filled_in()
        {
            var s = Run("tap My details", "tap Edit name", "type 2 \"\"", "tap Save", "type 2 Ben", "tap Save");

            // s[3] follows Save with an empty first name. s[5] follows the second Save, once Ben
            // is typed.
            Assert.Contains("This field is mandatory.", s[3]);
            Assert.DoesNotContain("This field is mandatory.", s[5]);
            Assert.Contains("button \"Close\"", s[5]);
        }

        [Fact]
        public void Contact_details_check_number_format_and_the_confirmed_email()
        {
            var s = Run("tap My details", "tap Edit contact details", "type Mobile 123", "type Email new@mail.example", "tap Save",
                        "type Mobile 07700900123", "type \"Confirm email\" new@mail.example", "tap Save");

            // The first Save, at s[4], fails on both the three-digit mobile and the unconfirmed
            // email. The second, at s[7], passes once both are fixed.
            Assert.Contains("Please enter a valid telephone number", s[4]);
            Assert.Contains("Incorrect confirm email.", s[4]);
            Assert.DoesNotContain("Please enter a valid telephone number", s[7]);
            Assert.Contains("button \"Close\"", s[7]);
        }

        [Fact]
        public void Address_search_wants_a_spaced_postcode_and_the_move_within_30_days()
        {
            var s = Run("tap My details", "tap Edit address", "tap Find address", "type Postcode SW1A1AA", "tap Find address",
                        "type Postcode \"SW1A 1AA\"", "tap Find address", "pick 3 1", "type 4 1990-01-01", "tap Save");

            // s[2] follows Find address with no postcode and s[4] the search with no space. At
            // s[9] a 1990 move date is refused and the postcode entry is still editable.
            Assert.Contains("Please enter a valid postcode.", s[2]);
            Assert.Contains("Please enter a space between the first and second parts of the postcode.", s[4]);
            Assert.Contains("Please enter a date within 30 days of today.", s[9]);
            Assert.Contains("entry \"Postcode\" = \"SW1A 1AA\"\n", s[9]);
        }

        [Fact]
        public void Bank_details_in_a_wrong_format_are_refused_with_an_alert()
        {
            var s = Run("tap Claims bank details", "tap Enter new details", "type \"Account name\" \"Mr B Washington\"",
                        "type \"Account number\" 1234", "type \"Sort code\" 123456", "tap Save");

            // A four-digit account number fails the format check at s[5], the Save.
            Assert.Contains("! alert \"Information\": The bank details you have entered are not in a valid format.", s[5]);
        }

        [Fact]
        public void Leaving_an_edit_with_changes_asks_first()
        {
            var s = Run("tap My details", "tap Edit date of birth", "type 1 1976-01-02", "tap Back", "answer No", "tap Back", "answer Yes");

            // s[3] follows Back after a change. Answering No at s[4] keeps the date page;
            // answering Yes at s[6] returns to the details.
            Assert.Contains("You have made changes. Do you want to cancel these changes?", s[3]);
            Assert.Contains("[DobPage]", s[4]);
            Assert.Contains("[PersonalDetailsPage]", s[6]);
        }
    }
}
