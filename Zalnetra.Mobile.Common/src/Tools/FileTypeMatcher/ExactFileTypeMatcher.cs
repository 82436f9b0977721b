/*
 * Matches a stream whose leading bytes equal a fixed byte sequence, starting from wherever
 * FileTypeMatcher.Matches leaves the stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zalnetra.Mobile.Common.Tools.FileTypeMatcher
{
    public class ExactFileTypeMatcher : FileTypeMatcher
    {
        private readonly byte[] bytes;

        public ExactFileTypeMatcher(IEnumerable<byte> bytes)
        {
            // ToArray copies the sequence into an array, so it can be walked again on every match.
            this.bytes = bytes.ToArray();
        }

        protected override bool MatchesPrivate(Stream stream)
        {
            foreach (var @byte in this.bytes)
            {
                // ReadByte returns -1 at the end of the stream, which never equals a byte, so a
                // stream shorter than the pattern fails. Each call advances the stream by one
                // byte.
                if (stream.ReadByte() != @byte)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
