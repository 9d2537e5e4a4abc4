using System;
using System.IO;
using System.Text;

namespace Lanvania.Framework.Helpers
{
    /// <summary>
    /// Little-endian field readers for binary media files (Ogg pages).
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Four ASCII characters; shorter (never an exception) at the end of the stream.
        /// </summary>
        public static string ReadTag(this Stream stream)
        {
            var bytes = new byte[4];
            int read = stream.ReadAtLeast(bytes, 4, false);
            return Encoding.ASCII.GetString(bytes, 0, read);
        }

        public static ushort ReadUnsignedShortFromSingleByte(this Stream stream)
        {
            return (ushort)Math.Max(0, stream.ReadByte());
        }

        public static uint ReadUnsignedInt(this Stream stream)
        {
            return (uint)ReadLittleEndian(stream, 4);
        }

        public static long ReadLong(this Stream stream)
        {
            return (long)ReadLittleEndian(stream, 8);
        }

        private static ulong ReadLittleEndian(Stream stream, int count)
        {
            ulong value = 0;
            for (int i = 0; i < count; i++)
            {
                value |= (ulong)stream.ReadUnsignedShortFromSingleByte() << (8 * i);
            }
            return value;
        }
    }
}
