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
        private const string Nav = "JungleHabitatNavMenu/CenterPanel/";

        private static void Load(bool tutorialFinished = true, params string[] saved)
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("StudentData.XP", "500");
            PlayerPrefs.SetString("StudentData.Level", "3");
            if (tutorialFinished) PlayerPrefs.SetString("StudentData.JungleHabitatTutorialFinished", "1");
            for (int i = 0; i < saved.Length; i += 2) PlayerPrefs.SetString("StudentData." + saved[i], saved[i + 1]);
            Scenes.RegisterAll();
            SceneManager.LoadScene("JungleHabitat");
            PlayerLoop.Step();
        }

        private static void Do(params string[] lines)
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
            return JsonConvert.DeserializeObject<Dictionary<string, PlaceableType>>(PlayerPrefs.GetString("StudentData.JungleHabitatPlacedItems"));
        }

        private static string At(Vector3 p)
        {
            return p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0 " + p.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Buys the item, drags it to the point and lets it go.</summary>
        private static void BuyAndPlace(string item, Vector3 to)
        {
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/" + item);
            Do("press " + item + "(Clone)", "drag " + At(to), "release", "wait 0.5");
        }

        [Fact]
        public void BoughtItemIsPlacedOnAFreeSpotRefusedOnATakenOneAndSaved()
        {
            Load();
            var camera = Find("Main Camera").transform;
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/Banana_Bunch", "wait 3");
            Assert.Equal(490, Resolve<IStudentData>().BoosterBits);
            // The camera looks down on the habitat while the item is placed.
            Assert.True(Vector3.Distance(camera.position, new Vector3(-0.183f, 16.881f, 1.7f)) < 0.1f);
            Do("press Banana_Bunch(Clone)", "drag 1 0 5", "release", "wait 0.3");
            Assert.Null(Find("Banana_Bunch(Clone)"));
            var spot = Find("PlacementIndicators/Banana_BunchSpot/Banana_Bunch");
            Assert.True(Vector3.Distance(new Vector3(1f, 0f, 5f), spot.transform.position) < 0.05f && spot.activeSelf);
            Assert.Equal(PlaceableType.Banana_Bunch, Placed().Values.Single());

            // A second bunch dragged onto the taken spot goes back to where it came from, then takes the free one.
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/Banana_Bunch");
            Do("press Banana_Bunch(Clone)", "drag 1 0 5", "release", "wait 0.5");
            Assert.Equal(new Vector3(0f, 0f, 3f), Find("Banana_Bunch(Clone)").transform.position);
            Do("press Banana_Bunch(Clone)", "drag 2 0 -7", "release", "wait 0.3");
            Assert.Null(Find("Banana_Bunch(Clone)"));
            Assert.Equal(2, Placed().Count);
            Assert.Equal("Sold out", Find("JungleHabitatStoreMenu/Grid/Banana_Bunch/Label").GetComponent<Text>().text);
            Do("wait 3");
            Assert.True(Vector3.Distance(camera.position, new Vector3(0f, 6.5f, 9.2f)) < 0.1f);
        }

        [Fact]
        public void ItemSoldBackWhilePlacedRefundsHalfItsPriceAndTheStoreButtonIsLockedUntilTheAnswer()
        {
            Load();
            var store = Find(Nav + "StoreButton").GetComponent<Button>();
            Do("click " + Nav + "StoreButton", "click JungleHabitatStoreMenu/Grid/FlintRock", "wait 0.2");
            Assert.Equal(485, Resolve<IStudentData>().BoosterBits);
            Do("click " + Nav + "SellbackButton");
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
    }
}
