/*
 * Table-driven checks of the validation and text helpers, each row one input and its expected
 * result, so a changed rule shows up as the failing row.
 */
using System.Linq;
using Xunit;
using Zalnetra.Mobile.Tools;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The input rules of Tools (ValidHelper, RegexHelper) that the sign-up, credentials, bank
    /// details and message jobs rest on.
    /// </summary>
    public class ToolsTests
    {
        /// <summary>
        /// Each false row breaks one rule: no upper case, no lower case, no digit, seven
        /// characters, a different confirmation, or null.
        /// </summary>
        [Theory]
        [InlineData("Passw0rd", "Passw0rd", true)]
        [InlineData("password1", "password1", false)]
        [InlineData("PASSWORD1", "PASSWORD1", false)]
        [InlineData("Password", "Password", false)]
        [InlineData("Pass0rd", "Pass0rd", false)]
        [InlineData("Passw0rd", "Passw0rx", false)]
        [InlineData(null, null, false)]
        public void PasswordNeedsLengthCasesDigitAndMatch(string password, string confirm, bool valid)
        {
            Assert.Equal(valid, ValidHelper.PasswordValid(password, confirm, out var error));
            // The error must be set exactly when the check fails.
            Assert.Equal(valid, error == null);
        }

        /// <summary>
        /// member is six characters, one short; member1 against member2 fails on the match alone.
        /// </summary>
        [Theory]
        [InlineData("member1", "member1", true)]
        [InlineData("member", "member", false)]
        [InlineData("member1", "member2", false)]
        [InlineData(null, null, false)]
        public void UsernameNeedsSevenCharactersAndMatch(string username, string confirm, bool valid)
        {
            Assert.Equal(valid, ValidHelper.UsernameValid(username, confirm, out _));
        }

        /// <summary>
        /// Lower case and GIR 0AA pass; the space between the two parts is required, and Q fails as
        /// the first letter.
        /// </summary>
        [Theory]
        [InlineData("SW1A 1AA", true)]
        [InlineData("m1 1ae", true)]
        [InlineData("GIR 0AA", true)]
        [InlineData("SW1A1AA", false)]
        [InlineData("QW1A 1AA", false)]
        [InlineData(" ", false)]
        public void PostcodeFollowsUkFormat(string postcode, bool valid)
        {
            Assert.Equal(valid, ValidHelper.PostcodeValid(postcode));
        }

        /// <summary>
        /// Both checks must give the row's result: asterisk-masked digits pass, seven account or
        /// five sort code digits fail.
        /// </summary>
        [Theory]
        [InlineData("12345678", "12-34-56", true)]
        [InlineData("****5678", "**-**-56", true)]
        [InlineData("1234567", "12345", false)]
        [InlineData("", "", false)]
        public void BankDetailsNeedEightDigitAccountAndSixDigitSortCode(string account, string sortcode, bool valid)
        {
            Assert.Equal(valid, ValidHelper.AccountNumberValid(account));
            Assert.Equal(valid, ValidHelper.SortcodeValid(sortcode));
        }

        /// <summary>
        /// removeText is stripped first, so 12-34-56 without its dashes is all digits; empty text
        /// still fails.
        /// </summary>
        [Theory]
        [InlineData("12-34-56", "-", true)]
        [InlineData("12345678", "", true)]
        [InlineData("1234A", "", false)]
        [InlineData("", "", false)]
        public void NumbersOnly(string text, string removeText, bool valid)
        {
            Assert.Equal(valid, ValidHelper.RequiredNumbersOnly(text, removeText));
        }

        /// <summary>
        /// Empty passes only when not required; a domain with no dot or an address with a space
        /// fails.
        /// </summary>
        [Theory]
        [InlineData("jo.smith@example.co.uk", false, true)]
        [InlineData("", false, true)]
        [InlineData("", true, false)]
        [InlineData("jo.smith@example", false, false)]
        [InlineData("jo smith@example.com", false, false)]
        public void EmailIsOptionalUnlessRequired(string email, bool isRequired, bool valid)
        {
            Assert.Equal(valid, ValidHelper.EmailValid(email, isRequired));
        }

        /// <summary>
        /// The % is dropped, and text of only spaces comes back empty.
        /// </summary>
        [Theory]
        [InlineData("Back pain", "Back pain")]
        [InlineData("Back pain%", "Back pain")]
        [InlineData("  ", "")]
        public void TypedSpecialCharacterIsDropped(string text, string expected)
        {
            Assert.Equal(expected, ValidHelper.GetTextExceptSpecialCharacters(text));
        }

        [Theory]
        [InlineData("Call us on 0161 496 0000 today.", "0161 496 0000", "")]
        [InlineData("See www.example.com.", "", "www.example.com")]
        [InlineData("No contact here", "", "")]
        public void PhoneNumbersAndUrlsAreFoundInText(string text, string phone, string url)
        {
            // The phone match is trimmed before comparing; for URLs the first match's Text is
            // taken, without the sentence's full stop, and no match compares as empty.
            Assert.Equal(phone, RegexHelper.GetPhoneNumber(text).Trim());
            Assert.Equal(url, RegexHelper.GetURLs(text).Select(x => x.Text).FirstOrDefault() ?? "");
        }
    }
}
