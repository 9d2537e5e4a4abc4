/*
 * Drives the avatar customization scene end to end. Load clears preferences, seeds optional XP and
 * avatar JSON, registers the scenes, loads this one and runs one frame so its components start. Do
 * passes text commands such as "click path", "set path value", "key chord" and "wait seconds" to
 * Program.Perform, and Get finds a component by its scene path. Results are read from scene
 * objects, from services resolved out of the Zenject composition root, or from the JSON the scene
 * writes into PlayerPrefs under StudentData keys. AvatarColorsTests shares the static helpers
 * through a static using.
 */
using System.Collections.Generic;
using Host;
using Lanvania.Mercury;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The avatar customization scene as its installer composes it, played through the host.</summary>
    public class AvatarTests
    {
        /// <summary>
        /// Prefix of the navigation menu's centre panel, which holds the undo, reset, randomize,
        /// pause and let's-go buttons.
        /// </summary>
        private const string Nav = "AvatarCustomizationNavMenu/CenterPanel/";

        internal static void Load(string xp = null, string avatar = null)
        {
            // The loop is reset and every preference is wiped before the seeded keys are written,
            // so state from an earlier test cannot leak into this one.
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            if (xp != null) PlayerPrefs.SetString("StudentData.XP", xp);
            if (avatar != null) PlayerPrefs.SetString("StudentData.AvatarData", avatar);
            Scenes.RegisterAll();
            SceneManager.LoadScene("AvatarCustomization");
            // One step lets the freshly loaded scene run its start-up code, so callers can query
            // objects and saved data right after Load.
            PlayerLoop.Step();
        }

        internal static void Do(params string[] lines)
        {
            // Lines run in the given order, each through one call to Program.Perform.
            foreach (var line in lines) Program.Perform(line);
        }

        internal static T Get<T>(string path)
        {
            // GameObject.Find gives null for a missing path, and calling GetComponent on it then
            // throws, so tests that expect an object to be absent call GameObject.Find directly.
            return GameObject.Find(path).GetComponent<T>();
        }

        private static AvatarDataSerializable Saved()
        {
            // Reads the avatar as last written to PlayerPrefs, which reflects only what the scene
            // has saved and not edits still pending.
            return JsonConvert.DeserializeObject<AvatarDataSerializable>(PlayerPrefs.GetString("StudentData.AvatarData"));
        }

        private static Dictionary<string, List<int>> Owned()
        {
            // Purchases are stored as a map from item type name to the list of owned item numbers.
            return JsonConvert.DeserializeObject<Dictionary<string, List<int>>>(PlayerPrefs.GetString("StudentData.AvatarCustomizationPurchases"));
        }

        [Fact]
        public void BuyingHairSpendsBoosterBitsOnceAndIsRefusedWhenTooFew()
        {
            // With XP seeded at "60", buying the 50-bit Spiky hair leaves 10 booster bits, so all
            // 60 are spendable here.
            Load("60");
            var studentData = Zenject.CompositionRoot.Container.Resolve<IStudentData>();
            // Before any purchase, the scene has already stored the free defaults: hair 1 and
            // glasses 0 and 1.
            Assert.Equal(new[] { 1 }, Owned()["Hair"]);
            Assert.Equal(new[] { 0, 1 }, Owned()["Glasses"]);
            Assert.Equal("50", Get<Text>("HairStore/Grid/Spiky/Label").text);

            Do("click HairStore/Grid/Spiky");
            Assert.Equal(10, studentData.BoosterBits);
            Assert.Equal(new[] { 1, 2 }, Owned()["Hair"]);
            // Once the hair is owned, its label switches from the price to EQUIP, and the bought
            // hair replaces the Short hair on the body.
            Assert.Equal("EQUIP", Get<Text>("HairStore/Grid/Spiky/Label").text);
            Assert.NotNull(GameObject.Find("AvatarPackage/Avatar/Body/HairSpiky(Clone)"));
            Assert.Null(GameObject.Find("AvatarPackage/Avatar/Body/HairShort(Clone)"));

            // Re-equipping owned hair and picking the Heart logo cost nothing, and Curly is
            // refused: its label asks for Level 2, and Spiky stays on the body.
            Do("click HairStore/Grid/Short", "click HairStore/Grid/Spiky", "click LogoStore/Grid/Heart", "click HairStore/Grid/Curly");
            Assert.Equal(10, studentData.BoosterBits);
            Assert.NotNull(GameObject.Find("AvatarPackage/Avatar/Body/HairSpiky(Clone)"));
            Assert.Equal(new[] { 74 }, Owned()["Logo"]);
            Assert.Equal("Level 2", Get<Text>("HairStore/Grid/Curly/Label").text);
            // Only Let's Go writes the chosen avatar, and hair 2 is the Spiky item bought above.
            Do("click " + Nav + "LetsGoButton");
            Assert.Equal(2, Saved().Hair);
        }

        [Fact]
        public void TheSavedAvatarIsShownEditedAndSavedOnLetsGo()
        {
            // The saved values must show up in the scene: glasses 2 appear as GlassesStar, the
            // logo texture is Heart, and this pants type enables the Skirt renderer while the
            // pants thickness slider is disabled.
            Load(avatar: "{\"Hair\":1,\"Glasses\":2,\"Logo\":75,\"ShirtPattern\":14,\"PantsPattern\":13,\"ShirtType\":2,\"PantsType\":1,\"BodyThickness\":0.25,\"PantsThickness\":1,"
                + "\"SkinColor\":{\"R\":10,\"G\":20,\"B\":30,\"A\":255}}");
            Assert.NotNull(GameObject.Find("AvatarPackage/Avatar/Body/GlassesStar(Clone)"));
            Assert.Equal("Heart", Get<AvatarLogo>("AvatarPackage/Avatar/Body").Material.GetTexture("_MainTex").name);
            var body = Get<SkinnedMeshRenderer>("AvatarPackage/Avatar/Body");
            // Names of the first five body material slots reflect the saved pants and shirt types,
            // and the fourth slot carries the Stripes pattern.
            Assert.Equal(new[] { "Skin", "Leggings", "TankTop", "Shirt", "Shirt" }, System.Array.ConvertAll(body.sharedMaterials, m => m.name)[0..5]);
            Assert.Equal("Stripes", body.sharedMaterials[3].GetTexture("_ColorMap").name);
            Assert.Equal(0.25f, Get<Slider>("BodySlider/Container/Slider").value);
            Assert.False(Get<Slider>("PantsThickness/Container/Slider").interactable);
            Assert.True(Get<Renderer>("AvatarPackage/Avatar/Body/Skirt").enabled);

            Do("click SkinColor/Panel/uColorPicker/Swatches/Color3", "click ShirtStyleAndColor/uColorPicker2/Swatches/Color4",
               "click PantsStyleAndColor/Styles/Grid/Pants", "set PantsThickness/Container/Slider 0.5");
            Assert.True(Get<Slider>("PantsThickness/Container/Slider").interactable);
            // Edits are not written until Let's Go, so the stored skin colour still has the seeded
            // red value of 10.
            Assert.Equal(10, Saved().SkinColor.R);
            Do("click " + Nav + "LetsGoButton");
            var saved = Saved();
            Assert.Equal(new Lanvania.Common.Color(230, 51, 51), saved.SkinColor);
            Assert.Equal(new Lanvania.Common.Color(51, 102, 230), saved.ShirtColor2);
            Assert.Equal((int)PantsType.Pants, saved.PantsType);
            Assert.Equal(0.5f, saved.PantsThickness);
        }

        [Fact]
        public void StoredAvatarOfAnotherShapeIsReplacedByTheDefaults()
        {
            // Stored JSON of the wrong shape, an array instead of an object, is discarded and
            // replaced by saved defaults, including logo 74 and the Short hair.
            Load(avatar: "[1,2,3]");
            Assert.Equal(74, Saved().Logo);
            Assert.NotNull(GameObject.Find("AvatarPackage/Avatar/Body/HairShort(Clone)"));
        }

        [Fact]
        public void UndoResetAndRandomChangeTheAvatar()
        {
            Load();
            var data = Zenject.CompositionRoot.Container.Resolve<IAvatarData>();
            // Three edits make three undo steps, and each undo restores the most recent change
            // first: body thickness, then glasses, leaving the long sleeve.
            Do("click ShirtStyleAndColor/Styles/Grid/LongSleeve", "click GlassesStore/Grid/NoGlasses", "set BodySlider/Container/Slider 0.9");
            Assert.Null(GameObject.Find("AvatarPackage/Avatar/Body/GlassesRound(Clone)"));
            Do("click " + Nav + "UndoButton");
            Assert.Equal(0.5f, data.BodyThickness);
            Assert.Equal(0, data.Glasses);
            Do("click " + Nav + "UndoButton");
            Assert.Equal(1, data.Glasses);
            Assert.NotNull(GameObject.Find("AvatarPackage/Avatar/Body/GlassesRound(Clone)"));
            Assert.Equal(ShirtType.LongSleeve, data.ShirtType);
            // Reset goes back to the defaults, here short sleeves, instead of stepping back one
            // change.
            Do("click " + Nav + "ResetButton");
            Assert.Equal(ShirtType.ShortSleeve, data.ShirtType);
            // Five randomizations may only pick owned hair and glasses and a thickness between 0
            // and 1.
            for (int i = 0; i < 5; i++)
            {
                Do("click " + Nav + "RandomizeButton");
                Assert.Contains(data.Hair, new[] { 1 });
                Assert.Contains(data.Glasses, new[] { 0, 1 });
                Assert.InRange(data.BodyThickness, 0f, 1f);
            }
        }

        [Fact]
        public void GalleryToggleDisablesEditingAndPosesTheAvatar()
        {
            Load();
            var avatar = GameObject.Find("AvatarPackage/Avatar");
            // Some idle clip plays at start, and gallery mode must switch to Idle1 and undo the
            // manual 40-degree turn.
            Assert.StartsWith("Idle", avatar.GetComponent<Animation>().playing);
            avatar.transform.Rotate(0f, 40f, 0f);
            Do("click GalleryToggle");
            Assert.Equal(ToggleState.B, Get<TwoStateToggle>("GalleryToggle").State);
            Assert.Equal("Idle1", avatar.GetComponent<Animation>().playing);
            Assert.Equal(Quaternion.identity, avatar.transform.localRotation);
            Assert.False(Get<Button>(Nav + "RandomizeButton").interactable);
            Assert.True(GameObject.Find("uGUISoundSource").GetComponent<AudioSource>().isPlaying);
            // After three seconds of gallery time the pose is still Idle1, so gallery mode keeps
            // the animation fixed.
            Do("wait 3");
            Assert.Equal("Idle1", avatar.GetComponent<Animation>().playing);
            Do("click GalleryToggle");
            Assert.True(Get<Button>(Nav + "RandomizeButton").interactable);
        }

        [Fact]
        public void PauseStopsMusicAndControlsUntilContinueAndLetsGoDucksTheMusic()
        {
            Load();
            var music = Get<AudioSource>("ManagerContainer");
            // Music starts at volume 0.2. Let's Go lowers it to about 0.14 while the LetsGo clip
            // is set, and it is back at 0.2 after 2.5 seconds.
            Assert.Equal(0.2f, music.volume);
            Do("click " + Nav + "PauseButton");
            Assert.False(music.isPlaying);
            Assert.False(Get<Button>(Nav + "RandomizeButton").interactable);
            // The randomize click goes in while paused, before Continue resumes the music and
            // re-enables the controls.
            Do("click " + Nav + "RandomizeButton", "click PauseScreen/ContinueButton");
            Assert.True(music.isPlaying);
            Assert.True(Get<Button>(Nav + "RandomizeButton").interactable);
            Do("click " + Nav + "LetsGoButton");
            Assert.Equal(0.14f, music.volume, 3);
            Assert.Equal("LetsGo", Get<AudioSource>("BoosterMessages").clip.name);
            Do("wait 2.5");
            Assert.Equal(0.2f, music.volume);
            Assert.Equal("Let's go!", Get<Text>("AvatarCustomizationNavMenu/LeftPanel/MessageBox/Text").text);
        }

        [Fact]
        public void WhenTimeRunsOutTheLetsGoButtonBlinksThenControlsStayDisabled()
        {
            Load();
            // After 271 seconds of frames, the Let's Go button shows its Pressed sprite and the
            // TimeToGo clip is loaded.
            PlayerLoop.Run(271f);
            Assert.Equal("Pressed", Get<Image>(Nav + "LetsGoButton").overrideSprite.name);
            Assert.Equal("TimeToGo", Get<AudioSource>("BoosterMessages").clip.name);
            PlayerLoop.Run(30f);
            // After a further 30 seconds, even a pause followed by Continue leaves the controls
            // disabled.
            Do("click " + Nav + "PauseButton", "click PauseScreen/ContinueButton");
            Assert.False(Get<Button>(Nav + "RandomizeButton").interactable);
        }

        [Fact]
        public void TheAdminMenuOpensOnlyWithTheProtectedKeysAndPassword()
        {
            Load();
            Assert.Null(GameObject.Find("AdminPanels/uAdminPasswordMenu/InputField"));
            // The key chord opens the password field after a short wait.
            Do("key LeftControl+LeftShift+A", "wait 0.1");
            Assert.NotNull(GameObject.Find("AdminPanels/uAdminPasswordMenu/InputField"));
            // Submitting this entry must leave the admin menu inactive and without its save
            // button.
            Do("set AdminPanels/uAdminPasswordMenu/InputField admin", "click AdminPanels/uAdminPasswordMenu/SubmitButton");
            Assert.False(Get<uUITreeNode>("AdminPanels/uAdminMenu").IsActive);
            Assert.Null(GameObject.Find("AdminPanels/uAdminMenu/SaveStudentDataButton"));
        }
    }
}
