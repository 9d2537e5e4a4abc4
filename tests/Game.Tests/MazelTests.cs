using System.Linq;
using System.Reflection;
using Host;
using Lanvania.Activities.MouseTutorial;
using Lanvania.Mercury;
using Lanvania.Mercury.MazelCannon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Mazel Coaster and mouse tutorial scenes as their installers compose them, played through the host, and the cannon's upgrades.</summary>
    public class MazelTests
    {
        private const string Store = "MazelCoasterNavMenu/CenterPanel/StoreButton";

        internal static void Load(string scene, string xp = null)
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            if (xp != null) PlayerPrefs.SetString("StudentData.XP", xp);
            // The scene switcher is a singleton for the application's life: each test starts a new life.
            typeof(SwitchSceneOnRightClick).GetField("_created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Scenes.RegisterAll();
            SceneManager.LoadScene(scene);
            PlayerLoop.Step();
        }

        internal static void Do(params string[] lines)
        {
            foreach (var line in lines) Program.Perform(line);
        }

        [Fact]
        public void TrackPieceBoughtFromTheStoreJoinsTheTrackAndIsRefusedWithoutEnoughBits()
        {
            Load("MazelCoaster", "200");
            var studentData = Zenject.CompositionRoot.Container.Resolve<IStudentData>();

            Do("click " + Store + "/MazelCoasterStoreMenu/Grid/Loop");
            Assert.Equal(50, studentData.BoosterBits);
            Assert.Equal(new Vector3(0f, 0f, 0f), GameObject.Find("Track/LoopPiece(Clone)").transform.localPosition);
            Assert.False(GameObject.Find(Store).transform.GetChild(0).gameObject.activeSelf);

            Do("click " + Store, "click " + Store + "/MazelCoasterStoreMenu/Grid/Loop");
            Assert.Equal(50, studentData.BoosterBits);
            Assert.Equal(1, GameObject.Find("Track").transform.childCount);
            Assert.Equal("150", GameObject.Find(Store + "/MazelCoasterStoreMenu/Grid/Loop/Label").GetComponent<Text>().text);

            Do("click " + Store + "/MazelCoasterStoreMenu/Grid/Straight");
            Assert.Equal(new Vector3(0f, 0f, 4f), GameObject.Find("Track/StraightPiece(Clone)").transform.localPosition);
        }

        private static Upgrade CannonUpgrade(out IStudentData studentData)
        {
            var container = new Zenject.DiContainer();
            container.Install<ILFrameworkModule>();
            var upgrade = new GameObject("PowerUpgrade", typeof(Button)).AddComponent<Upgrade>();
            upgrade.Name = MazelCannonUpgrade.Power;
            upgrade.Prices = new[] { 10, 20, 30 };
            upgrade.GetComponent<Button>().onClick.AddListener(() => upgrade.Buy());
            container.Inject(upgrade);
            studentData = container.Resolve<IStudentData>();
            return upgrade;
        }

        [Fact]
        public void CannonUpgradeBoughtIsSavedAndLoadedWithoutChargingAgain()
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("StudentData.XP", "100");
            var upgrade = CannonUpgrade(out var studentData);
            upgrade.GetComponent<Button>().onClick.Invoke();
            upgrade.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(2, upgrade.Rank);
            Assert.Equal(70, studentData.BoosterBits);
            studentData.SaveChanges();

            var loaded = CannonUpgrade(out var reloaded);
            loaded.Load();
            Assert.Equal(2, loaded.Rank);
            Assert.Equal(20, loaded.Cost);
            Assert.Equal(70, reloaded.BoosterBits);
            Assert.Equal("2", PlayerPrefs.GetString("StudentData.MazelCannon.Power"));
        }

        [Fact]
        public void FruitLaunchedIsCollectedWhileTheBarFollowsThePomegranateDivesAndAnIdleReloadIsReprompted()
        {
            Load("MouseTutorial");
            var game = Object.FindObjectOfType<MouseTutorialGame>();
            game.FruitsRequiredToWin = 2;
            var bar = Object.FindObjectOfType<ProgressBarUI>();
            int reprompts = 0;
            Object.FindObjectOfType<ReloadButton>().ReloadRepromptNeeded += () => reprompts++;

            Do("click FruitBowl", "click LaunchNode", "wait 1.4");
            Assert.Equal(0, game.TotalFruitCollected);
            Do("wait 0.2");
            Assert.Equal(1, game.TotalFruitCollected);
            Assert.Null(GameObject.Find("Pomegranate(Clone)"));
            Do("wait 3");
            Assert.InRange(bar.Fill.fillAmount, 0.45f, 0.5f);
            Assert.Equal(-2f + 4f * bar.Fill.fillAmount, bar.CurrentLevelIndicator.position.x, 3);

            Do("click FruitBowl", "click LaunchNode", "wait 0.5", "click Pomegranate(Clone)");
            Assert.NotNull(GameObject.Find("Pomegranate(Clone)/ParticleNode/JuiceSplash(Clone)"));
            float y = GameObject.Find("Pomegranate(Clone)").transform.position.y;
            Do("wait 2");
            Assert.Equal(y - 0.5f, GameObject.Find("Pomegranate(Clone)").transform.position.y, 2);
            Assert.Equal(1, game.TotalFruitCollected);

            Do("click FruitBowl", "click LaunchNode", "wait 1.6");
            Assert.Equal(2, game.TotalFruitCollected);
            Assert.NotNull(GameObject.Find("FireworksBurst(Clone)"));
            Do("wait 8");
            Assert.Equal(0, reprompts);
            Do("wait 0.6");
            Assert.Equal(1, reprompts);
            Do("wait 10");
            Assert.Equal(2, reprompts);
        }

        [Fact]
        public void RightClickSwitchesTheHostFromTheMouseTutorialToTheCoasterAndBack()
        {
            Load("MouseTutorial");
            Do("key Mouse1");
            Assert.Equal("MazelCoaster", Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("MazelCoasterNavMenu"));
            Do("key Mouse1", "wait 0.1");
            Assert.Equal("MouseTutorial", Application.loadedLevelName);
            Assert.Single(PlayerLoop.AllGameObjects(), g => g.GetComponent<SwitchSceneOnRightClick>() != null);
        }
    }
}
