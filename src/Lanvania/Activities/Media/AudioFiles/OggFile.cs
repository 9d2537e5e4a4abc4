/*
 * Reads an Ogg stream into a list of pages, each holding its raw segment byte arrays. It then
 * searches those pages for a Vorbis comment header and pulls out the text of a comment that begins
 * with JSONCUES=. The constructor runs the steps in a fixed order: Parse fills Pages, GetCueJson
 * walks Pages and also records the vendor string in HeaderInfo, and the JSON found (or an empty
 * string) is passed to CuePoint to build CuePoints. A malformed length or header field in the
 * comment header raises an exception with a fixed message.
 */
using Lanvania.Framework.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lanvania.Activities.Media.AudioFiles
{
    public class OggFile : IAudioFile
    {
        /// <summary>
        /// Filled by Parse in stream order, and GetCueJson reads it, so it must be populated first.
        /// </summary>
        public List<OggPage> Pages;

        /// <summary>
        /// Empty string when no comment starts with JSONCUES=, so cue parsing then receives empty
        /// text.
        /// </summary>
        public string CueJson { get; private set; }

        public List<CuePoint> CuePoints { get; private set; }

        /// <summary>
        /// Set to the vendor string of the first comment header reached, and stays null if none is
        /// found.
        /// </summary>
        public string HeaderInfo { get; private set; }

        public OggFile(Stream stream)
        {
            Pages = new List<OggPage>();
            Parse(stream);
            CueJson = GetCueJson();
            CuePoints = CuePoint.ParseCuePointsFromJson(CueJson);
        }

        /// <summary>
        /// A packet type byte of 3 followed by "vorbis", the seven bytes that open a Vorbis comment
        /// header packet; GetCueJson compares it with the first seven bytes of each page's first
        /// segment.
        /// </summary>
        private byte[] vorbisV3 = { 0x03, (byte)'v', (byte)'o', (byte)'r', (byte)'b', (byte)'i', (byte)'s' }; //only version 3 is supported
        private void Parse(Stream stream)
        {
            if (stream.CanSeek)
            {
                // Rewinds so pages are read from the start even if the caller has already advanced
                // the stream; a non-seekable stream is read from its current position.
                stream.Seek(0, SeekOrigin.Begin);
            }

            while (stream.CanRead)
            {    
                // Each page must begin with the capture tag "OggS", and any other tag ends the
                // loop, which is how reading stops once the pages run out.
                string tag = stream.ReadTag();
                if (tag == "OggS")
                {
                    // read OGG-1 page header
                    OggPage page = new OggPage();
                    page.Version = stream.ReadUnsignedShortFromSingleByte();
                    page.PageType = stream.ReadUnsignedShortFromSingleByte();
                    page.GranulePosition = (int)stream.ReadLong(); //8 bytes; needs to be signed for -1 reserved value
                    page.SerialNumber = stream.ReadUnsignedInt();
                    page.PageSequenceNumber = stream.ReadUnsignedInt();
                    page.Checksum = stream.ReadUnsignedInt();
                    // The segment table holds one length byte per segment, so a page has 0 to 255
                    // segments of 0 to 255 bytes each.
                    ushort numberOfSegments = stream.ReadUnsignedShortFromSingleByte();
                    page.NumberOfSegments = numberOfSegments;
                    ushort[] segmentLengths = new ushort[numberOfSegments];
                    for (ushort segment = 0; segment < numberOfSegments; segment++)
                    {
                        ushort segmentLength = stream.ReadUnsignedShortFromSingleByte();
                        segmentLengths[segment] = segmentLength;
                    }
                    // The payload bytes follow the whole length table, so all lengths are read
                    // first and then each segment is read in the same order.
                    for (ushort segment = 0; segment < numberOfSegments; segment++)
                    {
                        byte[] segmentBytes = new byte[segmentLengths[segment]];
                        stream.Read(segmentBytes, 0, segmentBytes.Length);
                        OggPageSegment oggPageSegment = new OggPageSegment(segmentBytes);
                        page.Segments.Add(oggPageSegment);
                    }
                    Pages.Add(page);
                }
                else
                {
                    break;// if we're not getting OGG any more then we're at the end
                }
            }
        }

        public class OggPage
        {
            public ushort Version;
            public ushort PageType;
            public int GranulePosition;
            public uint SerialNumber;
            public uint PageSequenceNumber;
            public uint Checksum;
            public ushort NumberOfSegments;
            public List<OggPageSegment> Segments;

            public OggPage()
            {
                Segments = new List<OggPageSegment>();
            }

            /// <summary>
            /// Concatenates the segment bytes into one buffer sized at 255 bytes per segment, and
            /// bytes after the last copied segment stay zero. Example: segments of 30 and 10 bytes
            /// give a 510-byte array with data in the first 40.
            /// </summary>
            public byte[] GetWholePage()
            {
                byte[] ret = new byte[255 * Segments.Count];
                long offset = 0;
                for (int i = 0; i < Segments.Count; i++)
                {
                    Array.Copy(Segments[i].SegmentBytes, 0, ret, offset, Segments[i].SegmentBytes.LongLength);
                    offset += Segments[i].SegmentBytes.LongLength;
                }
                return ret;
            }
        }

        public class OggPageSegment
        {
            public byte[] SegmentBytes;

            public OggPageSegment()
            {
                SegmentBytes = new byte[] { };
            }

            public OggPageSegment(byte[] segment)
            {
                SegmentBytes = segment;
            }
        }
        /// <summary>
        /// Fields are read in this order, each step moving offset forward: the type byte, "vorbis",
        /// the vendor length and string, the comment count, then the length-prefixed comments.
        /// </summary>
        private string GetCueJson()
        {
            string cueJson = string.Empty;
            foreach (OggPage page in Pages)
            {
                if (page.Segments != null && page.Segments.Count > 0)
                {
                    // GetSubArray clamps to the segment's size, so a first segment shorter than
                    // seven bytes yields a shorter array and fails the length check in
                    // ByteArraysEqual instead of throwing.
                    if (ByteArraysEqual(GetSubArray(page.Segments[0].SegmentBytes, 7), vorbisV3))
                    {
                        byte[] headers = page.GetWholePage();
                        UTF8Encoding enc = new UTF8Encoding();
                        long offset = 0;
                        long length = 0;

                        //vorbishead
                        //byte headertype 0x03 for comment header
                        length = sizeof(byte);
                        byte[] blob = GetSubArray(headers, length, offset);
                        ushort headertype = blob[0];
                        if (headertype != 0x03)
                        {
                            throw new Exception("Invalid ogg vorbis format");
                        }
                        offset += length;

                        //vorbis string 'vorbis'
                        length = 6; //len("vorbis")
                        blob = GetSubArray(headers, length, offset);
                        string vorbis = enc.GetString(blob, 0, blob.Length);
                        // The text is lowercased, so a capitalized "Vorbis" is accepted too.
                        if (vorbis.ToLower() != "vorbis")
                        {
                            throw new Exception("Invalid ogg vorbis format");
                        }
                        offset += length;

                        //vendor length (uint)
                        length = sizeof(uint);
                        EnsureAvailable(headers, length, offset);
                        blob = GetSubArray(headers, length, offset);
                        // BitConverter decodes in the host's byte order, which matches the
                        // little-endian Vorbis length fields on little-endian machines.
                        uint vendornamelength = BitConverter.ToUInt32(blob, 0);
                        offset += length;

                        //vendor description
                        length = vendornamelength;
                        EnsureAvailable(headers, length, offset);
                        blob = GetSubArray(headers, length, offset);
                        string vendor = enc.GetString(blob, 0, blob.Length);
                        HeaderInfo = vendor;
                        offset += length;

                        //comment list length (uint)
                        length = sizeof(uint);
                        EnsureAvailable(headers, length, offset);
                        blob = GetSubArray(headers, length, offset);
                        uint comments = BitConverter.ToUInt32(blob, 0);
                        offset += length;
                        // Every comment needs at least a four-byte length prefix, so the count
                        // cannot exceed the remaining bytes divided by four. With 40 bytes left, a
                        // count above 10 is rejected before the loop.
                        if (comments > (headers.Length - offset) / sizeof(uint))
                        {
                            throw new Exception("Invalid ogg vorbis format");
                        }

                        //comment list
                        for (uint i = 0; i < comments; i++)
                        {
                            length = sizeof(uint);
                            EnsureAvailable(headers, length, offset);
                            blob = GetSubArray(headers, length, offset);
                            uint commentlength = BitConverter.ToUInt32(blob, 0);
                            offset += length;

                            length = commentlength;
                            EnsureAvailable(headers, length, offset);
                            blob = GetSubArray(headers, length, offset);
                            string comment = enc.GetString(blob, 0, blob.Length);
                            offset += length;

                            // Only the first JSONCUES= comment counts, and returning here skips
                            // the remaining comments and pages.
                            if (comment.StartsWith("JSONCUES="))
                            {
                                // Drops the nine characters of the JSONCUES= prefix.
                                cueJson = comment.Substring(9);
                                return cueJson;
                            }
                        }
                    }
                }
            }

            return cueJson;
        }

        /// <summary>
        /// Compares length with the bytes left after sourceOffset instead of adding the two, so a
        /// huge length read from the file fails here and not in the copy. Example: with a 100-byte
        /// source, offset 96 and length 8 throw because only 4 bytes remain.
        /// </summary>
        private static void EnsureAvailable(byte[] source, long length, long sourceOffset)
        {
            if (length < 0 || sourceOffset < 0 || sourceOffset > source.Length || length > source.Length - sourceOffset)
            {
                throw new Exception("Invalid ogg vorbis format");
            }
        }

        /// <summary>
        /// Copies length bytes starting at sourceOffset. Length is clamped only to the size of the
        /// whole source, not to what remains after the offset, so the length-prefixed reads in
        /// GetCueJson call EnsureAvailable first.
        /// </summary>
        private static byte[] GetSubArray(byte[] source, long length, long sourceOffset = 0)
        {
            if (source.Length < length)
            {
                length = source.Length;
            }
            byte[] subArray = new byte[length];
            Array.Copy(source, (int)sourceOffset, subArray, 0, (int)length);
            return subArray;
        }

        /// <summary>
        /// True only when both arrays have the same length and equal bytes at every index.
        /// </summary>
        static bool ByteArraysEqual(byte[] b1, byte[] b2)
        {
            // Validate buffers are the same length.
            // This also ensures that the count does not exceed the length of either buffer.  
            if (b1.Length == b2.Length)
            {
                for (int i = 0; i < b1.Length; i++)
                {
                    if (b1[i] != b2[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
