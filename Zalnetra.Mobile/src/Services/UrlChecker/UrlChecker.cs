/*
 * Classifies URLs with prefix or substring tests on a lowercased copy, so the matching ignores
 * case; every check returns false for null or empty input.
 */
using System.Net;

namespace Zalnetra.Mobile.Services.UrlChecker
{
    public static class UrlChecker
    {
        public static bool IsLogoutUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;

            // A match anywhere in the URL counts, so "/account/LogOut?x=1" is a logout URL.
            return url.ToLower().Contains("logout");
        }

        public static bool IsDocumentUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            // Decoding first lets encoded names match, so "Claim%20Form.pdf" becomes "claim
            // form.pdf" and counts as a document.
            var decodedUrl = WebUtility.UrlDecode(url).ToLower();

            return decodedUrl.Contains("claim form") ||
                   decodedUrl.Contains("terms and conditions") ||
                   decodedUrl.Contains("/emailattachdownload");
        }

        public static bool IsDocumentViewerUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;

            // Local file URLs and the embedded PDF viewer or document-view pages count as viewer
            // URLs.
            return url.ToLower().StartsWith("file:///") ||
                   url.ToLower().Contains("pdfviewer/web/viewer.html") ||
                   url.ToLower().Contains("/document-view");
        }

        public static bool IsPhoneUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;

            return url.ToLower().StartsWith("tel:");
        }

        public static bool IsEmailUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;

            return url.ToLower().StartsWith("mailto:");
        }

        public static bool IsZalnetraClaimWebsite(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;

            return url.ToLower().Contains("claim.insurer.example/");
        }

        public static bool IsGatewayUrl(string url)
        {
            if(string.IsNullOrEmpty(url)) return false;

            // Any occurrence of "gateway", whether in the host, the path or the query, is enough
            // to match.
            return url.ToLower().Contains("gateway");
        }

    }
}
