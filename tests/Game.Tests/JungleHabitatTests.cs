/*
 * Each test resets the player loop and PlayerPrefs, seeds student data (500 XP, level 3, the
 * tutorial flag and any saved keys) and loads the JungleHabitat scene. It then drives the scene
 * with text commands passed to Program.Perform: clicks on object paths, press, drag and release at
 * world points, and waits in seconds. The assertions check scene objects, services resolved from
 * the container and the StudentData entries the habitat writes to PlayerPrefs. Load and Do are
 * internal, so other test classes can drive the habitat the same way.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using Lanvania.Mercury;
using Lanvania.Mercury.JungleHabitat;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>The jungle habitat scene as the host builds it and its module composes it.</summary>
    public class JungleHabitatTests
    {
        /// <summary>
        /// The trailing slash lets button names be appended directly.
        /// </summary>
        private const string Nav = "JungleHabitatNavMenu/CenterPanel/";

        /// <summary>
        /// saved is read as key/value pairs: Load(true, "A", "1", "B", "2") sets StudentData.A to
        /// "1" and StudentData.B to "2". An odd count throws when saved[i + 1] is read.
        /// </summary>
        internal static void Load(bool tutorialFinished = true, params string[] saved)
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            // After a 10-bit purchase from these 500, the tests expect 490 booster bits and 10
            // spent.
            PlayerPrefs.SetString("StudentData.XP", "500");
            PlayerPrefs.SetString("StudentData.Level", "3");
            // Without this flag the first-visit tutorial plays, as FirstVisitTutorialPlays relies
            // on.
            if (tutorialFinished) PlayerPrefs.SetString("StudentData.JungleHabitatTutorialFinished", "1");
            for (int i = 0; i < saved.Length; i += 2) PlayerPrefs.SetString("StudentData." + saved[i], saved[i + 1]);
            Scenes.RegisterAll();
            SceneManager.LoadScene("JungleHabitat");
            // One Step creates the scene's objects before the first Find.
            PlayerLoop.Step();
        }

        internal static void Do(params string[] lines)
        {
            foreach (var line in lines) Program.Perform(line);
        }

        private static GameObject Find(string path)
        {
            return GameObject.Find(path);
        }

        private static T Resolve<T>()
        {
            return CompositionRoot.Container.Resolve<T>();
        }

        private static Dictionary<string, PlaceableType> Placed()
        {
            // The values are the types placed so far; only the count and the values are checked,
            // never the keys.
            return JsonConvert.DeserializeObject<Dictionary<string, PlaceableType>>(PlayerPrefs.GetString("StudentData.JungleHabitatPlacedItems"));
        }

        private static string At(Vector3 p)
        {
            // InvariantCulture keeps '.' as the decimal separator on any machine, and y is always
            // sent as 0: (1.5, 2, -7) becomes "1.5 0 -7".
            return p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0 " + p.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Buys the item, drags it to the point and lets it go.</summary>
        private static void BuyAndPlace(string item, Vector3 to)
        {
            // The purchase creates the item's "(Clone)" object, which the next line presses by
            // name.
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/" + item);
            // The half-second wait lets the dropped item settle or return before the next command.
            Do("press " + item + "(Clone)", "drag " + At(to), "release", "wait 0.5");
        }

        [Fact]
        public void BoughtItemIsPlacedOnAFreeSpotRefusedOnATakenOneAndSaved()
        {
            Load();
            var camera = Find("Main Camera").transform;
            // The 3-second wait gives the camera time to reach its placement view.
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/Banana_Bunch", "wait 3");
            Assert.Equal(490, Resolve<IStudentData>().BoosterBits);
            Assert.Equal("10", PlayerPrefs.GetString("StudentData.BoosterBitsSpent"));
            // The camera looks down on the habitat while the item is placed.
            Assert.True(Vector3.Distance(camera.position, new Vector3(-0.183f, 16.881f, 1.7f)) < 0.1f);
            // (1, 0, 5) is a free spot; once the item is placed, the clone is gone and the spot's
            // child is active.
            Do("press Banana_Bunch(Clone)", "drag 1 0 5", "release", "wait 0.3");
            Assert.Null(Find("Banana_Bunch(Clone)"));
            var spot = Find("PlacementIndicators/Banana_BunchSpot/Banana_Bunch");
            Assert.True(Vector3.Distance(new Vector3(1f, 0f, 5f), spot.transform.position) < 0.05f && spot.activeSelf);
            Assert.Equal(PlaceableType.Banana_Bunch, Placed().Values.Single());

            // A second bunch dragged onto the taken spot goes back to where it came from, then takes the free one.
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/Banana_Bunch");
            Do("press Banana_Bunch(Clone)", "drag 1 0 5", "release", "wait 0.5");
            // The refused bunch goes back to (0, 0, 3), where the purchase put it.
            Assert.Equal(new Vector3(0f, 0f, 3f), Find("Banana_Bunch(Clone)").transform.position);
            Do("press Banana_Bunch(Clone)", "drag 2 0 -7", "release", "wait 0.3");
            Assert.Null(Find("Banana_Bunch(Clone)"));
            Assert.Equal(2, Placed().Count);
            // After two bunches the store shows this item as sold out.
            Assert.Equal("Sold out", Find("JungleHabitatStoreMenu/Grid/Banana_Bunch/Label").GetComponent<Text>().text);
            Do("wait 3");
            // After placement the camera returns to the habitat view at (0, 6.5, 9.2).
            Assert.True(Vector3.Distance(camera.position, new Vector3(0f, 6.5f, 9.2f)) < 0.1f);
        }

        [Fact]
        public void ItemSoldBackWhilePlacedRefundsHalfItsPriceAndTheStoreButtonIsLockedUntilTheAnswer()
        {
            Load();
            var store = Find(Nav + "StoreButton").GetComponent<Button>();
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock", "wait 0.2");
            // 500 − 485 gives FlintRock a price of 15 bits.
            Assert.Equal(485, Resolve<IStudentData>().BoosterBits);
            Do("click " + Nav + "SellbackButton");
            // The store stays locked while the sell-back question is open, and either answer
            // unlocks it.
            Assert.False(store.interactable);
            Do("click uSellBackConfirmMenu/NoButton");
            Assert.True(store.interactable);
            Assert.NotNull(Find("FlintRock(Clone)"));
            Do("click " + Nav + "SellbackButton", "click uSellBackConfirmMenu/YesButton", "wait 0.2");
            Assert.Null(Find("FlintRock(Clone)"));
            Assert.True(store.interactable);
            // 15 bits back at half: 7.5, rounded to the even 8.
            Assert.Equal(493, Resolve<IStudentData>().BoosterBits);
        }

        [Fact]
        public void MonkeyComesWithItsSavedColourSkinAndHatAndSpinsWhenDragged()
        {
            // The colour is stored as bytes and compared as 60/255, 40/255 and 30/255 with full
            // alpha.
            Load(true, "MonkeyData", "{\"PatternName\":\"MonkeySkinSpots\",\"LanvaniaColor\":{\"R\":60,\"G\":40,\"B\":30,\"A\":255}}",
                "MonkeyHatData", "{\"CurrentlyEquippedHatType\":1,\"CurrentlyEquippedHatPrefabName\":\"PirateHat\",\"PurchasedHats\":{\"None\":true,\"1\":true}}");
            var monkey = Find("Monkey(Clone)");
            var material = monkey.transform.Find("MESH/Mesh").GetComponent<Renderer>().material;
            Assert.Equal("MonkeySkinSpots", material.mainTexture.name);
            Assert.Equal(new Color(60f / 255f, 40f / 255f, 30f / 255f, 1f), material.color);
            // The hat is attached under the head bone.
            Assert.NotNull(monkey.transform.Find("BND/monkey14:Neck_BND/monkey14:Head_BND/PirateHat(Clone)"));

            var turned = monkey.transform.eulerAngles.y;
            Do("press Monkey(Clone)", "drag 7 0 -2", "release");
            // Any change of yaw after the drag counts as a spin.
            Assert.NotEqual(turned, monkey.transform.eulerAngles.y);
        }

        [Fact]
        public void BananapultIsLoadedFromABananaBunchAndFiresABananaTheMonkeyEats()
        {
            Load();
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/Bananapult", "wait 0.1");
            var pult = Find("Bananapult(Clone)").transform;
            // A newly bought catapult holds no bananas.
            Assert.False(pult.Find("Banana_1").gameObject.activeSelf);
            // Dropping the bunch on the catapult's indicator loads all 12 bananas.
            BuyAndPlace("Banana_Bunch", pult.Find("BananaBunchPlacementIndicator").position);
            Assert.True(pult.Find("Banana_12").gameObject.activeSelf);
            Assert.Equal("12", PlayerPrefs.GetString("StudentData.BananasLoaded"));

            // Holding the press for 0.5 s and then releasing fires one banana, so the saved count
            // drops from 12 to 11.
            Do("press Bananapult(Clone)", "wait 0.5", "release", "wait 0.1");
            var banana = Find("ThrowableBanana(Clone)");
            Assert.True(banana.transform.position.y > 0f);
            Assert.False(pult.Find("Banana_12").gameObject.activeSelf);
            Assert.Equal("11", PlayerPrefs.GetString("StudentData.BananasLoaded"));
            Do("wait 2");
            // After 2 s the banana lies on the ground at y = 0, more than 3 units from the
            // catapult.
            Assert.Equal(0f, banana.transform.position.y);
            Assert.True(Vector3.Distance(pult.position, banana.transform.position) > 3f);
            // Up to 30 one-second waits for the monkey to eat the banana; Unity's == makes a
            // destroyed object compare equal to null, which ends the loop.
            for (int i = 0; i < 30 && banana != null; i++) Do("wait 1");
            Assert.True(banana == null);
        }
    
        [Fact]
        public void BunchLerpsOntoATiltedBananapultAndLoadsIt()
        {
            Load();
            // The catapult's loading spot leans forward a little, as on a slope.
            PlayerLoop.AllGameObjects().First(g => g.name == "BananaBunchPlacementIndicator").transform.localRotation = Quaternion.Euler(-15f, 0f, 0f);
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/Bananapult", "wait 0.1");
            var pult = Find("Bananapult(Clone)").transform;
            BuyAndPlace("Banana_Bunch", pult.Find("BananaBunchPlacementIndicator").position);
            Assert.True(pult.Find("Banana_12").gameObject.activeSelf);
        }

        [Fact]
        public void SpotsLeftDuringAPlacementAreFreedAndTakeTheItemAgain()
        {
            // Held over the second spot, the bunch is sent to the first by a click on it: the second stays free.
            Load();
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/Banana_Bunch");
            // The click on the first spot happens while the bunch is still held over the second.
            Do("press Banana_Bunch(Clone)", "drag 2 0 -7", "wait 0.1", "click PlacementIndicators/Banana_BunchSpot", "release", "wait 0.5");
            BuyAndPlace("Banana_Bunch", new Vector3(2f, 0f, -7f));
            Assert.Equal(2, Placed().Count);

            // A bunch picked up from the second spot and sent to the first: the second shows again and can be chosen.
            Load();
            BuyAndPlace("Banana_Bunch", new Vector3(2f, 0f, -7f));
            // The last spot with this name is the second one.
            var second = PlayerLoop.AllGameObjects().Last(g => g.name == "Banana_BunchSpot");
            // Clicking the placed bunch picks it up again.
            Scenes.Click(second.transform.Find("Banana_Bunch").gameObject);
            Do("click PlacementIndicators/Banana_BunchSpot");
            // The glow and the collider are on again, so the second spot is free and can be
            // chosen.
            Assert.True(second.transform.Find("Glow").GetComponent<Renderer>().enabled);
            Assert.True(second.GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void DraggedItemFollowsTheNearestHabitatSurface()
        {
            Load();
            // A box collider of scale 2 centred at y = 1 has its top face at y = 2.
            var hill = new GameObject("Hill", typeof(BoxCollider));
            // On the HABITAT layer, the hill counts as a surface for the dragged item.
            hill.layer = Lanvania.Mercury.Utility.Layers.HABITAT;
            hill.transform.position = new Vector3(-1f, 1f, 0f);
            hill.transform.localScale = new Vector3(2f, 2f, 2f);
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock", "press FlintRock(Clone)", "drag -1 2 0");
            // The comparison uses 2 decimal places.
            Assert.Equal(2f, Find("FlintRock(Clone)").transform.position.y, 2);
            Do("release");
        }

        [Fact]
        public void PlacementStartedDuringAnEruptionStopsTheVolcanosParticles()
        {
            Load();
            BuyAndPlace("Volcano", new Vector3(-7f, 0f, 2f));
            var volcano = Find("PlacementIndicators/VolcanoSpot/Volcano").transform;
            // 31 s is past the 30 s dormant phase, so the volcano is erupting.
            Do("wait 31");
            Assert.True(volcano.Find("Eruption").GetComponent<ParticleSystem>().IsAlive());
            // Placement begins during the eruption; 5.5 s later the dormant particles are checked
            // as well.
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock", "wait 5.5");
            Assert.False(volcano.Find("Dormant").GetComponent<ParticleSystem>().IsAlive());
        }

        /// <summary>Student data whose reads fail, as the cloud's do when it cannot be reached.</summary>
        private class Unreachable : Lanvania.Interface.Framework.IStudentDataProvider
        {
            /// <summary>
            /// Invoked without a null check, so a subscriber must be attached before any read.
            /// </summary>
            public event System.EventHandler<Lanvania.Interface.Framework.StudentDataProviderEventArgs> OnGetValueCompleted;
            /// <summary>
            /// Completes synchronously with failure and a null value.
            /// </summary>
            public void GetValueAsync(string key) { OnGetValueCompleted(this, new Lanvania.Interface.Framework.StudentDataProviderEventArgs(key, false, null)); }
            /// <summary>
            /// Writes are dropped.
            /// </summary>
            public void SetValueAsync<T>(string key, T value) { }
        }

        [Fact]
        public void MonkeyWhoseLookFailedToLoadKeepsThePrefabsLook()
        {
            Load();
            var bus = Resolve<IEventBus>();
            var assets = Resolve<IAssetLoader>();
            var log = Resolve<Lanvania.Interface.Framework.ILogger>();
            // Built by hand so MonkeyData reads from Unreachable, while every other dependency
            // comes from the container.
            var factory = new MonkeyFactory(bus, Resolve<IRewardGameTimer>(), assets, Resolve<IMonoBehaviourHookFactory>(), Resolve<IMonkeyAIFactory>(),
                new MonkeyData(bus, new Unreachable(), log, assets), Resolve<IHatData>(), CompositionRoot.Container.Resolve<ActivatableAction>("Customizer"), log);
            factory.Create();
            // The prefab's shared material is compared with the instance's colour; equal colours
            // mean no saved look was applied.
            var prefab = assets.MonkeyPrefab.transform.Find("MESH/Mesh").GetComponent<Renderer>().sharedMaterial;
            Assert.Equal(prefab.color, factory.GetMonkeyTransform().Find("MESH/Mesh").GetComponent<Renderer>().material.color);
        }

        [Fact]
        public void SavedVolcanoAndFlytrapComeBackTheVolcanoErupts()
        {
            Load();
            BuyAndPlace("Volcano", new Vector3(-7f, 0f, 2f));
            BuyAndPlace("VenusFlyTrap", new Vector3(3f, 0f, -3f));
            // The placed-items JSON is read as an argument before Load calls DeleteAll, so it
            // survives the reset and is saved again.
            Load(true, "JungleHabitatPlacedItems", PlayerPrefs.GetString("StudentData.JungleHabitatPlacedItems"));
            var volcano = Find("PlacementIndicators/VolcanoSpot/Volcano");
            var trap = Find("PlacementIndicators/VenusFlyTrapSpot/VenusFlyTrap");
            Assert.True(volcano.activeSelf && trap.activeSelf);
            var camera = Find("Main Camera").transform;
            var eruption = volcano.transform.Find("Eruption").GetComponent<ParticleSystem>();
            var rumble = volcano.GetComponent<AudioSource>();
            var shore = Find("ShoreBreak").transform;

            // The monkey comes near the flytrap (checked four times a second): it snaps.
            Do("wait 0.3");
            // Vector3.right puts the monkey one unit from the trap.
            Find("Monkey(Clone)").transform.position = trap.transform.position + Vector3.right;
            Do("wait 0.3");
            Assert.True(trap.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Snapping"));
            Assert.Equal("VenusFlytrapAudioClip", trap.GetComponent<AudioSource>().lastOneShot.name);

            // Dormant for 30 s; 3 s before the eruption it rumbles and the camera shakes.
            var waves = shore.position.y;
            // Timing on the reloaded scene: 0.3 + 0.3 + 26 = 26.6 s, before the rumble. Then 28.1
            // s rumbles, 30.1 s erupts and 34.1 s has the camera back at rest.
            Do("wait 26");
            Assert.NotEqual(waves, shore.position.y);
            Assert.InRange(shore.position.y, -0.1f, 0.1f);
            Assert.False(eruption.IsAlive() || rumble.isPlaying);
            Assert.True(Vector3.Distance(camera.position, new Vector3(0f, 6.5f, 9.2f)) < 0.01f);
            Do("wait 1.5");
            Assert.True(rumble.isPlaying);
            Assert.InRange(Vector3.Distance(camera.position, new Vector3(0f, 6.5f, 9.2f)), 0.001f, 0.08f);
            Do("wait 2");
            Assert.True(eruption.IsAlive());
            Do("wait 4");
            Assert.True(Vector3.Distance(camera.position, new Vector3(0f, 6.5f, 9.2f)) < 0.01f);
        }
    
        [Fact]
        public void FirstVisitTutorialPlaysThenTheLightsGoOutWhenTheTimeRunsOut()
        {
            // With the tutorial not finished, the first-visit tutorial plays.
            Load(false);
            var arrows = Find("TutorialArrows").transform;
            var music = Find("MusicAudioSource").GetComponent<AudioSource>();
            Do("wait 1");
            Assert.StartsWith("Welcome", Find("JungleHabitatNavMenu/LeftPanel/MessageBox/Text").GetComponent<Text>().text);
            Do("wait 3");
            Assert.True(arrows.Find("Customizer").gameObject.activeSelf);
            Assert.Equal("MonkeyTutorialAudioClip", Find("DialogAudioSource").GetComponent<AudioSource>().clip.name);
            // The music drops to 0.3 while the dialog plays and returns to 1 afterwards.
            Assert.Equal(0.3f, music.volume);
            Do("wait 3");
            Assert.False(arrows.Find("Customizer").gameObject.activeSelf);
            Assert.True(arrows.Find("Store").gameObject.activeSelf);
            Do("click " + Nav + "StoreButton");
            // Clicking the store during the tutorial marks it finished.
            Assert.Equal("1", PlayerPrefs.GetString("StudentData.JungleHabitatTutorialFinished"));
            Do("wait 4");
            Assert.False(arrows.Find("Store").gameObject.activeSelf);
            Assert.Equal(1f, music.volume);

            // An item still being placed when the time runs out is sold back; the lights go out one after the other.
            Do("wait 286", "click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock", "wait 3.5");
            Assert.Null(Find("FlintRock(Clone)"));
            var lights = Find("JungleHabitatLights").transform;
            // The directional light goes out first, then the left spotlight, then the centre one,
            // a second apart.
            Assert.False(lights.Find("DirectionalLight").GetComponent<Light>().enabled);
            Assert.True(lights.Find("SpotlightCenter").GetComponent<Light>().enabled && lights.Find("SpotlightLeft").GetComponent<Light>().enabled);
            Do("wait 1");
            Assert.False(lights.Find("SpotlightLeft").GetComponent<Light>().enabled);
            Assert.True(lights.Find("SpotlightCenter").GetComponent<Light>().enabled);
            Do("wait 1");
            Assert.False(lights.Find("SpotlightCenter").GetComponent<Light>().enabled);
        }
    
        [Fact]
        public void OpeningTheCustomizerBringsTheMonkeyAndTheCameraToIt()
        {
            Load();
            Do("click " + Nav + "CustomizeButton", "wait 4");
            var monkey = Find("Monkey(Clone)").transform.position;
            // The monkey is expected within 0.3 of (−3.064, −3.9285) on the ground plane.
            Assert.True(new Vector2(monkey.x + 3.064f, monkey.z + 3.9285f).magnitude < 0.3f);
            Assert.True(Vector3.Distance(Find("Main Camera").transform.position, new Vector3(-3.1f, 1f, -2.4f)) < 0.1f);
        }

        [Fact]
        public void SomeVisitsHaveOneSandSculptureOnTheBeach()
        {
            var seen = new HashSet<int>();
            // Up to 40 loads, stopping once both 0 and 1 sculptures have been seen; the test fails
            // if one of the two never appears.
            for (int i = 0; i < 40 && seen.Count < 2; i++)
            {
                Load();
                int sculptures = PlayerLoop.AllGameObjects().Count(g => g.name == "SandCastle(Clone)" || g.name == "SandMonster(Clone)");
                // There is never more than one sculpture per visit.
                Assert.InRange(sculptures, 0, 1);
                seen.Add(sculptures);
            }
            Assert.Equal(2, seen.Count);
        }
    }
}
