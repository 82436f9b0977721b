/*
 * Validates form input such as passwords, usernames, postcodes, bank account fields and email
 * addresses. Paired checks run in order, format or length first and then the confirmation match.
 * Only the first failing rule's message is reported.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Zalnetra.Mobile.Tools
{
    public class ValidHelper
    {
        #region static properties and fields

        private const string _errorRequirementsPassword = "Your password must be a minimum of 8 characters long and contain at least 1 uppercase letter, 1 lowercase and 1 numeric character.";
        private const string _errorOfConfirmPassword = "New password fields do not match.";

        private const string _errorOfLengthUsername = "Username strength too weak, must be a minimum 7 characters.";
        private const string _errorOfConfirmUsername = "Please confirm your new username.";

        private const string PostcodePatter = @"^(((([a-pA-Pr-uR-UwWy-zY-Z][0-9]{1,2})|([a-pA-Pr-uR-UwWy-zY-Z][a-hA-Hk-yK-Y][0-9]{1,2})|([a-pA-Pr-uR-UwWy-zY-Z][0-9][a-hA-Hj-kJ-Ks-uS-UwW])|([a-pA-Pr-uR-UwWy-zY-Z][a-hA-Hk-yK-Y][0-9][ABEHMNPRVWXYabehmnprvwxy])) [0-9]{1}[a-bA-Bd-hD-HjJlLnNp-uP-Uw-zW-Z]{2})|([Gg][Ii][Rr] 0[Aa]{2}))$";
        private const string MASK_CHAR = "*";
        private const string EmailPatter = @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$";
        private const string SPECIAL_CHARACTERS = "'/\\%*‘;$£&#^@|?+=<>\"";

        #endregion

        #region Passwords

        /// <summary>
        /// A password that fails the format rule reports that error even when the confirmation also
        /// differs.
        /// </summary>
        public static bool PasswordValid(string newPassword, string confirmPassword, out string errorMsg)
        {
            errorMsg = null;

            if (!PasswordRegexValid(newPassword))
            {
                errorMsg = _errorRequirementsPassword;

                return false;
            }

            if (!PasswordConfirmValid(newPassword, confirmPassword))
            {
                errorMsg = _errorOfConfirmPassword;

                return false;
            }

            return true;
        }

        private static bool PasswordRegexValid(string password)
        {
            if (string.IsNullOrWhiteSpace(password))
                return false;

            // Lookaheads require at least one lowercase letter, one uppercase letter and one digit
            // anywhere, and the whole input must be 8 to 100 characters with no line breaks;
            // "Abcdefg1" passes and "abcdefg1" fails.
            var regex = new Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d).{8,100}$");

            return regex.Match(password).Success;
        }

        private static bool PasswordConfirmValid(string newPassword, string confirmPassword)
        {
            // Requires a non-blank new password equal to the confirmation, using an ordinal,
            // case-sensitive comparison.
            return (!string.IsNullOrWhiteSpace(newPassword) &&
                    !string.IsNullOrWhiteSpace(newPassword) &&
                    newPassword == confirmPassword);
        }

        #endregion

        #region Usernames

        public static bool UsernameValid(string username, out string errorMsg)
        {
            // Passes the username as its own confirmation, so only the length rule can fail.
            return UsernameValid(username, username, out errorMsg);
        }

        public static bool UsernameValid(string username, string confirmUsername, out string errorMsg)
        {
            errorMsg = null;

            if (!UsernameLengthValid(username))
            {
                errorMsg = _errorOfLengthUsername;

                return false;
            }

            if (!UsernameConfirmValid(username, confirmUsername))
            {
                errorMsg = _errorOfConfirmUsername;

                return false;
            }

            return true;
        }

        private static bool UsernameLengthValid(string username)
        {
            // A null username gives false, because a lifted comparison against null is false; 7 or
            // more characters pass.
            return (username?.Length > 6);
        }

        private static bool UsernameConfirmValid(string username, string confirmUsername)
        {
            return username == confirmUsername;
        }

        #endregion

        public static bool PostcodeValid(string postcode)
        {
            if (string.IsNullOrWhiteSpace(postcode)) return false;

            // Accepts UK-style postcodes with exactly one space before the inward part, or the
            // special GIR 0AA, in upper or lower case; "SW1A 1AA" passes and "SW1A1AA" fails.
            var regex = new Regex(PostcodePatter);

            return regex.Match(postcode).Success;
        }

        public static bool AccountNumberValid(string accountNumber)
        {
            if (string.IsNullOrWhiteSpace(accountNumber))
                return false;

            // A value containing the mask character is accepted whatever its length; otherwise
            // exactly 8 characters are required, and they are not checked to be digits.
            if (accountNumber.Contains(MASK_CHAR))
                return true;

            return accountNumber.Length == 8;
        }

        public static bool SortcodeValid(string sortcode)
        {
            if (string.IsNullOrWhiteSpace(sortcode))
                return false;

            // Dashes are removed first, so "12-34-56" becomes "123456" and passes with length 6.
            sortcode = sortcode.Replace("-", string.Empty);

            if (sortcode.Contains(MASK_CHAR))
                return true;

            return sortcode.Length == 6;
        }

        public static bool RequiredNumbersOnly(string text, string removeText = "")
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;

            if (!string.IsNullOrWhiteSpace(removeText) && text.Contains(removeText))
                text = text.Replace(removeText, string.Empty);

            // Validity rests on int.TryParse, so a leading sign or surrounding spaces are allowed,
            // and values outside the int range fail, such as "12345678901".
            return int.TryParse(text, out _);
        }

        public static bool AccountNameValid(string accountName)
        {
            return !string.IsNullOrWhiteSpace(accountName);
        }

        public static bool EmailValid(string email, bool isRequired = false)
        {
            var valid = true;

            if (string.IsNullOrWhiteSpace(email))
            {
                valid &= !isRequired;
            }
            else
            {
                var regex = new Regex(EmailPatter);
                var match = regex.Match(email);
                valid &= match.Success;
            }

            return valid;
        }

        public static string GetTextExceptSpecialCharacters(string text)
        {
            string result = string.Empty;
            if (!string.IsNullOrWhiteSpace(text))
            {
                // If any special character appears anywhere, only the last character is dropped,
                // so "ab#" becomes "ab" and "a#b" becomes "a#"; blank input gives an empty string.
                result = text.ToCharArray().All(x => !SPECIAL_CHARACTERS.Contains(x)) ? text : text.Remove(text.Length - 1);
            }
            return result;
        }
    }
}
