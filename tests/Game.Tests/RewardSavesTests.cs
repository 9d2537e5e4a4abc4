/*
 * Loads reward scenes through the host for a fixed student set up in PlayerPrefs, then buys, sells
 * back or places items by object path and checks the bits written back to PlayerPrefs or held by
 * the resolved IStudentData. One test instead resolves IStudentDataProvider from a fresh Zenject
 * container to see which provider is picked.
 */
using System.Reflection;
using Assets.Plugins.Uniject.Cloud;
using Host;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the reward scenes keep of the student's bits and look, played through the host.</summary>
    public class RewardSavesTests
    {
        private const string Jungle = "JungleHabitatNavMenu/CenterPanel/";

        private static void Load(string scene)
        {
            // Each test that uses Load gets the same student: all prefs wiped, then XP 500, level
            // 3 and the jungle tutorial marked finished.
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("StudentData.XP", "500");
            PlayerPrefs.SetString("StudentData.Level", "3");
            PlayerPrefs.SetString("StudentData.JungleHabitatTutorialFinished", "1");
            // Resets the private static _created flag on SwitchSceneOnRightClick by reflection so
            // each load starts with it false; if the field is renamed, GetField returns null and
            // the SetValue call throws.
            typeof(SwitchSceneOnRightClick).GetField("_created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Scenes.RegisterAll();
            SceneManager.LoadScene(scene);
            // One frame is stepped after loading, before any command runs.
            PlayerLoop.Step();
        }

        private static void Do(params string[] lines)
        {
            foreach (var line in lines) Program.Perform(line);
        }

        [Fact]
        public void AvatarItemsBoughtKeepTheirBitsSpent()
        {
            Load("AvatarCustomization");
            Do("click HairStore/Grid/Spiky", "click LogoStore/Grid/Heart");
            // Two items bought, 80 spent in total.
            Assert.Equal("80", PlayerPrefs.GetString("StudentData.BoosterBitsSpent"));
        }

        [Fact]
        public void CoasterPieceBoughtKeepsItsBitsSpent()
        {
            Load("MazelCoaster");
            Do("click MazelCoasterNavMenu/CenterPanel/StoreButton/MazelCoasterStoreMenu/Grid/Loop");
            Assert.Equal("150", PlayerPrefs.GetString("StudentData.BoosterBitsSpent"));
        }

        [Fact]
        public void JungleItemSoldBackKeepsItsRefund()
        {
            Load("JungleHabitat");
            Do("click " + Jungle + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock", "click " + Jungle + "SellbackButton",
                "click uSellBackConfirmMenu/YesButton", "wait 0.2");
            Assert.Null(GameObject.Find("FlintRock(Clone)"));
            Assert.Equal("8", PlayerPrefs.GetString("StudentData.BoosterBitsRefunded"));
        }

        [Fact]
        public void JungleItemBeingPlacedAtTheTimeOutIsRefunded()
        {
            Load("JungleHabitat");
            // Waiting 300 seconds with the rock still being placed must remove it and refund 8,
            // leaving 493 bits.
            Do("click " + Jungle + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock", "wait 300");
            Assert.Null(GameObject.Find("FlintRock(Clone)"));
            Assert.Equal(493, Zenject.CompositionRoot.Container.Resolve<IStudentData>().BoosterBits);
            Assert.Equal("8", PlayerPrefs.GetString("StudentData.BoosterBitsRefunded"));
        }

        [Fact]
        public void RewardScenesUseTheCloudsStudentDataForALoggedInCloudStudent()
        {
            PlayerPrefs.DeleteAll();
            var container = new Zenject.DiContainer();
            container.Install<ILFrameworkModule>();
            // With prefs empty the local provider is resolved; after a site code and a parsed
            // token the same container resolves the cloud one, so the choice is made at resolve
            // time.
            Assert.IsType<LocalStudentDataProvider>(container.Resolve<IStudentDataProvider>());
            PlayerPrefs.SetString("CloudSiteCode", "abc");
            container.Resolve<IOAuthTokenInfo>().ParseJson("{\"access_token\": \"t\", \"expires_in\": 60}");
            Assert.IsType<CloudStudentDataProvider>(container.Resolve<IStudentDataProvider>());
        }

        [Fact]
        public void NewStudentsMonkeyHasTheDefaultSkinAndFur()
        {
            Load("JungleHabitat");
            var material = GameObject.Find("Monkey(Clone)/MESH/Mesh").GetComponent<Renderer>().material;
            Assert.Equal("MonkeySkinTan", material.mainTexture.name);
            Assert.Equal(new Color(139f / 255f, 90f / 255f, 43f / 255f, 1f), material.color);
        }

        [Fact]
        public void JungleSellBackButtonShowsOnlyWhileAnItemIsBeingPlaced()
        {
            Load("JungleHabitat");
            Assert.Null(GameObject.Find(Jungle + "SellbackButton"));
            Do("click " + Jungle + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock");
            Assert.NotNull(GameObject.Find(Jungle + "SellbackButton"));
            // Pressing, dragging and releasing places the rock; half a second later the button
            // must be gone and a FlintRock must appear under its placement spot.
            Do("press FlintRock(Clone)", "drag -3 0 -1", "release", "wait 0.5");
            Assert.Null(GameObject.Find(Jungle + "SellbackButton"));
            Assert.NotNull(GameObject.Find("PlacementIndicators/FlintRockSpot/FlintRock"));
        }
    }
}
