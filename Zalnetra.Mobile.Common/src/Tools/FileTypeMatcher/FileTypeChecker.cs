/*
 * Finds which file types in a list a stream belongs to by running each type's matcher on the same
 * stream, in list order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zalnetra.Mobile.Common.Tools.FileTypeMatcher
{
    public class FileTypeChecker
    {
        public FileType GetFileType(Stream fileContent, IList<FileType> knownFileTypes)
        {
            // FirstOrDefault stops at the first match, so list order sets priority; an empty list
            // or no match gives FileType.Unknown.
            return GetFileTypes(fileContent, knownFileTypes).FirstOrDefault() ?? FileType.Unknown;
        }

        public IEnumerable<FileType> GetFileTypes(Stream stream, IList<FileType> knownFileTypes)
        {
            // The result is lazy: the matchers only read the stream when it is enumerated, and
            // they read it again on each enumeration.
            return knownFileTypes.Where(fileType => fileType.Matches(stream)) ?? new[] { FileType.Unknown };
        }
    }
}
