/*
 * Holds an avatar's look: colors, clothing types, pattern and accessory ids, and thicknesses. It
 * loads saved values from student data and saves the current ones when the lets-go button fires.
 * The constructor applies defaults at once, attaches DataReceived, requests the saved record, and
 * a successful load replaces the state through SetAvatar. Property setters, loads and resets all
 * go through SetAvatar into SetAllProperties, which writes the backing fields, raises a per-part
 * event for each part that differs, and then raises AvatarChanged. Every public event calls a
 * handler with the current value as soon as it is added, so late subscribers start in sync.
 */
using System;
using Lanvania.Common;
using Lanvania.Mercury.Utility;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Newtonsoft.Json;
using Uniject.Impl;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Getters read the private backing fields, while CurrentAvatarData is the object that setters
    /// edit and that gets saved; SetAllProperties keeps the two in step.
    /// </summary>
    public class AvatarData : IAvatarData
    {
        private IStudentDataProvider _studentDataProvider;
        private ILetsGoButton _letsGoButton;
        /// <summary>
        /// Used for the debug line on save and the error logged when a stored record cannot be
        /// read.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Backing fields returned by the getters. They start at their type defaults (0 for the
        /// ints and floats) until the constructor's SetAvatar(null) runs. Only SetAllProperties
        /// writes them, so a setter's new value shows in its getter only after SetAvatar has
        /// finished.
        /// </summary>
        private Color _skinColor;
        private Color _hairColor;
        private Color _eyeColor;
        private Color _shirtColor;
        private Color _shirtColor2;
        private Color _pantsColor;
        private Color _pantsColor2;
        private float _bodyThickness;
        private ShirtType _shirtType;
        private int _shirtPattern;
        private PantsType _pantsType;
        private int _pantsPattern;
        private int _hair;
        private int _glasses;
        private int _logo;
        private Color _shoeColor;
        private Color _hatColor;
        private Color _hatColor2;
        private float _pantsThickness;

        /// <summary>
        /// Baseline avatar, used when SetAvatar gets null and when a stored record fails to
        /// deserialize. Enum-valued parts are kept as ints, as AvatarDataSerializable holds them,
        /// and are cast back in SetAllProperties.
        /// </summary>
        private readonly AvatarDataSerializable _defaults = new AvatarDataSerializable
        {
            SkinColor = new Color(123, 100, 78),
            HairColor = Colors.White,
            EyeColor = new Color(120, 124, 125),
            ShirtColor = Colors.White,
            ShirtColor2 = Colors.Black,
            PantsColor = Colors.White,
            PantsColor2 = Colors.Black,
            BodyThickness = 0.5f,
            ShirtType = (int)ShirtType.Tshirt,
            ShirtPattern = 13,
            PantsType = (int)PantsType.Shorts,
            PantsPattern = 13,
            Hair = 1,
            Glasses = 1,
            Logo = 74,
            ShoeColor = Colors.Black,
            HatColor = Colors.White,
            HatColor2 = Colors.Black,
            PantsThickness = 1
        };

        /// <summary>
        /// Order matters here. Defaults are applied before anything can observe the object, and
        /// DataReceived is attached before GetValueAsync so a completion is not missed. The save
        /// trigger is wired last.
        /// </summary>
        public AvatarData(ILogger logger, IStudentDataProvider studentDataProvider, ILetsGoButton letsGoButton)
        {
            _logger = logger;

            _studentDataProvider = studentDataProvider;

            _letsGoButton = letsGoButton;
            // Applies a new AvatarDataSerializable built from _defaults while the fields still
            // hold type defaults. For example, _hair goes from 0 to 1 and _pantsThickness from 0
            // to 1, so those parts are written and their events raised.
            SetAvatar(null);

            _studentDataProvider.OnGetValueCompleted += DataReceived;

            // The answer comes back through OnGetValueCompleted into DataReceived; until then the
            // avatar shows the defaults.
            _studentDataProvider.GetValueAsync(StudentDataKey.AvatarData.ToString());

            // Each lets-go press stores CurrentAvatarData through SaveToStudentData.
            _letsGoButton.OnLetsGo += LetsGo;
        }

        #region Actions and Events

        // To align with how our observer system would handle things, we put + and - implementation in these event accessors. 

        private event Action _avatarChanged;
        /// <summary>
        /// Adding a handler calls it once before attaching it, so it starts from the current state.
        /// A null handler fails on add, and a handler that throws here is never attached. Removing
        /// does not call it.
        /// </summary>
        public event Action AvatarChanged
        {
            add
            {
                value();
                _avatarChanged += value;
            }
            remove
            {
                _avatarChanged -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _skinColorSet;
        /// <summary>
        /// Same replay-on-add pattern as AvatarChanged: the new handler gets the current skin color
        /// with a null sender, then joins the invocation list. The part events below follow this
        /// pattern, each with its own field and event args type.
        /// </summary>
        public event EventHandler<ColorEventArgs> SkinColorSet
        {
            add
            {
                value(null, new ColorEventArgs(_skinColor.ToUnityColor()));
                _skinColorSet += value;
            }
            remove
            {
                _skinColorSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _hairColorSet;
        public event EventHandler<ColorEventArgs> HairColorSet
        {
            add
            {
                value(null, new ColorEventArgs(_hairColor.ToUnityColor()));
                _hairColorSet += value;
            }
            remove
            {
                _hairColorSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _eyeColorSet;
        public event EventHandler<ColorEventArgs> EyeColorSet
        {
            add
            {
                value(null, new ColorEventArgs(_eyeColor.ToUnityColor()));
                _eyeColorSet += value;
            }
            remove
            {
                _eyeColorSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _shirtColorSet;
        public event EventHandler<ColorEventArgs> ShirtColorSet
        {
            add
            {
                value(null, new ColorEventArgs(_shirtColor.ToUnityColor()));
                _shirtColorSet += value;
            }
            remove
            {
                _shirtColorSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _shirtColor2Set;
        public event EventHandler<ColorEventArgs> ShirtColor2Set
        {
            add
            {
                // Second colors of two-tone parts are tagged TwoToneColorType.Color2 so handlers
                // can tell them from the first color, which is sent without that argument.
                value(null, new ColorEventArgs(_shirtColor2.ToUnityColor(), TwoToneColorType.Color2));
                _shirtColor2Set += value;
            }
            remove
            {
                _shirtColor2Set -= value;
            }
        }

        /// <summary>
        /// Patterns, types, hair, glasses and logo are sent as integer ids through IDEventArgs.
        /// </summary>
        private event EventHandler<IDEventArgs> _shirtPatternSet;
        public event EventHandler<IDEventArgs> ShirtPatternSet
        {
            add
            {
                value(null, new IDEventArgs(_shirtPattern));
                _shirtPatternSet += value;
            }
            remove
            {
                _shirtPatternSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _pantsColorSet;
        public event EventHandler<ColorEventArgs> PantsColorSet
        {
            add
            {
                value(null, new ColorEventArgs(_pantsColor.ToUnityColor()));
                _pantsColorSet += value;
            }
            remove
            {
                _pantsColorSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _pantsColor2Set;
        public event EventHandler<ColorEventArgs> PantsColor2Set
        {
            add
            {
                value(null, new ColorEventArgs(_pantsColor2.ToUnityColor(), TwoToneColorType.Color2));
                _pantsColor2Set += value;
            }
            remove
            {
                _pantsColor2Set -= value;
            }
        }

        private event EventHandler<IDEventArgs> _pantsPatternSet;
        public event EventHandler<IDEventArgs> PantsPatternSet
        {
            add
            {
                value(null, new IDEventArgs(_pantsPattern));
                _pantsPatternSet += value;
            }
            remove
            {
                _pantsPatternSet -= value;
            }
        }

        private event EventHandler<FloatEventArgs> _bodyThicknessSet;

        public event EventHandler<FloatEventArgs> BodyThicknessSet
        {
            add
            {
                // Thickness parts are sent as FloatEventArgs carrying the raw field value.
                value(null,new FloatEventArgs( _bodyThickness));
                _bodyThicknessSet += value;
            }
            remove
            {
                _bodyThicknessSet -= value;
            }
        }

        private event EventHandler<IDEventArgs> _shirtTypeSet;
        public event EventHandler<IDEventArgs> ShirtTypeSet
        {
            add
            {
                // The enum goes out as its int value, matching how AvatarDataSerializable stores
                // it.
                value(null, new IDEventArgs((int)_shirtType));
                _shirtTypeSet += value;
            }
            remove
            {
                _shirtTypeSet -= value;
            }
        }

        private event EventHandler<IDEventArgs> _pantsTypeSet;
        public event EventHandler<IDEventArgs> PantsTypeSet
        {
            add
            {
                value(null, new IDEventArgs((int)_pantsType));
                _pantsTypeSet += value;
            }
            remove
            {
                _pantsTypeSet -= value;
            }
        }

        private event EventHandler<IDEventArgs> _hairSet;
        public event EventHandler<IDEventArgs> HairSet
        {
            add
            {
                value(null,new IDEventArgs(_hair));
                _hairSet += value;
            }
            remove
            {
                _hairSet -= value;
            }
        }

        private event EventHandler<IDEventArgs> _glassesSet;
        public event EventHandler<IDEventArgs> GlassesSet
        {
            add
            {
                value(null, new IDEventArgs(_glasses));
                _glassesSet += value;
            }
            remove
            {
                _glassesSet -= value;
            }
        }

        private event EventHandler<IDEventArgs> _logoSet;
        public event EventHandler<IDEventArgs> LogoSet
        {
            add
            {
                value(null, new IDEventArgs(_logo));
                _logoSet += value;
            }
            remove
            {
                _logoSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _shoeColorSet;
        public event EventHandler<ColorEventArgs> ShoeColorSet
        {
            add
            {
                value(null, new ColorEventArgs(_shoeColor.ToUnityColor()));
                _shoeColorSet += value;
            }
            remove
            {
                _shoeColorSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _hatColorSet;
        public event EventHandler<ColorEventArgs> HatColorSet
        {
            add
            {
                value(null, new ColorEventArgs(_hatColor.ToUnityColor()));
                _hatColorSet += value;
            }
            remove
            {
                _hatColorSet -= value;
            }
        }

        private event EventHandler<ColorEventArgs> _hatColor2Set;
        public event EventHandler<ColorEventArgs> HatColor2Set
        {
            add
            {
                value(null, new ColorEventArgs(_hatColor2.ToUnityColor(), TwoToneColorType.Color2));
                _hatColor2Set += value;
            }
            remove
            {
                _hatColor2Set -= value;
            }
        }

        private event EventHandler<FloatEventArgs> _pantsThicknessSet;
        public event EventHandler<FloatEventArgs> PantsThicknessSet
        {
            add
            {
                value(null, new FloatEventArgs(_pantsThickness));
                _pantsThicknessSet += value;
            }
            remove
            {
                _pantsThicknessSet -= value;
            }
        }

#endregion


        /// <summary>
        /// Only SetAvatar assigns this, and it is not null after construction. Setters edit this
        /// object in place and hand it back to SetAvatar, and SaveToStudentData stores it as it
        /// stands.
        /// </summary>
        public AvatarDataSerializable CurrentAvatarData { get; private set; }
        /// <summary>
        /// Returns the _defaults instance itself rather than a new object, so changes made through
        /// it alter what SetAvatar(null) and the deserialization fallback start from.
        /// </summary>
        public AvatarDataSerializable DefaultAvatarData { get { return _defaults; } }

        //This next set of properties wraps the above events in a way that allows for using the existing UI updating system.

        public Color SkinColor
        {
            get { return _skinColor; }
            // Colors have no equality check. Each assignment edits CurrentAvatarData and raises
            // SkinColorSet with the new value. SetAvatar then writes _skinColor, and because the
            // field still holds the old value at that point, SetAllProperties raises the event
            // again for a changed color before raising AvatarChanged.
            set
            {
                CurrentAvatarData.SkinColor = value;
                _skinColorSet.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor()));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color HairColor
        {
            get { return _hairColor; }
            set
            {
                CurrentAvatarData.HairColor = value;
                _hairColorSet.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor()));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color EyeColor
        {
            get { return _eyeColor; }
            set
            {
                CurrentAvatarData.EyeColor = value;
                _eyeColorSet.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor()));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color ShirtColor
        {
            get { return _shirtColor; }
            set
            {
                CurrentAvatarData.ShirtColor = value;
                _shirtColorSet.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor()));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color ShirtColor2
        {
            get { return _shirtColor2; }
            set
            {
                CurrentAvatarData.ShirtColor2 = value;
                // Same flow as SkinColor, with the Color2 tag so handlers update the second tone.
                _shirtColor2Set.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor(), TwoToneColorType.Color2));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color PantsColor
        {
            get { return _pantsColor; }
            set
            {
                CurrentAvatarData.PantsColor = value;
                _pantsColorSet.RaiseEvent(null,new ColorEventArgs(value.ToUnityColor()));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color PantsColor2
        {
            get { return _pantsColor2; }
            set
            {
                CurrentAvatarData.PantsColor2 = value;
                _pantsColor2Set.RaiseEvent(null, new ColorEventArgs( value.ToUnityColor(), TwoToneColorType.Color2));
                SetAvatar(CurrentAvatarData);
            }
        }


        public float BodyThickness
        {
            get { return _bodyThickness; }
            set
            {
                // Float parts return early when Utilities.ApproximatelyEqual treats the new value
                // as the current one, so near-equal values raise nothing and leave
                // CurrentAvatarData untouched.
                if (Utilities.ApproximatelyEqual(_bodyThickness, value)) return;
                
                CurrentAvatarData.BodyThickness = value;
                _bodyThicknessSet.RaiseEvent(null,new FloatEventArgs(value));
                SetAvatar(CurrentAvatarData);
            }
        }

        public ShirtType ShirtType
        {
            get { return _shirtType; }
            set
            {
                // Unlike colors, id and enum parts return early when the value is unchanged, so
                // choosing the same option again raises no events and skips SetAvatar.
                if (_shirtType == value) return;

                CurrentAvatarData.ShirtType = (int) value;
                _shirtTypeSet.RaiseEvent(null, new IDEventArgs((int)value));
                SetAvatar(CurrentAvatarData);
                
            }
        }

        public int ShirtPattern
        {
            get { return _shirtPattern; }
            set
            {
                if (_shirtPattern == value) return;

                CurrentAvatarData.ShirtPattern = value;
                _shirtPatternSet.RaiseEvent(null, new IDEventArgs(value));
                SetAvatar(CurrentAvatarData);
            }
        }

        public PantsType PantsType
        {
            get { return _pantsType; }
            set
            {
                if (_pantsType == value) return;

                CurrentAvatarData.PantsType = (int) value;
                _pantsTypeSet.RaiseEvent(null, new IDEventArgs((int)value));
                SetAvatar(CurrentAvatarData);
            }
        }

        public int PantsPattern
        {
            get { return _pantsPattern; }
            set
            {
                if (_pantsPattern == value) return;

                CurrentAvatarData.PantsPattern = value;
                _pantsPatternSet.RaiseEvent(null, new IDEventArgs(value));
                SetAvatar(CurrentAvatarData);
            }
        }

        public int Hair
        {
            get { return _hair; }
            set
            {
                if (_hair == value) return;

                CurrentAvatarData.Hair = value;
                _hairSet.RaiseEvent(null, new IDEventArgs(value));
                SetAvatar(CurrentAvatarData);
            }
        }

        public int Glasses
        {
            get { return _glasses; }
            set
            {
                if (_glasses == value) return;

                CurrentAvatarData.Glasses = value;
                _glassesSet.RaiseEvent(null, new IDEventArgs(value));
                SetAvatar(CurrentAvatarData);
            }
        }

        public int Logo
        {
            get { return _logo; }
            set
            {
                if (_logo == value) return;

                CurrentAvatarData.Logo = value;
                _logoSet.RaiseEvent(null, new IDEventArgs(value));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color ShoeColor
        {
            get { return _shoeColor; }
            set
            {
                CurrentAvatarData.ShoeColor = value;
                _shoeColorSet.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor()));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color HatColor
        {
            get { return _hatColor; }
            set
            {
                CurrentAvatarData.HatColor = value;
                _hatColorSet.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor()));
                SetAvatar(CurrentAvatarData);
            }
        }

        public Color HatColor2
        {
            get { return _hatColor2; }
            set
            {
                CurrentAvatarData.HatColor2 = value;
                _hatColor2Set.RaiseEvent(null, new ColorEventArgs(value.ToUnityColor(), TwoToneColorType.Color2));
                SetAvatar(CurrentAvatarData);
            }
        }

        public float PantsThickness
        {
            get { return _pantsThickness; }
            set
            {
                if (Utilities.ApproximatelyEqual(_pantsThickness, value)) return;

                CurrentAvatarData.PantsThickness = value;
                _pantsThicknessSet.RaiseEvent(null, new FloatEventArgs(value));
                SetAvatar(CurrentAvatarData);
            }
        }


        /// <summary>
        /// Handler for the button's OnLetsGo. The current avatar is stored only here, so edits made
        /// through the setters stay in memory until the next press.
        /// </summary>
        private void LetsGo()
        {
            SaveToStudentData();
        }

        /// <summary>
        /// Runs for every OnGetValueCompleted the provider raises. A failed request leaves the
        /// avatar as it is, and a value that deserializes to non-null replaces it through
        /// SetAvatar.
        /// </summary>
        private void DataReceived(object sender, StudentDataProviderEventArgs e)
        {
            // Set avatar from saved data if there is any
            if (e.Success)
            {
                AvatarDataSerializable data = null;

                // Only JsonSerializationException is caught; any other exception from GetValue
                // leaves this handler.
                try
                {
                    // GetValue maps the stored value onto AvatarDataSerializable and can throw
                    // JsonSerializationException for a record it cannot map, which the catch below
                    // handles.
                    data = e.GetValue<AvatarDataSerializable>();
                } catch (JsonSerializationException)
                {
                    // Violent correction without backward compatibility. Prior to crew 101,
                    // this might have been a bad decision.
                    // Having given this longer thought, this violent correction is the right thing to do.
                    // This action wipes the user's old avatar data in favor of their defaults. Once this migration
                    // occurs, there is no going back to the old avatar data.
                    _studentDataProvider.SetValueAsync(StudentDataKey.AvatarData.ToString(), new AvatarDataSerializable(_defaults));
                    _logger.Error("Student had an old version of Avatar Data saved. They'll have to recreate the avatar, but should be good going forward.");
                }

                // After the catch, data is still null, so the in-memory avatar keeps its current
                // values while the stored record is overwritten with defaults.
                if (data != null)
                {
                    // SetAvatar keeps this object as CurrentAvatarData, so later setter edits
                    // change the loaded instance.
                    SetAvatar(data);
                }
            }
        }

        private void SaveToStudentData()
        {
            _logger.Debug("Saving Student Avatar.");

            if (_studentDataProvider != null)
            {
                // The result of SetValueAsync is neither awaited nor checked here.
                _studentDataProvider.SetValueAsync(StudentDataKey.AvatarData.ToString(), CurrentAvatarData);
            }
        }

        /// <summary>
        /// Applies data one part at a time. Wherever the current value differs (ApproximatelyEqual
        /// for floats, int comparison for enums), it writes the backing field and raises that
        /// part's event, and unchanged parts raise nothing. Each field is written before its event,
        /// so a handler that reads the property sees the new value.
        /// </summary>
        private void SetAllProperties(AvatarDataSerializable data)
        {
            if (SkinColor != data.SkinColor)
            {
                _skinColor = data.SkinColor;
                _skinColorSet.RaiseEvent(null, new ColorEventArgs(_skinColor.ToUnityColor()));
            }

            if (HairColor != data.HairColor)
            {
                _hairColor = data.HairColor;
                _hairColorSet.RaiseEvent(null, new ColorEventArgs(_hairColor.ToUnityColor()));
            }

            if (EyeColor != data.EyeColor)
            {
                _eyeColor = data.EyeColor;
                _eyeColorSet.RaiseEvent(null, new ColorEventArgs(_eyeColor.ToUnityColor()));
            }

            if (ShirtColor != data.ShirtColor)
            {
                _shirtColor = data.ShirtColor;
                _shirtColorSet.RaiseEvent(null, new ColorEventArgs(_shirtColor.ToUnityColor()));
            }

            if (ShirtColor2 != data.ShirtColor2)
            {
                _shirtColor2 = data.ShirtColor2;
                _shirtColor2Set.RaiseEvent(null, new ColorEventArgs(_shirtColor2.ToUnityColor(), TwoToneColorType.Color2));
            }

            if (ShirtPattern != data.ShirtPattern)
            {
                _shirtPattern = data.ShirtPattern;
                _shirtPatternSet.RaiseEvent(null, new IDEventArgs(_shirtPattern));
            }

            if (PantsColor != data.PantsColor)
            {
                _pantsColor = data.PantsColor;
                _pantsColorSet.RaiseEvent(null, new ColorEventArgs(_pantsColor.ToUnityColor()));
            }

            if (PantsColor2 != data.PantsColor2)
            {
                _pantsColor2 = data.PantsColor2;
                _pantsColor2Set.RaiseEvent(null, new ColorEventArgs(_pantsColor2.ToUnityColor(), TwoToneColorType.Color2));
            }

            if (PantsPattern != data.PantsPattern)
            {
                _pantsPattern = data.PantsPattern;
                _pantsPatternSet.RaiseEvent(null, new IDEventArgs(_pantsPattern));
            }

            // Thicknesses use ApproximatelyEqual rather than !=, matching the float setters, so a
            // value it treats as equal is neither written nor announced.
            if(! Utilities.ApproximatelyEqual(BodyThickness, data.BodyThickness))
            {
                _bodyThickness = data.BodyThickness;
                _bodyThicknessSet.RaiseEvent(null, new FloatEventArgs(_bodyThickness));
            }

            // Enum parts are compared as ints and cast from the stored int on assignment, the same
            // representation the setters write into CurrentAvatarData.
            if ((int)ShirtType != data.ShirtType)
            {
                _shirtType = (ShirtType)data.ShirtType;
                _shirtTypeSet.RaiseEvent(null, new IDEventArgs((int)_shirtType));
            }

            if ((int)PantsType != data.PantsType)
            {
                _pantsType = (PantsType)data.PantsType;
                _pantsTypeSet.RaiseEvent(null, new IDEventArgs((int)_pantsType));
            }

            if (Hair != data.Hair)
            {
                _hair = data.Hair;
                _hairSet.RaiseEvent(null, new IDEventArgs(_hair));
            }

            if (Glasses != data.Glasses)
            {
                _glasses = data.Glasses;
                _glassesSet.RaiseEvent(null, new IDEventArgs(_glasses));
            }

            if (Logo != data.Logo)
            {
                _logo = data.Logo;
                _logoSet.RaiseEvent(null, new IDEventArgs(_logo));
            }

            if (ShoeColor != data.ShoeColor)
            {
                _shoeColor = data.ShoeColor;
                _shoeColorSet.RaiseEvent(null, new ColorEventArgs(_shoeColor.ToUnityColor()));
            }

            if (HatColor != data.HatColor)
            {
                _hatColor = data.HatColor;
                _hatColorSet.RaiseEvent(null, new ColorEventArgs(_hatColor.ToUnityColor()));
            }

            if (HatColor2 != data.HatColor2)
            {
                _hatColor2 = data.HatColor2;
                _hatColor2Set.RaiseEvent(null, new ColorEventArgs(_hatColor2.ToUnityColor(), TwoToneColorType.Color2));
            }

            if(! Utilities.ApproximatelyEqual(PantsThickness, data.PantsThickness))
            {
                _pantsThickness = data.PantsThickness;
                _pantsThicknessSet.RaiseEvent(null, new FloatEventArgs(PantsThickness));
            }

            // Raised on every call, so SetAvatar with identical data still notifies AvatarChanged
            // subscribers.
            _avatarChanged.RaiseAction();
        }

        /// <summary>
        /// Null means reset to defaults. The given object, or a new one built from _defaults,
        /// becomes CurrentAvatarData, and SetAllProperties receives a separate new
        /// AvatarDataSerializable built from it. For example, SetAvatar(null) after a load resets
        /// each part that differs from _defaults and raises that part's event.
        /// </summary>
        public void SetAvatar(AvatarDataSerializable data)
        {
            CurrentAvatarData = data ?? new AvatarDataSerializable(_defaults);

            SetAllProperties(new AvatarDataSerializable(CurrentAvatarData));
        }
    }
}
