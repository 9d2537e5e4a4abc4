/*
 * Holds every avatar setting as a plain property: ten colors, two thickness floats and seven int
 * ids. The parameterless constructor leaves every property at its default, and the copy
 * constructor takes each property from another instance.
 */
using Lanvania.Common;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The avatar as stored in the student data.
    /// </summary>
    public class AvatarDataSerializable
    {
        public AvatarDataSerializable()
        {
        }

        /// <summary>
        /// source must not be null, because the first read dereferences it. Any property added to
        /// the class must also be copied here, or copies silently keep that property's default.
        /// Because ShirtType and PantsType are ints here, they need a cast wherever the enum form
        /// is used.
        /// </summary>
        public AvatarDataSerializable(AvatarDataSerializable source)
        {
            SkinColor = source.SkinColor;
            HairColor = source.HairColor;
            EyeColor = source.EyeColor;
            ShirtColor = source.ShirtColor;
            ShirtColor2 = source.ShirtColor2;
            PantsColor = source.PantsColor;
            PantsColor2 = source.PantsColor2;
            ShoeColor = source.ShoeColor;
            HatColor = source.HatColor;
            HatColor2 = source.HatColor2;
            BodyThickness = source.BodyThickness;
            PantsThickness = source.PantsThickness;
            ShirtType = source.ShirtType;
            PantsType = source.PantsType;
            ShirtPattern = source.ShirtPattern;
            PantsPattern = source.PantsPattern;
            Hair = source.Hair;
            Glasses = source.Glasses;
            Logo = source.Logo;
        }

        public Color SkinColor { get; set; }
        public Color HairColor { get; set; }
        public Color EyeColor { get; set; }
        public Color ShirtColor { get; set; }
        public Color ShirtColor2 { get; set; }
        public Color PantsColor { get; set; }
        public Color PantsColor2 { get; set; }
        public Color ShoeColor { get; set; }
        public Color HatColor { get; set; }
        public Color HatColor2 { get; set; }
        public float BodyThickness { get; set; }
        public float PantsThickness { get; set; }
        public int ShirtType { get; set; }
        public int PantsType { get; set; }
        public int ShirtPattern { get; set; }
        public int PantsPattern { get; set; }
        public int Hair { get; set; }
        public int Glasses { get; set; }
        public int Logo { get; set; }
    }
}
