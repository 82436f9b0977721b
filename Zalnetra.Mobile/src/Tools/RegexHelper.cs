/*
 * Finds phone numbers and web addresses in text with two regular expressions. Each find is
 * returned as a tuple of its text, its kind and a start index.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zalnetra.Mobile.Tools
{
    public static class RegexHelper
    {
        private const string URL_PATTERN = @"(?:(?:https?|ftp):\/\/)?[\w/\-?=%.]+\.[\w/\-?=%.]+";

        /// <summary>
        /// Three alternatives: 0 plus four digits then groups of 3 and 3, 0 plus three digits then
        /// groups of 3 and 4, or 7 or 8 followed by seven digits, which may be split 3-4.
        /// Separators are spaces or a dash, and surrounding whitespace is part of the match; in
        /// "Call 01234 567890 now" the match is " 01234 567890 ".
        /// </summary>
        private const string PHONE_NUMBER_PATTERN = @"(\s*\(?0\d{4}\)?(\s*|-)\d{3}(\s*|-)\d{3}\s*)|(\s*\(?0\d{3}\)?(\s*|-)\d{3}(\s*|-)\d{4}\s*)|(\s*(7|8)(\d{7}|\d{3}(\-|\s{1})\d{4})\s*)";

        /// <summary>
        /// Phone matches are added first and URLs after, then the list is reversed, so URLs come
        /// last-found first, followed by phone numbers last-found first. Entries are not sorted by
        /// position and may overlap.
        /// </summary>
        public static List<(string Text, TextTypeEnum TextType, int StartIndex)> GetTextFormat(string text)
        {
            var matchedText = new List<(string Text, TextTypeEnum TextType, int StartIndex)>();
            matchedText.AddRange(GetPhoneNumbers(text));
            matchedText.AddRange(GetURLs(text));
            matchedText.Reverse();
            return matchedText;
        }

        public static List<(string Text, TextTypeEnum TextType, int StartIndex)> GetPhoneNumbers(string text)
        {
            var matchedPhoneNumbers = new List<(string Text, TextTypeEnum TextType, int StartIndex)>();
            MatchCollection phoneNumbers = Regex.Matches(text, PHONE_NUMBER_PATTERN);

            if (phoneNumbers.Count > 0)
            {
                foreach (var phone in phoneNumbers)
                {
                    var matchText = phone.ToString();
                    // StartIndex is the first occurrence of the matched text in the input, so a
                    // repeated number reports the same index each time.
                    matchedPhoneNumbers.Add((phone.ToString(), TextTypeEnum.PhoneNumber, text.IndexOf(matchText)));
                }
            }

            return matchedPhoneNumbers;
        }

        /// <summary>
        /// Returns the first match, including any whitespace the pattern captured, or an empty
        /// string.
        /// </summary>
        public static string GetPhoneNumber(string text)
        {
            var match = Regex.Match(text, PHONE_NUMBER_PATTERN);
            if (match.Success)
            {
                return match.Value;
            }

            return string.Empty;
        }

        public static List<(string Text, TextTypeEnum TextType, int StartIndex)> GetURLs(string text)
        {
            var matchedUrls = new List<(string Text, TextTypeEnum TextType, int StartIndex)>();

            MatchCollection urlAddresses = Regex.Matches(text, URL_PATTERN, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (urlAddresses.Count > 0)
            {
                foreach (var url in urlAddresses)
                {
                    // Leading and trailing dots are trimmed, so "example.com." becomes
                    // "example.com", and the index is searched for the trimmed text.
                    var urlString = url.ToString().Trim(new char[] { '.' });
                    matchedUrls.Add((urlString, TextTypeEnum.URL, text.IndexOf(urlString)));
                }
            }

            return matchedUrls;
        }
    }
}
