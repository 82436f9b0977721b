/*
 * Describes a known file type by name and extension and tests streams against its optional
 * matcher.
 */
using System.IO;

namespace Zalnetra.Mobile.Common.Tools.FileTypeMatcher
{
    public class FileType
    {
        private readonly string name;
        private readonly string extension;

        private readonly FileTypeMatcher fileTypeMatcher;

        public string Name { get => name; }
        public string Extension { get => extension; }
        public static FileType Unknown => unknown;

        public FileType(string name, string extension, FileTypeMatcher matcher)
        {
            this.name = name;
            this.extension = extension;
            this.fileTypeMatcher = matcher;
        }

        public bool Matches(Stream stream)
        {
            // A null matcher matches every stream, which is how Unknown behaves; otherwise the
            // matcher rewinds a seekable stream before comparing.
            return this.fileTypeMatcher == null || this.fileTypeMatcher.Matches(stream);
        }

        /// <summary>
        /// Shared instance with no extension and no matcher, which FileTypeChecker returns when
        /// nothing in its list matches.
        /// </summary>
        private static readonly FileType unknown = new FileType("unknown", string.Empty, null);
    }
}
