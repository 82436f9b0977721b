/*
 * Drives the cash-benefit claim screens end to end on the mock services. Each test makes one
 * Phone.Run call, which starts the app once with all the step lists joined in order and returns
 * the opening screen plus one screen per command. Each test chains the shared prefixes and then
 * reads screens counted back from the end, so screens[Length - k] is the screen after the k-th
 * command from the last.
 */
using System.Linq;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The cash-benefit claim job, on the mock services, through the app as Setup starts it, with
    /// the rules of its steps.
    /// </summary>
    public class CashBenefitJobTests
    {
        /// <summary>
        /// Logs in, creates the PIN, takes entry 1 on the plan screen and then on the member
        /// screen, and opens a new cash benefit claim as far as the bank details step.
        /// </summary>
        private static readonly string[] ToBankDetails = Phone.LogIn.Concat(Phone.CreatePin)
            .Concat(new[] { "tap 1", "tap 1", "tap Claims", "tap Make a new claim", "tap Cash benefit claim", "tap Next" }).ToArray();

        /// <summary>
        /// Keeps the held bank details with Yes and picks NHS dental Band 1. The third test takes
        /// only the first four of these steps so it can check Submit before any band is chosen.
        /// </summary>
        private static readonly string[] ToClaimDetails = { "pick 5 Yes", "tap Next", "tap General Dental", "tap NHS", "tap Band 1" };

        private static readonly string[] ToReceipts = { "type 3 2024-01-15", "type Amount 12.5", "tap Submit" };

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own app data folder.
        /// </summary>
        private readonly string _data = Phone.NewDataDirectory();

        [Fact]
        public void A_claim_with_a_receipt_is_declared_and_confirmed()
        {
            var screens = Phone.Run(_data, ToBankDetails, ToClaimDetails, ToReceipts,
                                    new[] { "tap Take photo", "tap Next", "switch 6", "tap Next", "tap Complete" });

            // Counting back from tap Complete, Length - 11 is the screen after tap General Dental.
            // Length - 7 is the screen after the amount is typed, where 12.5 shows as £12.50.
            Assert.Contains("[CashBenefitDentalPrivatePage]", screens[screens.Length - 11]);
            Assert.Contains("button \"Submit claim for £12.50\"", screens[screens.Length - 7]);
            Assert.Contains("Contact Lenses", screens[screens.Length - 6]);
            Assert.Contains("test.png", screens[screens.Length - 5]);
            Assert.Contains("[CashBenefitDeclarationPage]", screens[screens.Length - 4]);
            Assert.Contains("Your claim will be processed according to the terms and benefits available.", screens[screens.Length - 2]);
            Assert.Contains("tabs: [1] Home [2] My Benefits [3] Claims*", screens.Last());
        }

        [Fact]
        public void Bank_details_need_a_decision_and_new_details_are_checked_before_they_are_saved()
        {
            var screens = Phone.Run(_data, ToBankDetails, new[] { "tap Next", "pick 5 No", "tap Enter new details", "type 2 123", "type 3 12-34-5x", "tap Next",
                                    "type 2 12345678", "type 3 12-34-56", "type 4 Mr Test", "tap Next" });

            // Length - 11 is the screen reached by the last step of ToBankDetails, where the held
            // account is masked. Length - 10 follows a Next with neither Yes nor No picked.
            Assert.Contains("entry \"Account number\" = \"****5677\" (disabled)", screens[screens.Length - 11]);
            Assert.Contains("This field is mandatory.", screens[screens.Length - 10]);
            Assert.Contains("entry \"Account number\" = \"\"", screens[screens.Length - 9]);
            // The 123 and 12-34-5x entries fail at the Next at Length - 5. The later eight digits
            // and 12-34-56 then pass on to the benefits page.
            Assert.Contains("Account number or sortcode is invalid", screens[screens.Length - 5]);
            Assert.Contains("The field requires numbers only", screens[screens.Length - 5]);
            Assert.Contains("[CashBenefitAvailableBenefitsPage]", screens.Last());
        }

        [Fact]
        public void Claim_rows_need_an_item_a_date_and_an_amount_and_a_second_row_can_be_removed()
        {
            var screens = Phone.Run(_data, ToBankDetails, ToClaimDetails.Take(4).ToArray(),
                                    new[] { "tap Band 1", "tap Submit", "tap Add further", "tap Band 2", "tap 5" });

            // Length - 6 follows tap NHS, before any band row exists. Length - 4 follows Submit on
            // a Band 1 row that has no date or amount.
            Assert.Contains("button \"Submit\" (disabled)", screens[screens.Length - 6]);
            Assert.Contains("Please enter a date.", screens[screens.Length - 4]);
            Assert.Contains("Please enter an amount.", screens[screens.Length - 4]);
            // The Band 2 row's Remove is tagged [5], so tap 5 removes that row, and the Band 1
            // Remove is then tagged [2].
            Assert.Contains("Band 2\n[5] button \"Remove\"", screens[screens.Length - 2]);
            Assert.DoesNotContain("Band 2\n[", screens.Last());
            Assert.Contains("Band 1\n[2] button \"Remove\"", screens.Last());
        }

        [Fact]
        public void Receipts_may_be_skipped_after_a_confirmation_and_the_declaration_must_be_ticked()
        {
            var screens = Phone.Run(_data, ToBankDetails, ToClaimDetails, ToReceipts,
                                    new[] { "tap Take photo", "tap Remove", "tap Skip receipts", "answer No", "tap Skip receipts", "answer Yes", "tap Cancel", "answer Yes" });

            // Length - 7 follows removing the only photo. The first skip is answered No and the
            // second Yes, and the declaration page then shows Next disabled until the box is
            // ticked.
            Assert.Contains("button \"Next\" (disabled)", screens[screens.Length - 7]);
            Assert.Contains("Are you sure you wish to skip this step", screens[screens.Length - 6]);
            Assert.Contains("[CashBenefitOutcomeProviderDetailsPage]", screens[screens.Length - 5]);
            Assert.Contains("[CashBenefitDeclarationPage]", screens[screens.Length - 3]);
            Assert.Contains("button \"Next\" (disabled)", screens[screens.Length - 3]);
            Assert.Contains("Do you wish to cancel setting up this claim?", screens[screens.Length - 2]);
            Assert.Contains("[HomePage]", screens.Last());
        }
    }
}
