/*
 * Builds HTML strings for display: a head with a viewport meta tag and a web font link, and a
 * bulleted-list page styled with that font. The head is produced separately and passed in as the
 * header argument.
 */
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Tools
{
    public static class HtmlHelper
    {
        private static string MARGIN_TOP_10 = " style=\"margin-top: 10px;\"";

        public static string PreparedDefaultHeader()
        {
            return @"
            <head>
                <meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>
                <link href=""https://fonts.googleapis.com/css?family=Signika&display=swap"" rel=""stylesheet"">
            </head>
            ";
        }

        /// <summary>
        /// Returns null when there are no lines. Title and lines are inserted as raw HTML, so
        /// markup inside them is rendered. With addSpaceBetweenLine, iOS gets a line break inside
        /// each item and other platforms get a 10px top margin on each item.
        /// </summary>
        public static string PreparedBulletsHtml(string title, string header, bool addSpaceBetweenLine, params string[] lines)
        {
            if (lines == null || !lines.Any())
            {
                return null;
            }

            var sb = new StringBuilder();

            sb.Append("<html>")
              .Append(header)
              .Append("<body style=\"font-family:'Signika';color:#8a8a8a;font-variant:normal;font-style:normal;font-weight:0;font-size:16px;\">");

            if (!string.IsNullOrWhiteSpace(title))
            {
                sb.Append("<a> " + title + " </a>");
            }

            sb.Append("<ul>");

            foreach (var line in lines)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    sb.Append("<li>")
                      .Append(line)
                      .Append(addSpaceBetweenLine ? "<br>" : "")
                      .Append("</li>");
                }
                else
                {
                    sb.Append("<li" + (addSpaceBetweenLine ? MARGIN_TOP_10 : "") + ">")
                      .Append(line)
                      .Append("</li>");
                }
            }

            sb.Append("</ul>")
              .Append("</body>")
              .Append("</html>");

            return sb.ToString();
        }
    }
}
