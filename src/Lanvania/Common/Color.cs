namespace Lanvania.Common
{
    /// <summary>
    /// An RGBA colour with 0-255 channels.
    /// </summary>
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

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

        public override string ToString()
        {
            return "RGBA(" + R + ", " + G + ", " + B + ", " + A + ")";
        }
    }
}
