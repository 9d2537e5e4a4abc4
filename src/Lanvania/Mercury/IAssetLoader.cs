/*
 * Lists what a reward scene loads: data file paths, message strings, audio clips and prefabs as
 * read-only properties. It also looks up a skin-color texture, a store item or a hat by name, and
 * reads local files generically. The habitat items manager passes PlacementOptionsPath to
 * DeserializeLocalFile<PlacementSerializable>, and the bananapult plays BananapultPull and
 * BananapultLaunch.
 */
using UnityEngine;
namespace Lanvania.Mercury
{
    /// <summary>
    /// The assets of a reward scene.
    /// </summary>
    public interface IAssetLoader
    {
        string PlacementOptionsPath { get; }
        string MonkeyOptionsPath { get; }
        string HatStoreDataPath { get; }
        string JungleHabitatStoreDataPath { get; }
        string WelcomeMessage { get; }
        string MonkeyTutorialMessage { get; }
        string StoreTutorialMessage { get; }
        AudioClip ButtonPressAudioClip { get; }
        AudioClip LightsOut1AudioClip { get; }
        AudioClip LightsOut2AudioClip { get; }
        AudioClip LightsOut3AudioClip { get; }
        AudioClip BananapultPull { get; }
        AudioClip BananapultLaunch { get; }
        AudioClip Bongos { get; }
        AudioClip TireSwingAudioClip { get; }
        AudioClip VenusFlytrapAudioClip { get; }
        AudioClip WelcomeAudioClip { get; }
        AudioClip MonkeyTutorialAudioClip { get; }
        AudioClip StoreTutorialAudioClip { get; }
        AudioClip MusicAudioClip { get; }
        AudioClip VolcanoEruptAudioClip { get; }
        AudioClip PianoChopsticks { get; }
        AudioClip PianoScales { get; }
        AudioClip PianoSlam { get; }
        GameObject MonkeyPrefab { get; }
        GameObject ThrowableBananaPrefab { get; }
        GameObject SandCastlePrefab { get; }
        GameObject SandMonsterPrefab { get; }
        GameObject MonkeyCustomizerWidgetPrefab { get; }
        GameObject MonkeyCustomizerColorButtonPrefab { get; }
        GameObject MonkeyCustomizerHatButtonPrefab { get; }
        /// <summary>
        /// Textures, store items and hats are looked up by name on each call, unlike the fixed
        /// clips and prefabs above.
        /// </summary>
        Texture2D MonkeyCustomizerSkinColorTexture(string textureName);
        GameObject StoreItem(string prefabName);
        GameObject Hat(string prefabName);
        /// <summary>
        /// The caller picks T, and the file at path must hold data of that type.
        /// </summary>
        T DeserializeLocalFile<T>(string path);
    }
}
