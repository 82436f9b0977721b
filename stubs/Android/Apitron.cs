// Stands in for Apitron.PDF.Rasterizer: a PDF document's pages with their sizes, rendered to ARGB pixels.
// The stand-in reads the page tree of plain (uncompressed) PDFs and renders each page as a blank white sheet:
// it draws no page content.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Apitron.PDF.Rasterizer.Configuration;

namespace Apitron.PDF.Rasterizer
{
    public sealed class Document : IDisposable
    {
        private static readonly Regex _pageObject = new Regex(@"/Type\s*/Page(?![a-zA-Z])");
        private static readonly Regex _mediaBox = new Regex(@"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]");

        /// <summary>Reads the pages; throws when the stream holds no PDF.</summary>
        public Document(Stream stream, IPdfEngineSettings settings)
        {
            var reader = new MemoryStream();
            stream.CopyTo(reader);
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(reader.ToArray());
            if (!text.StartsWith("%PDF-"))
            {
                throw new ArgumentException("The stream holds no PDF document.");
            }

            // A page without its own MediaBox inherits one from the page tree; the first one in the file stands for it.
            var inherited = _mediaBox.Match(text);
            var pages = new List<Page>();
            foreach (Match match in _pageObject.Matches(text))
            {
                var end = text.IndexOf("endobj", match.Index, StringComparison.Ordinal);
                var start = text.LastIndexOf(" obj", match.Index, StringComparison.Ordinal);
                var box = _mediaBox.Match(text.Substring(Math.Max(0, start), (end < 0 ? text.Length : end) - Math.Max(0, start)));
                pages.Add(box.Success ? new Page(box) : inherited.Success ? new Page(inherited) : new Page(612, 792));
            }

            if (pages.Count == 0)
            {
                throw new ArgumentException("The PDF document has no pages.");
            }

            Pages = new PageCollection(pages);
        }

        public PageCollection Pages { get; }

        public void Dispose()
        {
        }
    }

    public sealed class PageCollection
    {
        private readonly List<Page> _pages;

        internal PageCollection(List<Page> pages)
        {
            _pages = pages;
        }

        public int Count => _pages.Count;

        public Page this[int index] => _pages[index];
    }

    /// <summary>A page, sized in points.</summary>
    public sealed class Page
    {
        internal Page(double width, double height)
        {
            Width = width;
            Height = height;
        }

        internal Page(Match mediaBox) : this(Number(mediaBox, 3) - Number(mediaBox, 1), Number(mediaBox, 4) - Number(mediaBox, 2))
        {
        }

        public double Width { get; }

        public double Height { get; }

        /// <summary>The page as width×height ARGB pixels, row by row: a white sheet.</summary>
        public int[] RenderAsInts(int width, int height, RenderingSettings settings, IResourceResolver resolver)
        {
            return Enumerable.Repeat(unchecked((int)0xFFFFFFFF), width * height).ToArray();
        }

        private static double Number(Match match, int group)
        {
            return double.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
        }
    }

    public interface IPdfEngineSettings
    {
    }

    public interface IResourceResolver
    {
    }
}

namespace Apitron.PDF.Rasterizer.Configuration
{
    public class RenderingSettings
    {
    }
}
