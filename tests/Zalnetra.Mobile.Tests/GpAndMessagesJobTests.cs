/*
 * Checks the remote GP, secure messages and call-us screens on the mock services. Each test is a
 * single Phone.Run from a fresh data folder, going through login, PIN creation and the first plan
 * and member to Home. The joined step lists give one screen per command after the opening one, so
 * screens[Length - k] is the screen after the k-th command from the last. Device actions such as
 * dialling show as [device] lines in the screen text.
 */
using System.Linq;
using Xunit;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The remote GP, secure message and call-us jobs, on the mock services, through the app as Setup starts it.
    /// </summary>
    public class GpAndMessagesJobTests
    {
        private static readonly string[] Landing = Phone.LogIn.Concat(Phone.CreatePin).Concat(new[] { "tap 1", "tap 1" }).ToArray();

        /// <summary>
        /// Reached from the Claims tab.
        /// </summary>
        private static readonly string[] RemoteGp = { "tap Claims", "tap Remote GP" };

        /// <summary>
        /// Reached from Contact Us.
        /// </summary>
        private static readonly string[] Messages = { "tap Contact Us", "tap Secure messages" };

        private readonly string _data = Phone.NewDataDirectory();

        [Fact]
        public void An_appointment_request_for_a_chosen_member_is_sent_and_ends_on_claims()
        {
            var screens = Phone.Run(_data, Landing, RemoteGp, new[] { "tap Request an appointment", "pick 1 1", "tap Next", "tap Next",
                                    "pick 1 Video", "tap Next", "switch 07700 900333", "tap Next", "type Description Sore throat", "tap Request consultation", "tap Complete" });

            // Length - 9 follows the first Next after member 1 is picked, where that member's
            // email is shown read-only. The request ends on the Claims page after Complete.
            Assert.Contains("[RemoteGPConfirmEmailPage]", screens[screens.Length - 9]);
            Assert.Contains("entry \"Email\" = \"jdoe@employer.example\" (read-only)", screens[screens.Length - 9]);
            Assert.Contains("We’ve received your request for an appointment.", screens[screens.Length - 2]);
            Assert.Contains("[ClaimsPage]", screens.Last());
        }

        [Fact]
        public void A_message_to_a_gp_needs_text_and_is_sent()
        {
            var screens = Phone.Run(_data, Landing, RemoteGp, new[] { "tap Message a GP", "tap Next", "tap Next", "type Description Can I take ibuprofen?", "tap Send Message" });

            // Length - 3 follows the second Next with no description typed, so Send Message is
            // still disabled.
            Assert.Contains("button \"Send Message\" (disabled)", screens[screens.Length - 3]);
            Assert.Contains("[RemoteGPConfirmationPage]", screens.Last());
            Assert.Contains("Your message has been sent.", screens.Last());
        }

        [Fact]
        public void The_24h_gp_line_is_dialled_from_the_remote_gp_menu()
        {
            var screens = Phone.Run(_data, Landing, RemoteGp, new[] { "tap 01632 960111" });

            // Length - 2 is the remote GP menu before dialling, and the same menu still shows
            // after the dial.
            Assert.Contains("Monday – Sunday: 24 hours a day", screens[screens.Length - 2]);
            Assert.Contains("[device] dial 01632 960111", screens.Last());
            Assert.Contains("[RemoteGPMenuPage]", screens.Last());
        }

        [Fact]
        public void A_message_is_read_and_its_attachment_opens_as_a_pdf()
        {
            var screens = Phone.Run(_data, Landing, Messages, new[] { "tap Read", "tap Sample Healthcare Plan", "tap PlanSummary.pdf" });

            // Counting back, Length - 3 follows tap Read and Length - 2 the opened message. The
            // message's attachment then opens in the PDF viewer.
            Assert.Contains("1 New Secure Message", screens[screens.Length - 3]);
            Assert.Contains("From   customer.service@insurer.example", screens[screens.Length - 2]);
            Assert.Contains("[PdfViewerPage]", screens.Last());
            Assert.Contains("PlanSummary.pdf", screens.Last());
        }

        [Fact]
        public void A_new_message_shows_every_missing_field_then_is_sent()
        {
            var screens = Phone.Run(_data, Landing, Messages, new[] { "tap Send a new message", "tap Send", "pick 2 Claim Query",
                                    "type Message When will my claim be paid?", "tap Send" });

            // Length - 4 follows Send on an empty form, which lists both missing fields at once.
            // Once they are filled, Send returns to the message list with an Info alert.
            Assert.Contains("Please select what the message relates to", screens[screens.Length - 4]);
            Assert.Contains("Please let us know why you wish to contact us", screens[screens.Length - 4]);
            Assert.Contains("[MessagesPage]", screens.Last());
            Assert.Contains("! alert \"Info\": Message was sent successfully.", screens.Last());
        }

        [Fact]
        public void A_reply_offers_only_the_original_subject()
        {
            var screens = Phone.Run(_data, Landing, Messages, new[] { "tap Sample Healthcare Plan", "tap Reply", "type Message Thank you", "tap Send" });

            // Length - 3 follows Reply, and the subject picker there holds one option: the
            // original subject.
            Assert.Contains("picker \"Subject\" = \"Sample Healthcare Plan\" (0:Sample Healthcare Plan)", screens[screens.Length - 3]);
            Assert.Contains("Message was sent successfully.", screens.Last());
        }

        [Fact]
        public void Call_us_lists_the_numbers_and_dials_the_one_tapped()
        {
            var screens = Phone.Run(_data, Landing, new[] { "tap Contact Us", "tap Call us", "tap (+44) 20 7946 0000" });

            Assert.Contains("Monday - Friday: 8am - 7pm", screens[screens.Length - 2]);
            Assert.Contains("[device] dial (+44) 20 7946 0000", screens.Last());
        }

        [Fact]
        public void An_appointment_needs_a_call_type_and_one_number_and_cancelling_asks_first()
        {
            var screens = Phone.Run(_data, Landing, RemoteGp, new[] { "tap Request an appointment", "tap Next", "tap Next", "pick 1 Telephone", "tap Next",
                                    "switch 01632 960222", "switch 07700 900333", "tap Cancel", "answer Yes" });

            // Length - 7 follows the second Next with no call type picked, and Length - 5 follows
            // the Next after Telephone with no number switched on. At Length - 3, switching the
            // mobile on has turned the landline back off.
            Assert.Contains("button \"Next\" (disabled)", screens[screens.Length - 7]);
            Assert.Contains("button \"Next\" (disabled)", screens[screens.Length - 5]);
            Assert.Contains("01632 960222\n[1] check off", screens[screens.Length - 3]);
            Assert.Contains("07700 900333\n[3] check on", screens[screens.Length - 3]);
            Assert.Contains("Do you wish to cancel this appointment request?", screens[screens.Length - 2]);
            Assert.Contains("[HomePage]", screens.Last());
        }
    }
}
