// Stands in for the media servers: GET /media/<path> answers the file <path> under the data folder's "media/".
// An Ogg file that is not there but has "<path>.json" beside it ({"Length": seconds, "cues": [...]}) is built as a
// silent Ogg Vorbis stream: identification header (22050 Hz, mono), a comment header carrying the JSON as
// "JSONCUES=", and a last page whose granule position gives the length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public static class Media
    {
        private const int Rate = 22050;

        public static void Handle(Exchange exchange)
        {
            var relative = exchange.Path.Substring("/media/".Length);
            var file = exchange.Data(Path.Combine("media", relative));
            exchange.ContentType = "application/octet-stream";
            if (File.Exists(file))
            {
                exchange.Reply = File.ReadAllBytes(file);
            }
            else if (file.EndsWith(".ogg") && File.Exists(file + ".json"))
            {
                exchange.Reply = Ogg(File.ReadAllText(file + ".json"));
            }
            else
            {
                exchange.Status = 404;
            }
        }

        public static byte[] Ogg(string cueJson)
        {
            var length = (double?)JObject.Parse(cueJson)["Length"] ?? 1.0;
            var ident = new MemoryStream();
            var w = new BinaryWriter(ident);
            w.Write((byte)1); w.Write(Encoding.ASCII.GetBytes("vorbis")); w.Write(0); w.Write((byte)1); w.Write(Rate);
            w.Write(0); w.Write(0); w.Write(0); w.Write((byte)0xB8); w.Write((byte)1);
            var comments = new[] { "ENCODER=stand-in", "JSONCUES=" + cueJson };
            var comment = new MemoryStream();
            w = new BinaryWriter(comment);
            var vendor = Encoding.UTF8.GetBytes("stand-in");
            w.Write((byte)3); w.Write(Encoding.ASCII.GetBytes("vorbis")); w.Write(vendor.Length); w.Write(vendor);
            w.Write(comments.Length);
            foreach (var c in comments.Select(Encoding.UTF8.GetBytes)) { w.Write(c.Length); w.Write(c); }
            w.Write((byte)1);
            var setup = new byte[] { 5, (byte)'v', (byte)'o', (byte)'r', (byte)'b', (byte)'i', (byte)'s', 0 };
            var result = new MemoryStream();
            result.Write(Page(2, 0, 0, ident.ToArray()));
            result.Write(Page(0, 0, 1, comment.ToArray(), setup));
            result.Write(Page(4, (long)(length * Rate), 2, new byte[20]));
            return result.ToArray();
        }

        private static byte[] Page(byte type, long granule, uint sequence, params byte[][] packets)
        {
            var lacing = new List<byte>();
            foreach (var p in packets)
            {
                for (int n = p.Length; ; n -= 255)
                {
                    lacing.Add((byte)Math.Min(n, 255));
                    if (n < 255) break;
                }
            }
            var page = new MemoryStream();
            var w = new BinaryWriter(page);
            w.Write(Encoding.ASCII.GetBytes("OggS")); w.Write((byte)0); w.Write(type); w.Write(granule);
            w.Write(1u); w.Write(sequence); w.Write(0u); w.Write((byte)lacing.Count); w.Write(lacing.ToArray());
            foreach (var p in packets) w.Write(p);
            return page.ToArray();
        }
    }
}
