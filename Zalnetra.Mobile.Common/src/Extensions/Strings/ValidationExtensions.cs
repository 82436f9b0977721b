/*
 * Checks strings with regexes against UK-style mobile numbers, landline numbers and postcodes,
 * returning false for null or blank input. It also strips a string down to ASCII letters, digits,
 * dots and underscores.
 */
namespace Zalnetra.Mobile.Common.Extensions.Strings
{
    using System.Text;
    using System.Text.RegularExpressions;

    public static class ValidationExtensions
    {
        public static bool IsValidMobileNumber(this string value)
        {
            // The number starts with +44, 0044 or 0, then a 7, three digits, optional whitespace
            // and six digits; for example, 07123 456789 passes.
            return ValidateRegexMatch(value, "^(\\+44|0044|0)7[0-9]{3}\\s*[0-9]{6}$");
        }

        public static bool IsValidLandlineNumber(this string value)
        {
            // After the same prefixes comes an area code starting with 1-9, optionally in
            // parentheses, then digit groups of several allowed lengths with optional single
            // spaces, and an optional # followed by a 3 or 4 digit extension.
            return ValidateRegexMatch(value, "^(\\+44|0044|0)((\\(?[1-9]\\d{3}\\)?\\s?\\d{5}[0-9]?)|(\\(?[1-9]\\d{4}\\)?\\s?\\d{4})|(\\(?[1-9]\\d{4}\\)?\\s?\\d{5})|(\\(?[1-9]\\d{3}\\)?\\s?\\d{3}\\s?\\d{3})|(\\(?[1-9]\\d{3}\\)?\\s?\\d{3}\\s?\\d{3})|(\\(?[1-9]\\d{2}\\)?\\s?\\d{3}\\s?\\d{4})|(\\(?[1-9]\\d{1}\\)?\\s?\\d{4}\\s?\\d{4}))(\\s?\\#(\\d{4}|\\d{3}))?$");
        }

        public static bool IsValidPostCode(this string value)
        {
            // Each character class lists both letter cases, so matching ignores case without
            // options. Exactly one space must separate the two halves, and GIR 0AA is accepted as
            // a special literal.
            return ValidateRegexMatch(value, "^(((([a-pA-Pr-uR-UwWy-zY-Z][0-9]{1,2})|([a-pA-Pr-uR-UwWy-zY-Z][a-hA-Hk-yK-Y][0-9]{1,2})|([a-pA-Pr-uR-UwWy-zY-Z][0-9][a-hA-Hj-kJ-Ks-uS-UwW])|([a-pA-Pr-uR-UwWy-zY-Z][a-hA-Hk-yK-Y][0-9][ABEHMNPRVWXYabehmnprvwxy])) [0-9]{1}[a-bA-Bd-hD-HjJlLnNp-uP-Uw-zW-Z]{2})|([Gg][Ii][Rr] 0[Aa]{2}))$");
        }

        private static bool ValidateRegexMatch(string valueToMatch, string regexPatern)
        {
            // Null, empty or whitespace input returns false before any regex runs, so all three
            // validators reject it.
            if (string.IsNullOrWhiteSpace(valueToMatch))
            {
                return false;
            }

            // The static Regex.Match builds the regex from the pattern string on each call, using
            // the library's internal regex cache.
            return Regex.Match(valueToMatch, regexPatern).Success;
        }

        /// <summary>
        /// Only ASCII letters and digits, '.' and '_' are kept, so spaces, accented letters and
        /// other symbols are dropped; for example, "my file (1).pdf" becomes "myfile1.pdf". A null
        /// string throws when enumerated.
        /// </summary>
        public static string RemoveSpecialCharacters(this string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_')
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
