// The MazelCoaster scene: the objects its installer (MazelCoasterModule) looks up, with the game's components on them,
// the store of track pieces, the admin panels, and the right-click switch to the mouse tutorial. Art is blank; the
// store button template and the track pieces are prefabs kept under an inactive "Prefabs" object.
using System;
using System.Linq;
using Lanvania.Interface.Enum;
using Lanvania.Mercury;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class MazelCoasterScene
    {
        /// <summary>
        /// Creates every object of the scene in one pass; the Prefabs parent and the button
        /// template come first because the track pieces and the button factory below refer to them.
        /// </summary>
        public static void Build()
        {
            // The parent is made inactive so the button template and the track piece prefabs under
            // it stay out of the running scene while still being referable.
            var prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            var buttonPrefab = Ui("StoreItemButton", prefabs, typeof(Image));
            Ui("Graphic", buttonPrefab, typeof(Image));
            Ui("LockOverlay", buttonPrefab, typeof(Image));
            Ui("Label", buttonPrefab, typeof(Text));

            new GameObject("SceneContext").AddComponent<MazelCoasterModule>();
            // The managers share one object, so the AudioSource added here is the one handed to
            // the music manager below.
            var managers = new GameObject("ManagerContainer", typeof(TimerTicker), typeof(MazelCoasterCameraManager), typeof(MazelCoasterSellbackManager),
                typeof(MazelCoasterCharacterManager), typeof(AudioSource));
            // The track manager gets a fresh, empty Track object as its Track transform.
            managers.AddComponent<MazelCoasterTrackManager>().Track = new GameObject("Track").transform;
            var music = managers.AddComponent<MazelCoasterAudioManager>();
            music.BackgroundMusicAudioSource = managers.GetComponent<AudioSource>();
            // A 90-second clip, 3,969,000 samples at 44100 Hz.
            music.BackgroundMusicAudioClip = Clip("CoasterMusic", 90f);

            var navMenu = new GameObject("MazelCoasterNavMenu", typeof(MazelCoasterNavMenuController));
            var center = Ui("CenterPanel", navMenu.transform);
            var store = Ui("StoreButton", center, typeof(uUITreeNode), typeof(Image), typeof(Button));
            // A click on the store button activates its tree node, which holds the store menu
            // created next as a child.
            store.GetComponent<Button>().onClick.AddListener(store.GetComponent<uUITreeNode>().Activate);
            var storeMenu = Ui("MazelCoasterStoreMenu", store, typeof(MazelCoasterTrackItemManager));
            var pieces = storeMenu.GetComponent<MazelCoasterTrackItemManager>();
            // Three pieces with IDs 1 to 3: Straight costs 0 with level requirement 0, Loop costs
            // 150 with 0, and Corkscrew costs 400 with level 5.
            pieces.Items = new[] { Piece(1, "Straight", 0, 0, prefabs), Piece(2, "Loop", 150, 0, prefabs), Piece(3, "Corkscrew", 400, 5, prefabs) }.ToList();
            var factory = storeMenu.gameObject.AddComponent<MazelCoasterItemButtonFactory>();
            factory.ItemManager = pieces;
            // The cast throws InvalidCastException unless the Grid's transform is a RectTransform.
            factory.ButtonParent = (RectTransform)Ui("Grid", storeMenu);
            factory.ButtonPrefab = buttonPrefab.gameObject;
            Ui("LetsGoButton", center, typeof(uLetsGoButton), typeof(Image));
            Ui("PauseButton", center, typeof(uPauseButton), typeof(uNavMenuButton), typeof(Image));
            Ui("PlayButton", center, typeof(NavMenuButtonWithSpriteOverride), typeof(Image));
            Ui("CustomizeButton", center, typeof(ActivatableAction));
            // Builds LeftPanel, then MessageBox with a uMessageBox under it, then a Text child
            // that starts inactive.
            Ui("Text", Ui("MessageBox", Ui("LeftPanel", navMenu.transform), typeof(uMessageBox)), typeof(Text)).gameObject.SetActive(false);

            var booster = new GameObject("BoosterMessages", typeof(AudioSource)).AddComponent<MazelCoasterBoosterMessages>();
            booster.LetsGo = Clip("LetsGo", 2f);
            booster.TimeToGoWarning = Clip("TimeToGo", 3f);
            new GameObject("uGUISoundSource", typeof(AudioSource)).AddComponent<UISoundSource>().UIClick = Clip("Click", 0.2f);
            // The pause screen and the two confirm menus below are passed a null parent rather
            // than a panel of the nav menu.
            var pause = Ui("PauseScreen", null, typeof(uUITreeNode), typeof(uPauseScreen));
            var resume = Ui("ContinueButton", pause, typeof(Button));
            // The continue button calls the pause screen's Continue and starts inactive.
            resume.GetComponent<Button>().onClick.AddListener(pause.GetComponent<uPauseScreen>().Continue);
            resume.gameObject.SetActive(false);
            var adminMenu = AdminPanels<uAdminMenu>();
            // The two admin buttons call SaveStudentData and DisableTimer on the admin menu that
            // AdminPanels returned.
            Hidden(Ui("SaveStudentDataButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.SaveStudentData);
            Hidden(Ui("DisableTimerButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.DisableTimer);
            new GameObject("ClickThroughDetector", typeof(ClickThroughDetector));
            Ui("uConfirmMenu", null, typeof(uUITreeNode), typeof(uConfirmMenu));
            Ui("uSellBackConfirmMenu", null, typeof(uUITreeNode), typeof(MazelCoasterSellbackConfirmMenu));
            // A right click switches to the mouse tutorial, whose scene switches back to this one.
            new GameObject("SceneSwitcher").AddComponent<SwitchSceneOnRightClick>().NextScene = UnityScene.MouseTutorial;
        }

        /// <summary>
        /// Each piece's prefab is parented under the inactive Prefabs object with its local
        /// transform kept, and its Sprite is a new Sprite named after the piece.
        /// </summary>
        private static ItemData Piece(int id, string name, int price, int level, Transform prefabs)
        {
            var prefab = new GameObject(name + "Piece", typeof(MeshRenderer), typeof(MazelCoasterTrackPiece));
            prefab.transform.SetParent(prefabs, false);
            return new ItemData { ID = id, Name = name, Price = price, LevelReq = level, Sprite = new Sprite { name = name }, Prefab = prefab };
        }

        private static AudioClip Clip(string name, float seconds)
        {
            // Mono clip at 44100 Hz with no sample data set; the length in samples is the seconds
            // times 44100, truncated, so 0.2 gives 8820.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
