/*
 * Compares colours by all four channels and hashes them as one base-256 number.
 */
using Newtonsoft.Json;

namespace Lanvania.Common
{
    /// <summary>
    /// An RGBA colour with 0-255 channels.
    /// </summary>
    public struct Color
    {
        /// <summary>
        /// Three channels give an opaque colour: alpha defaults to 255.
        /// </summary>
        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        /// <summary>
        /// Json.NET builds colours through this constructor, since the channel setters are private.
        /// </summary>
        [JsonConstructor]
        public Color(int r, int g, int b, int a) : this()
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public int R { get; private set; }
        public int G { get; private set; }
        public int B { get; private set; }
        public int A { get; private set; }

        public static bool operator ==(Color left, Color right)
        {
            return left.R == right.R && left.G == right.G && left.B == right.B && left.A == right.A;
        }

        public static bool operator !=(Color left, Color right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Color && this == (Color)obj;
        }

        public override int GetHashCode()
        {
            // Packs the channels as base-256 digits: RGBA(1, 2, 3, 4) hashes to
            // ((1*256+2)*256+3)*256+4 = 16909060.
            return ((R * 256 + G) * 256 + B) * 256 + A;
        }

        public override string ToString()
        {
            return "RGBA(" + R + ", " + G + ", " + B + ", " + A + ")";
        }
    }
}
