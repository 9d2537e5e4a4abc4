using System.IO;
using System.Text;

namespace Lanvania.Activities.Media.AudioFiles
{
    /// <summary>
    /// Reads the ID3v2 (2.3 or 2.4) tag at the start of an MP3 stream. Lyrics is the text of the first unsynchronised
    /// lyrics frame (USLT), null when the tag has none.
    /// </summary>
    public class ID3v2
    {
        public bool HasTag { get; private set; }
        public string Lyrics { get; private set; }

        public void Read(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
            var header = new byte[10];
            if (stream.ReadAtLeast(header, 10, false) < 10 || Encoding.ASCII.GetString(header, 0, 3) != "ID3")
            {
                return;
            }
            HasTag = true;
            int version = header[3];
            var tag = new byte[SyncSafe(header, 6)];
            int length = stream.ReadAtLeast(tag, tag.Length, false);

            // Frames: 4-character id, size (2.4 syncsafe, 2.3 plain big-endian), 2 flag bytes; padding starts with 0.
            int offset = 0;
            while (offset + 10 <= length && tag[offset] != 0)
            {
                string id = Encoding.ASCII.GetString(tag, offset, 4);
                int size = version >= 4 ? SyncSafe(tag, offset + 4) : (tag[offset + 4] << 24 | tag[offset + 5] << 16 | tag[offset + 6] << 8 | tag[offset + 7]);
                offset += 10;
                if (size < 0 || size > length - offset)
                {
                    return;
                }
                if (id == "USLT")
                {
                    Lyrics = ReadLyrics(tag, offset, size);
                    return;
                }
                offset += size;
            }
        }

        private static int SyncSafe(byte[] b, int i)
        {
            return (b[i] & 0x7f) << 21 | (b[i + 1] & 0x7f) << 14 | (b[i + 2] & 0x7f) << 7 | (b[i + 3] & 0x7f);
        }

        /// <summary>
        /// USLT: text encoding byte, 3-byte language, a descriptor ended by a zero character, then the lyrics.
        /// </summary>
        private static string ReadLyrics(byte[] tag, int offset, int size)
        {
            int end = offset + size;
            byte encoding = tag[offset];
            int width = encoding == 1 || encoding == 2 ? 2 : 1;
            int pos = offset + 4;
            while (pos + width <= end && (tag[pos] != 0 || tag[pos + width - 1] != 0))
            {
                pos += width;
            }
            pos += width;
            if (pos > end)
            {
                return string.Empty;
            }
            Encoding text;
            switch (encoding)
            {
                case 0: text = Encoding.Latin1; break;
                case 3: text = Encoding.UTF8; break;
                default: text = encoding == 2 || (end - pos >= 2 && tag[pos] == 0xFE && tag[pos + 1] == 0xFF) ? Encoding.BigEndianUnicode : Encoding.Unicode; break;
            }
            return text.GetString(tag, pos, end - pos).TrimStart('\uFEFF').TrimEnd('\0');
        }
    }
}
