/*
 * Drives the jungle habitat scene through the host with the Load and Do helpers imported from
 * JungleHabitatTests, clicking the customize view's widget and checking the monkey's material, its
 * hat and what is saved in PlayerPrefs. The constants are object paths: Widget prefixes the
 * spawned widget's buttons, and Head is the monkey's head bone, under which a worn hat's clone
 * appears.
 */
using Lanvania.Mercury;
using UnityEngine;
using Xunit;
using Zenject;
using static Game.Tests.JungleHabitatTests;

namespace Game.Tests
{
    /// <summary>The monkey customizer of the jungle habitat scene as the host builds it.</summary>
    public class MonkeyCustomizerTests
    {
        private const string Customize = "click JungleHabitatNavMenu/CenterPanel/CustomizeButton";
        private const string Widget = "MonkeyCustomizerWidget(Clone)/";
        private const string Head = "Monkey(Clone)/BND/monkey14:Neck_BND/monkey14:Head_BND/";

        private static Material MonkeyMaterial()
        {
            // Finds the monkey's mesh by its full path; throws NullReferenceException when no
            // monkey is loaded.
            return GameObject.Find("Monkey(Clone)/MESH/Mesh").GetComponent<Renderer>().material;
        }

        [Fact]
        public void WidgetIsShownWhileTheCustomizeViewIsOn()
        {
            Load();
            // The widget exists only between the customize click and leaving for the store.
            Assert.Null(GameObject.Find(Widget));
            Do(Customize, "wait 0.1");
            Assert.NotNull(GameObject.Find(Widget + "HatButtons/CrownHat"));
            Do("click JungleHabitatNavMenu/CenterPanel/StoreButton");
            Assert.Null(GameObject.Find(Widget));
        }

        [Fact]
        public void SkinAndFurColourButtonsChangeTheMonkeyAndAreKeptAfterARestart()
        {
            Load();
            Do(Customize, "wait 0.1", "click " + Widget + "SkinButtons/MonkeySkinSpots", "click " + Widget + "FurColorButtons/FurColor1");
            Assert.Equal("MonkeySkinSpots", MonkeyMaterial().mainTexture.name);
            Assert.Equal(new Color(60f / 255f, 40f / 255f, 30f / 255f, 1f), MonkeyMaterial().color);
            // Reloads with the MonkeyData string saved in PlayerPrefs, so the look must come back
            // from the save and not from the live scene.
            Load(true, "MonkeyData", PlayerPrefs.GetString("StudentData.MonkeyData"));
            Assert.Equal("MonkeySkinSpots", MonkeyMaterial().mainTexture.name);
            Assert.Equal(new Color(60f / 255f, 40f / 255f, 30f / 255f, 1f), MonkeyMaterial().color);
        }

        [Fact]
        public void HatIsBoughtWornAgainFromTheOwnedOnesAndKeptATooDearOneIsRefused()
        {
            Load();
            Do(Customize, "wait 0.1", "click " + Widget + "HatButtons/PirateHat", "wait 0.1");
            // The pirate hat takes BoosterBits to 350 and records 150 spent.
            Assert.Equal(350, CompositionRoot.Container.Resolve<IStudentData>().BoosterBits);
            Assert.Equal("150", PlayerPrefs.GetString("StudentData.BoosterBitsSpent"));
            Assert.NotNull(GameObject.Find(Head + "PirateHat(Clone)"));
            // 400 bits for the crown, 350 left: refused. The bare head, then the pirate hat again, for nothing.
            Do("click " + Widget + "HatButtons/CrownHat", "click " + Widget + "HatButtons/none", "wait 0.1");
            Assert.Null(GameObject.Find(Head + "PirateHat(Clone)"));
            Assert.Null(GameObject.Find(Head + "CrownHat(Clone)"));
            Do("click " + Widget + "HatButtons/PirateHat", "wait 0.1");
            // Still 350: wearing an owned hat again charges nothing, and the reload with the saved
            // MonkeyHatData must bring it back.
            Assert.Equal(350, CompositionRoot.Container.Resolve<IStudentData>().BoosterBits);
            Load(true, "MonkeyHatData", PlayerPrefs.GetString("StudentData.MonkeyHatData"));
            Assert.NotNull(GameObject.Find(Head + "PirateHat(Clone)"));
        }
    }
}
