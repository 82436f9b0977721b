/*
 * Reads a stream's whole content into a byte array sized exactly to the number of bytes read. The
 * buffer starts at 4096 bytes, doubles when it fills and is trimmed at the end.
 */
namespace Zalnetra.Mobile.Common.Extensions
{
    using System.IO;

    public static class StreamExtention
    {
        /// <summary>
        /// A seekable stream is read from position 0 and has its old position restored afterwards;
        /// a non-seekable one is read from where it stands and is left at its end.
        /// </summary>
        public static byte[] ToBytes(this Stream stream)
        {
            long initialPosition = 0;
            if (stream.CanSeek)
            {
                initialPosition = stream.Position;

                stream.Position = 0;
            }

            try
            {
                byte[] buffer = new byte[4096];
                int totalRead = 0;

                int read;
                // Each Read fills the free tail of the buffer. Once the buffer is full and has not
                // grown, the count asked for is zero, so Read returns 0 and the loop ends.
                while ((read = stream.Read(buffer, totalRead, buffer.Length - totalRead)) > 0)
                {
                    totalRead += read;
                    if (totalRead == buffer.Length)
                    {
                        // Probing one byte tells a full buffer apart from the end of the stream,
                        // so the buffer only grows when data remains. For a 5000-byte stream: 4096
                        // bytes are read, byte 4097 is probed, the buffer becomes 8192 bytes, and
                        // the last 903 bytes follow.
                        int nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[buffer.Length * 2];
                            System.Buffer.BlockCopy(buffer, 0, temp, 0, buffer.Length);
                            System.Buffer.SetByte(temp, totalRead, (byte)nextByte);
                            buffer = temp;
                            totalRead++;
                        }
                    }
                }

                byte[] bytes = buffer;
                // The result is trimmed to the bytes read. A stream of exactly 4096 bytes returns
                // the buffer itself, and an empty stream returns a zero-length array.
                if (buffer.Length != totalRead)
                {
                    bytes = new byte[totalRead];
                    System.Buffer.BlockCopy(buffer, 0, bytes, 0, totalRead);
                }

                return bytes;
            }
            finally
            {
                if (stream.CanSeek)
                {
                    // This runs in finally, so the position is restored even when a Read throws.
                    stream.Position = initialPosition;
                }
            }
        }
    }
}
