/*
 * Base class for stream signature checks: Matches rejects a null or unreadable stream, rewinds a
 * seekable stream to its start unless told not to, and then hands it to the subclass test.
 */
using System;
using System.IO;

namespace Zalnetra.Mobile.Common.Tools.FileTypeMatcher
{
    public abstract class FileTypeMatcher
    {
        protected abstract bool MatchesPrivate(Stream stream);

        public bool Matches(Stream stream, bool resetPosition = true)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            // A non-seekable stream is read from where it stands, because it cannot be rewound.
            if (!stream.CanRead)
                throw new ArgumentException("File contents must be a readable stream", nameof(stream));

            // With resetPosition false, the test starts at the current position. The stream is
            // left wherever the subclass stopped reading.
            if (stream.CanSeek && resetPosition && stream.Position != 0)
                stream.Position = 0;

            return this.MatchesPrivate(stream);
        }
    }
}
