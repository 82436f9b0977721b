/*
 * Checks the scheme documents, existing claims and medical claim screens on the mock services.
 * Each test is one Phone.Run call from a fresh data folder, going through login, PIN creation and
 * the first plan and member. The shared step lists are joined in order and the screens are read
 * back from the end, so screens[Length - k] is the screen after the k-th command from the last.
 */
using System.Linq;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The scheme documents, claims and medical claim jobs, on the mock services, through the app as Setup starts it.
    /// </summary>
    public class ClaimsJobTests
    {
        /// <summary>
        /// Taking entry 1 on the plan screen and then on the member screen lands on Home.
        /// </summary>
        private static readonly string[] Landing = Phone.LogIn.Concat(Phone.CreatePin).Concat(new[] { "tap 1", "tap 1" }).ToArray();

        /// <summary>
        /// Opens the document list under My Benefits.
        /// </summary>
        private static readonly string[] Documents = { "tap My Benefits", "tap Product literature" };

        private static readonly string[] MedicalClaim = { "tap Claims", "tap Make a new claim", "tap Medical claim" };

        private readonly string _data = Phone.NewDataDirectory();

        [Fact]
        public void A_scheme_document_opens_and_is_shared_once_the_warning_is_accepted()
        {
            var screens = Phone.Run(_data, Landing, Documents, new[] { "tap Protocol Long Term (Chronic) Leaflet", "tap Share", "answer Cancel", "tap Share", "answer Continue" });

            // Length - 6 follows tap Product literature, Length - 5 the opened leaflet, and Length
            // - 4 the first Share. That Share's warning is cancelled, so no share appears at
            // Length - 3; only the second Share, answered Continue, reaches the device.
            Assert.Contains("Please take care when viewing or printing documents", screens[screens.Length - 6]);
            Assert.Contains("[PdfViewerPage]", screens[screens.Length - 5]);
            Assert.Contains("! alert \"Warning\"", screens[screens.Length - 4]);
            Assert.DoesNotContain("[device] share", screens[screens.Length - 3]);
            Assert.Contains("[device] share Protocol Long Term (Chronic) Leaflet", screens.Last());
        }

        [Fact]
        public void A_document_known_only_by_its_document_id_also_opens()
        {
            var screens = Phone.Run(_data, Landing, Documents, new[] { "tap Certificate Of Participation" });

            Assert.Contains("[PdfViewerPage]", screens.Last());
            Assert.Contains("Certificate Of Participation", screens.Last());
        }

        [Fact]
        public void A_claim_shows_its_details_invoices_and_an_invoice()
        {
            var screens = Phone.Run(_data, Landing, new[] { "tap Claims", "tap FNDVJL", "tap Invoices", "tap Invoice 2" });

            // Length - 3 follows tap FNDVJL, Length - 2 the invoice list, and the last screen the
            // tapped Invoice 2.
            Assert.Contains("Provider\n1/LOWER BROUGHTON MEDICAL PRACTICE\nStatus\nAwaiting processing", screens[screens.Length - 3]);
            Assert.Contains("Invoice 3", screens[screens.Length - 2]);
            Assert.Contains("[InvoicePage]", screens.Last());
            Assert.Contains("Invoice 2", screens.Last());
            Assert.Contains("Invoice amount\n£10.00", screens.Last());
        }

        [Fact]
        public void A_medical_claim_asks_question_after_question_as_each_is_answered()
        {
            var screens = Phone.Run(_data, Landing, MedicalClaim, new[] { "tap 01632 960000", "tap Next", "tap Next", "tap FVSVBG", "tap 5" });

            // Length - 5 follows tapping the number and Length - 4 the first Next. After the
            // second Next, question 1 shows with Next disabled, and each answer (FVSVBG, then the
            // control tagged [5]) brings up the next numbered question.
            Assert.Contains("[device] dial 01632 960000", screens[screens.Length - 5]);
            Assert.Contains("call the helpdesk on 01000 000151.", screens[screens.Length - 4]);
            Assert.Contains("\n1\nI can see we have taken some details", screens[screens.Length - 3]);
            Assert.Contains("button \"Next\" (disabled)", screens[screens.Length - 3]);
            Assert.Contains("[2] tap (disabled):", screens[screens.Length - 2]);
            Assert.Contains("\n2\nI can see", screens[screens.Length - 2]);
            Assert.Contains("\n3\nI can see", screens.Last());
        }

        [Fact]
        public void Without_in_app_claims_the_claims_line_is_offered_and_dialled()
        {
            // The invoke step turns off in-app claim access before the claim flow opens, so Length
            // - 2, after tap Medical claim, is the not-enabled page.
            var screens = Phone.Run(_data, Landing, new[] { "invoke HasAccessZalnetraClaim false" }, MedicalClaim, new[] { "tap 0300 000 0000" });

            Assert.Contains("[MedicalClaimNotEnabledPage]", screens[screens.Length - 2]);
            Assert.Contains("[device] dial 0300 000 0000", screens.Last());
        }

        [Fact]
        public void Cancelling_a_claim_asks_first_and_leaves_the_flow_on_yes()
        {
            var screens = Phone.Run(_data, Landing, MedicalClaim, new[] { "tap Next", "tap Cancel", "answer No", "tap Cancel", "answer Yes" });

            // Length - 4 follows the first Cancel. Answering No returns the requirements page at
            // Length - 3, and the second Cancel, answered Yes, goes to Home.
            Assert.Contains("Do you wish to cancel setting up this claim?", screens[screens.Length - 4]);
            Assert.Contains("[MedicalClaimRequirementsPage]", screens[screens.Length - 3]);
            Assert.Contains("[HomePage]", screens.Last());
        }
    }
}
