/*
 * Builds Ogg Vorbis and ID3-tagged MP3 files byte by byte in memory and checks what the audio file
 * readers take from them, mainly cue points from embedded JSON. It then covers CuePoint JSON
 * parsing, the http to https media server URL rewrite and site code parsing. Page, Lace, Le and
 * Bytes are the small builders that Ogg and Id3 compose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Lanvania.Activities.Media;
using Lanvania.Activities.Media.AudioFiles;
using Lanvania.Common;
using Lanvania.Framework.ServerCommunication;
using Xunit;

namespace Game.Tests
{
    /// <summary>Audio cue points from Ogg and MP3 files, the https media URL rewrite and site codes.</summary>
    public class MediaFilesTests
    {
        /// <summary>
        /// A letter followed by ~ comes back as one accented letter, and times in seconds come back
        /// as whole milliseconds: "an~o" at 0.5 reads as "año" at 500.
        /// </summary>
        private const string Cues = "{\"cues\":[{\"Name\":\"an~o\",\"Time\":0.5},{\"Name\":\"b\",\"Time\":1.25}]}";

        /// <summary>
        /// Writes one Ogg page: capture pattern, version 0, header type flag, 64-bit granule
        /// position, serial 1234, page sequence, a checksum of 0, the segment count, one length
        /// byte per segment, then the data. BinaryWriter writes numbers little-endian, and the
        /// single count byte caps a page at 255 segments.
        /// </summary>
        private static byte[] Page(byte type, long granule, uint seq, IEnumerable<byte[]> segments)
        {
            var segs = segments.ToList();
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("OggS"));
            w.Write((byte)0);
            w.Write(type);
            w.Write(granule);
            w.Write(1234u);
            w.Write(seq);
            w.Write(0u);
            w.Write((byte)segs.Count);
            foreach (var s in segs) w.Write((byte)s.Length);
            foreach (var s in segs) w.Write(s);
            return ms.ToArray();
        }

        /// <summary>
        /// Ogg lacing cuts a packet into 255-byte segments. When the length is a multiple of 255,
        /// zero included, an empty segment marks the packet's end. So 300 bytes gives 255 and 45,
        /// and 255 bytes gives 255 and 0.
        /// </summary>
        private static IEnumerable<byte[]> Lace(byte[] packet)
        {
            for (int i = 0; i < packet.Length; i += 255) yield return packet.Skip(i).Take(255).ToArray();
            if (packet.Length % 255 == 0) yield return new byte[0];
        }

        private static byte[] Le(uint v) { return BitConverter.GetBytes(v); }

        private static byte[] Bytes(params object[] parts)
        {
            // Each part must be a byte array or a string, and strings are written as UTF-8.
            return parts.SelectMany(p => p as byte[] ?? Encoding.UTF8.GetBytes((string)p)).ToArray();
        }

        /// <summary>An Ogg Vorbis file of 3 pages: identification, comment + setup, audio.</summary>
        private static byte[] Ogg(uint commentCount, params string[] comments)
        {
            // Each comment is a 32-bit length followed by its UTF-8 text. The count is written
            // separately so it can disagree with the list. The comment packet holds type 3, the
            // vendor, the count, the list and a framing byte of 1.
            var list = Bytes(comments.Select(c => Bytes(Le((uint)Encoding.UTF8.GetByteCount(c)), c)).ToArray<object>());
            var comment = Bytes(new byte[] { 3 }, "vorbis", Le(10), "TestVendor", Le(commentCount), list, new byte[] { 1 });
            // Page flags 2 and 4 mark the beginning and end of the stream. The identification
            // packet has its own page, the comment and setup packets share the second, and the
            // audio page carries granule -1.
            return Bytes(Page(2, 0, 0, Lace(Bytes(new byte[] { 1 }, "vorbis", new byte[23]))),
                Page(0, 0, 1, Lace(comment).Concat(Lace(Bytes(new byte[] { 5 }, "vorbis", new byte[10])))),
                Page(4, -1, 2, new[] { new byte[20] }));
        }

        [Fact]
        public void OggCommentHeaderGivesTheCuePoints()
        {
            var file = (OggFile)IAudioFileCreator.Create(new MemoryStream(Ogg(2, "TITLE=x", "JSONCUES=" + Cues)), CompressionType.OGG);
            Assert.Equal(3, file.Pages.Count);
            Assert.Equal(-1, file.Pages[2].GranulePosition);
            Assert.Equal("TestVendor", file.HeaderInfo);
            Assert.Equal(Cues, file.CueJson);
            Assert.Equal(new[] { "año:500", "b:1250" }, file.CuePoints.Select(c => c.Name + ":" + c.Time));
        }

        [Fact]
        public void OggWithoutCuesOrWithABadCommentCount()
        {
            Assert.Empty(new OggFile(new MemoryStream(Ogg(1, "TITLE=x"))).CuePoints);
            // A count of 1000 with only one comment present makes the reader throw.
            var e = Assert.Throws<Exception>(() => new OggFile(new MemoryStream(Ogg(1000, "TITLE=x"))));
            Assert.Equal("Invalid ogg vorbis format", e.Message);
            Assert.Null(IAudioFileCreator.Create(null, CompressionType.OGG));
        }

        /// <summary>
        /// The tag size is syncsafe, 7 bits per byte: 10 bytes of frame header, plus the USLT body,
        /// plus 16 padding bytes. A size of 200 is written 0, 0, 1, 72, and only sizes below 16384
        /// fit in the two low bytes. Padding and four audio bytes follow the frame.
        /// </summary>
        private static byte[] Id3(byte version, byte[] frameSize, byte[] uslt)
        {
            int size = 10 + uslt.Length + 16;
            var syncSafe = new byte[] { 0, 0, (byte)(size >> 7), (byte)(size & 0x7f) };
            var frame = Bytes("USLT", frameSize, new byte[2], uslt);
            return Bytes("ID3", new byte[] { version, 0, 0 }, syncSafe, frame, new byte[16], new byte[] { 0xFF, 0xFB, 0x90, 0 });
        }

        [Fact]
        public void Mp3LyricsFrameGivesTheCuePoints()
        {
            // Encoding 3 is UTF-8, followed by the language, a null-ended descriptor and the text.
            // A v2.3 frame size is a plain big-endian number, so one low byte is enough while the
            // body is under 256 bytes.
            var utf8 = Bytes(new byte[] { 3 }, "eng", "cues\0", Cues);
            var v23 = Id3(3, new byte[] { 0, 0, 0, (byte)utf8.Length }, utf8);
            var file = IAudioFileCreator.Create(new MemoryStream(v23), CompressionType.MP3);
            Assert.Equal(Cues, file.CueJson);
            Assert.Equal(new[] { "año:500", "b:1250" }, file.CuePoints.Select(c => c.Name + ":" + c.Time));

            // Encoding 1 is UTF-16 with a byte order mark on each string, and the descriptor ends
            // in a two-byte null. v2.4 frame sizes are syncsafe, hence the 7-bit split.
            var utf16 = Bytes(new byte[] { 1 }, "eng", Encoding.Unicode.GetPreamble(), Encoding.Unicode.GetBytes("d\0"),
                Encoding.Unicode.GetPreamble(), Encoding.Unicode.GetBytes(Cues));
            var v24 = Id3(4, new byte[] { 0, 0, (byte)(utf16.Length >> 7), (byte)(utf16.Length & 0x7f) }, utf16);
            Assert.Equal(2, new Mp3File(new MemoryStream(v24)).CuePoints.Count);

            var untagged = new Mp3File(new MemoryStream(new byte[] { 0xFF, 0xFB, 0x90, 0, 0, 0, 0, 0, 0, 0, 0 }));
            Assert.Equal("", untagged.CueJson);
            Assert.Empty(untagged.CuePoints);
        }

        [Fact]
        public void CueParsingTruncatesToMillisecondsAndStopsAtABadEntry()
        {
            // 1.2345 s becomes 1234, truncated, and the string "2.5" is read as 2500. The entry
            // without a Name ends parsing, so c after it is dropped.
            var cues = CuePoint.ParseCuePointsFromJson("{\"cues\":[{\"Name\":\"u~\",\"Time\":1.2345},{\"Name\":\"s\",\"Time\":\"2.5\"},{\"Time\":3},{\"Name\":\"c\",\"Time\":4}]}");
            Assert.Equal(new[] { "ü:1234", "s:2500" }, cues.Select(c => c.Name + ":" + c.Time));
            Assert.Empty(CuePoint.ParseCuePointsFromJson("[1,2]"));
        }

        [Fact]
        public void MediaServerUrlsAreRewrittenToHttps()
        {
            var converter = new MediaServerUrlConverter();
            // IPv4 and dotted hosts get their dots turned into dashes under a fixed media domain,
            // with port 443 and the path kept. A bare name just gets the domain. A host with
            // capitals only changes scheme, https passes through, and text that is no URL throws.
            Assert.Equal("https://10-1-2-3.contosomedia.example:443/media/", converter.ConvertHttpMediaServerToHttps("http://10.1.2.3:8080/media/"));
            Assert.Equal("https://10-1-2-3.contosomedia.example:443/", converter.ConvertHttpMediaServerToHttps("http://10.1.2.3:8080/"));
            Assert.Equal("https://10-1-2-3.contosomedia.example:443/media-files/", converter.ConvertHttpMediaServerToHttps("http://10.1.2.3/media-files/"));
            Assert.Equal("https://media-school-org.contosomedia.example:443/media/", converter.ConvertHttpMediaServerToHttps("http://media.school.org:8080/media/"));
            Assert.Equal("https://mediaserver.contosomedia.example:443/media/", converter.ConvertHttpMediaServerToHttps("http://mediaserver:8080/media/"));
            Assert.Equal("https://Media.School.org/media/", converter.ConvertHttpMediaServerToHttps("http://Media.School.org/media/"));
            Assert.Equal("https://x.example/", converter.ConvertHttpMediaServerToHttps("https://x.example/"));
            Assert.Throws<ArgumentException>(() => converter.ConvertHttpMediaServerToHttps("foo bar"));
        }

        [Fact]
        public void SiteCodesCarryAnOptionalEnvironmentPrefix()
        {
            var info = SiteCodeInfo.Parse("abc@qa");
            Assert.Equal("abc", info.SiteCode);
            Assert.Equal("qa", info.EnvironmentPrefix);
            Assert.Equal("abc@qa", info.ToString());
            // An empty prefix is dropped when printed, and more than one @ throws.
            Assert.Equal("abc", SiteCodeInfo.Parse("abc@").ToString());
            Assert.Throws<ArgumentException>(() => SiteCodeInfo.Parse("a@b@c"));
        }
    }
}
