/*
 * Exposes, as read-only properties, fixed Resources paths, sprite names and tutorial message text,
 * plus audio clips, prefabs, textures and item objects assigned to public fields in the Unity
 * Inspector. Name lookups scan the texture, store item and hat arrays and return the first object
 * whose name matches exactly. JSON data is read by loading a TextAsset through Resources.Load and
 * parsing its text with Json.NET. Dispose is empty, so disposing the loader changes nothing and
 * its assets stay usable.
 */
using System;
using UnityEngine;
using Lanvania.Mercury;
using Newtonsoft.Json;

public class JungleHabitatAssetLoader : MonoBehaviour, IDisposable, IAssetLoader
{
    // File paths
    public string PlacementOptionsPath { get { return "JsonData/PlacementOptionsData"; } }
    public string MonkeyOptionsPath { get { return "JsonData/MonkeyOptions"; } }
    public string HatStoreDataPath { get { return "JsonData/HatStoreData"; } }
    public string JungleHabitatStoreDataPath { get { return "JsonData/JungleHabitatStoreData"; } }

    // ILE Activity
    public string ILEActivityCameraPath { get { return "Prefabs/Cameras/2D Camera"; } }

    // Sprites
    public string ActiveStateButtonSpriteName { get { return "Button_Base_Normal"; } }
    public string InactiveStateButtonSpriteName { get { return "Button_Base_Dim"; } }
    public string PressedStateButtonSpriteName { get { return "Button_Base_Depressed"; } }
    public string HighlightStateButtonSpriteName { get { return "Button_Base_Hi"; } }

    // Tutorial Messages
    public string WelcomeMessage { get {return "Welcome to your Lanvania Museum Exhibit.";} }
    public string ClickHereMessage { get { return "Click Here"; } }
    public string MonkeyTutorialMessage { get { return "Click here to meet your monkey."; } }
    public string StoreTutorialMessage { get { return "Click here to go to the store."; } }

    // Instruction Messages
    public string TimeWarningMessage { get { return "Sizzling circuits! It's time to go!"; } }
    public string ClickLetsGoMessage { get { return "Let's go!"; } }

    // AudioClips
    public AudioClip ButtonPressAudioClipInjection;
    public AudioClip ClickLetsGoAudioClipInjection;
    public AudioClip TimerWarningAudioClipInjection;
    public AudioClip LightsOut1AudioClipInjection;
    public AudioClip LightsOut2AudioClipInjection;
    public AudioClip LightsOut3AudioClipInjection;
    public AudioClip LightsOut4AudioClipInjection;
    public AudioClip BananapultPullInjection;
    public AudioClip BananapultLaunchInjection;
    public AudioClip BongosInjection;
    public AudioClip TireSwingAudioClipInjection;
    public AudioClip VenusFlytrapAudioClipInjection;
    public AudioClip WelcomeAudioClipInjection;
    public AudioClip MonkeyTutorialAudioClipInjection;
    public AudioClip StoreTutorialAudioClipInjection;
    public AudioClip MusicAudioClipInjection;
    public AudioClip AmbientAudioClipInjection;
    public AudioClip VolcanoEruptAudioClipInjection;
    public AudioClip PianoChopsticksInjection;
    public AudioClip PianoScalesInjection;
    public AudioClip PianoSlamInjection;

    /// <summary>
    /// Each of these properties returns its public field as it stands, so it is null until a clip
    /// is assigned to that field in the Inspector; nothing here loads or checks the clip, and
    /// reassigning the field at run time changes what later reads return.
    /// </summary>
    public AudioClip ButtonPressAudioClip { get { return ButtonPressAudioClipInjection; } }
    public AudioClip ClickLetsGoAudioClip { get { return ClickLetsGoAudioClipInjection; } }
    public AudioClip TimerWarningAudioClip { get { return TimerWarningAudioClipInjection; } }
    public AudioClip LightsOut1AudioClip { get { return LightsOut1AudioClipInjection; } }
    public AudioClip LightsOut2AudioClip { get { return LightsOut2AudioClipInjection; } }
    public AudioClip LightsOut3AudioClip { get { return LightsOut3AudioClipInjection; } }
    public AudioClip LightsOut4AudioClip { get { return LightsOut4AudioClipInjection; } }
    public AudioClip BananapultPull { get { return BananapultPullInjection; } }
    public AudioClip BananapultLaunch { get { return BananapultLaunchInjection; } }
    public AudioClip Bongos { get { return BongosInjection; } }
    public AudioClip TireSwingAudioClip { get { return TireSwingAudioClipInjection; } }
    public AudioClip VenusFlytrapAudioClip { get { return VenusFlytrapAudioClipInjection; } }
    public AudioClip WelcomeAudioClip { get { return WelcomeAudioClipInjection; } }
    public AudioClip MonkeyTutorialAudioClip { get { return MonkeyTutorialAudioClipInjection; } }
    public AudioClip StoreTutorialAudioClip { get { return StoreTutorialAudioClipInjection; } }
    public AudioClip MusicAudioClip { get { return MusicAudioClipInjection; } }
    public AudioClip AmbientAudioClip { get { return AmbientAudioClipInjection; } }
    public AudioClip VolcanoEruptAudioClip { get { return VolcanoEruptAudioClipInjection; } }
    public AudioClip PianoChopsticks { get { return PianoChopsticksInjection; } }
    public AudioClip PianoScales { get { return PianoScalesInjection; } }
    public AudioClip PianoSlam { get { return PianoSlamInjection; } }

