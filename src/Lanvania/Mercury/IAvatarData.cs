/*
 * Contract for the editable avatar, with one settable property per field of
 * AvatarDataSerializable. Each property has a matching Set event whose args fit its kind:
 * ColorEventArgs for colors, IDEventArgs for ids and FloatEventArgs for thicknesses.
 * CurrentAvatarData and DefaultAvatarData give the avatar in the serializable form, which
 * SetAvatar accepts back.
 */
using System;
using Lanvania.Common;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The avatar being edited. Each XxxSet event calls a new subscriber at once with the current value.
    /// </summary>
    public interface IAvatarData
    {
        /// <summary>
        /// An Action with no arguments, so a listener learns only that something changed, not what
        /// changed.
        /// </summary>
        event Action AvatarChanged;
        event EventHandler<ColorEventArgs> SkinColorSet;
        event EventHandler<ColorEventArgs> HairColorSet;
        event EventHandler<ColorEventArgs> EyeColorSet;
        event EventHandler<ColorEventArgs> ShirtColorSet;
        event EventHandler<ColorEventArgs> ShirtColor2Set;
        event EventHandler<ColorEventArgs> PantsColorSet;
        event EventHandler<ColorEventArgs> PantsColor2Set;
        event EventHandler<ColorEventArgs> ShoeColorSet;
        event EventHandler<ColorEventArgs> HatColorSet;
        event EventHandler<ColorEventArgs> HatColor2Set;
        event EventHandler<IDEventArgs> ShirtPatternSet;
        event EventHandler<IDEventArgs> PantsPatternSet;
        event EventHandler<IDEventArgs> ShirtTypeSet;
        event EventHandler<IDEventArgs> PantsTypeSet;
        event EventHandler<IDEventArgs> HairSet;
        event EventHandler<IDEventArgs> GlassesSet;
        event EventHandler<IDEventArgs> LogoSet;
        event EventHandler<FloatEventArgs> BodyThicknessSet;
        event EventHandler<FloatEventArgs> PantsThicknessSet;

        Color SkinColor { get; set; }
        Color HairColor { get; set; }
        Color EyeColor { get; set; }
        Color ShirtColor { get; set; }
        Color ShirtColor2 { get; set; }
        Color PantsColor { get; set; }
        Color PantsColor2 { get; set; }
        Color ShoeColor { get; set; }
        Color HatColor { get; set; }
        Color HatColor2 { get; set; }
        float BodyThickness { get; set; }
        float PantsThickness { get; set; }
        /// <summary>
        /// These two are enums here but ints in AvatarDataSerializable, so moving between the two
        /// forms needs a cast.
        /// </summary>
        ShirtType ShirtType { get; set; }
        PantsType PantsType { get; set; }
        int ShirtPattern { get; set; }
        int PantsPattern { get; set; }
        int Hair { get; set; }
        int Glasses { get; set; }
        int Logo { get; set; }

        /// <summary>
        /// Both return AvatarDataSerializable, whose copy constructor can duplicate the result
        /// before it is edited.
        /// </summary>
        AvatarDataSerializable CurrentAvatarData { get; }
        AvatarDataSerializable DefaultAvatarData { get; }

        /// <summary>Shows the given avatar, or the default one for null.</summary>
        void SetAvatar(AvatarDataSerializable data);
    }
}