    // Prefabs
    public GameObject MonkeyPrefabInjection;
    public GameObject MonkeyCustomizerWidgetPrefabInjection;
    public GameObject MonkeyCustomizerColorButtonPrefabInjection;
    public GameObject MonkeyCustomizerHatButtonPrefabInjection;
    public GameObject MonkeyCustomizerColorPickerPrefabInjection;
    public GameObject JungleHabitatUIStorePrefabInjection;
    public GameObject JungleHabitatSellBackConfirmUIPrefabInjection;
    public GameObject UIRootPrefabInjection;
    public GameObject NavMenuUIPrefabInjection;
    public GameObject AdminMenuUIPrefabInjection;
    public GameObject AdminPasswordMenuUIPrefabInjection;
    public GameObject StoreButtonPrefabInjection;
    public GameObject ThrowableBananaPrefabInjection;
    public GameObject SandCastlePrefabInjection;
    public GameObject SandMonsterPrefabInjection;
    public GameObject TutorialArrow2DPrefabInjection;
    public GameObject TutorialArrow3DPrefabInjection;
    public GameObject PlacementIndicatorPrefabInjection;

    // Textures
    public Texture2D[] MonkeyCustomizerSkinColorTextures;

    // Item GameObjects
    public GameObject[] StoreItems;
    /// <summary>
    /// StoreItem and Hat search these arrays by object name and take the first match in array
    /// order, so when two entries share a name the later one is never returned; renaming an entry
    /// breaks every lookup that passes the old name.
    /// </summary>
    public GameObject[] Hats;

    /// <summary>
    /// As with the audio properties, these return the Inspector fields unchanged; an unassigned
    /// prefab reads as null, and the caller gets that null as it is.
    /// </summary>
    public GameObject MonkeyPrefab { get { return MonkeyPrefabInjection; } }
    public GameObject MonkeyCustomizerWidgetPrefab { get { return MonkeyCustomizerWidgetPrefabInjection; } }
    public GameObject MonkeyCustomizerColorButtonPrefab { get { return MonkeyCustomizerColorButtonPrefabInjection; } }
    public GameObject MonkeyCustomizerHatButtonPrefab { get { return MonkeyCustomizerHatButtonPrefabInjection; } }
    public GameObject MonkeyCustomizerColorPickerPrefab { get { return MonkeyCustomizerColorPickerPrefabInjection; } }
    public GameObject JungleHabitatUIStorePrefab { get { return JungleHabitatUIStorePrefabInjection; } }
    public GameObject JungleHabitatSellBackConfirmUIPrefab { get { return JungleHabitatSellBackConfirmUIPrefabInjection; } }
    public GameObject UIRootPrefab { get { return UIRootPrefabInjection; } }
    public GameObject NavMenuUIPrefab { get { return NavMenuUIPrefabInjection; } }
    public GameObject AdminMenuUIPrefab { get { return AdminMenuUIPrefabInjection; } }
    public GameObject AdminPasswordMenuUIPrefab { get { return AdminPasswordMenuUIPrefabInjection; } }
    public GameObject StoreButtonPrefab { get { return StoreButtonPrefabInjection; } }
    public GameObject ThrowableBananaPrefab { get { return ThrowableBananaPrefabInjection; } }
    public GameObject SandCastlePrefab { get { return SandCastlePrefabInjection; } }
    public GameObject SandMonsterPrefab { get { return SandMonsterPrefabInjection; } }
    public GameObject TutorialArrow2DPrefab { get { return TutorialArrow2DPrefabInjection; } }
    public GameObject TutorialArrow3DPrefab { get { return TutorialArrow3DPrefabInjection; } }
    public GameObject PlacementIndicatorPrefab { get { return PlacementIndicatorPrefabInjection; } }

    /// <summary>
    /// Returns the first texture whose name equals textureName, or null when none does; an empty
    /// array also gives null. The name is compared with string ==, which is ordinal and
    /// case-sensitive, so with a texture named SkinBrown a request for skinbrown returns null. A
    /// null array makes the foreach throw.
    /// </summary>
    public Texture2D MonkeyCustomizerSkinColorTexture(string textureName)
    {
        foreach (var tex in MonkeyCustomizerSkinColorTextures)
        {
            if (tex.name == textureName) return tex;
        }
        return null;
    }

    /// <summary>
    /// Unlike the texture lookup, a miss does not return null: it returns the GameObject this
    /// loader is attached to. For example, with StoreItems holding Swing and Drum, asking for Swing
    /// returns that object, while asking for Slide returns the loader's own object, so a caller
    /// that needs to detect a miss must compare the result with the loader's gameObject.
    /// </summary>
    public GameObject StoreItem(string prefabName)
    {
        var fallback = gameObject;
        foreach (var item in StoreItems)
        {
            if (item.name == prefabName)
            {
                return item;
            }
        }

        return fallback;
    }

    /// <summary>
    /// This uses the same search and the same fallback as StoreItem, applied to Hats: an unknown
    /// hat name yields the loader's own GameObject, not null.
    /// </summary>
    public GameObject Hat(string prefabName)
    {
        var fallback = gameObject;
        foreach (var item in Hats)
        {
            if (item.name == prefabName)
            {
                return item;
            }
        }

        return fallback;
    }

    /// <summary>
    /// Loads the TextAsset at path and hands its full text to JsonConvert, so T must match the
    /// JSON's shape. Resources.Load returns null for a missing path or for one that is not a
    /// TextAsset, and reading .text then throws before any parsing; malformed JSON throws from
    /// Json.NET.
    /// </summary>
    public T DeserializeLocalFile<T>(string path)
    {
        var file = LoadLocalResource<TextAsset>(path);
        return JsonConvert.DeserializeObject<T>(file.text);
    }

    /// <summary>
    /// The UnityEngine.Object constraint mirrors Resources.Load&lt;T&gt;; the result is null when
    /// nothing of type T exists at the path, and no error is logged here.
    /// </summary>
    public T LoadLocalResource<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(path);
    }

    public void Dispose()
    {
    }
}
