// The JungleHabitat scene: the objects its installer (JungleHabitatModule), initializer and scripts look up, with the
// game's components on them: the ground, the lights, the placement spots with their static items, the monkey's roam
// spots, the nav menu, store, sell-back prompt, tutorial arrows and admin panels, and the asset loader's prefabs (kept
// under an inactive "Prefabs" object). Art is blank: meshes, textures and clips are empty placeholders. The scene's
// "Physics" object hands trigger contacts to the objects whose boxes meet, as the engine's physics would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanvania.Mercury;
using Lanvania.Mercury.Customize;
using Lanvania.Mercury.JungleHabitat;
using Lanvania.Unity3D.SimplyAStar;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    /// <summary>
    /// Build creates everything. Obj is the common builder, and Item, Spot, Monkey and Bananapult
    /// call it with _prefabs or a spot as the parent.
    /// </summary>
    public static class JungleHabitatScene
    {
        private static Transform _prefabs;

        public static void Build()
        {
            // When no resources path is set, the path falls back to the Resources folder under the
            // data path.
            if (Application.resourcesPath == null) Application.resourcesPath = Path.Combine(Application.dataPath, "Resources");
            _prefabs = new GameObject("Prefabs").transform;
            _prefabs.gameObject.SetActive(false);

            new GameObject("SceneContext").AddComponent<JungleHabitatModule>();
            new GameObject("JungleHabitatInitializer").AddComponent<JungleHabitatInitializer>();
            // This object runs TriggerContacts every frame.
            new GameObject("Physics").AddComponent<TriggerContacts>();
            new GameObject("EventBus").AddComponent<EventBus>();
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            new GameObject("ManagerContainer", typeof(TimerTicker), typeof(JungleHabitatAudioManager));
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
            camera.tag = "MainCamera";

            // Obj sets world position. The ground box is 40×1×40 and centred at y = -0.5, so its
            // top face is at y = 0.
            var ground = Obj("JungleHab_Ground", null, new Vector3(0f, -0.5f, 0f), typeof(BoxCollider));
            ground.layer = Lanvania.Mercury.Utility.Layers.HABITAT;
            ground.transform.localScale = new Vector3(40f, 1f, 40f);
            var shore = Obj("ShoreBreak", null, new Vector3(0f, 0f, -12f)).AddComponent<ShoreBreak>();
            shore.MinHeight = -0.1f;
            shore.MaxHeight = 0.1f;

            var lights = new GameObject("JungleHabitatLights").transform;
            Obj("DirectionalLight", lights, Vector3.up * 10f, typeof(Light));
            // The three spotlights start disabled; only the directional light is on.
            foreach (var spot in new[] { "SpotlightCenter", "SpotlightLeft", "SpotlightRight" }) Obj(spot, lights, Vector3.up * 8f, typeof(Light)).GetComponent<Light>().enabled = false;

            var roam = Obj("ValidPositions", null, Vector3.zero, typeof(ValidPositionProvider)).transform;
            // Four roam points, each named Position, are children of the provider's object.
            foreach (var p in new[] { new Vector3(3f, 0f, -1f), new Vector3(-2f, 0f, 1f), new Vector3(1f, 0f, -4f), new Vector3(-1f, 0f, -3f) }) Obj("Position", roam, p);

            // Placement spots: each holds its static item, a child named after the item's type.
            var spots = new GameObject("PlacementIndicators").transform;
            // Each spot's item is built at the spot's own position, because Item places its
            // objects at its parent's position.
            Spot(spots, PlaceableType.Hut, new Vector3(-5f, 0f, -4f));
            Spot(spots, PlaceableType.Tree_2, new Vector3(4f, 0f, 2f));
            Spot(spots, PlaceableType.Tree_3, new Vector3(6f, 0f, -1f));
            Spot(spots, PlaceableType.Piano, new Vector3(-2f, 0f, 3f));
            Spot(spots, PlaceableType.Bongos, new Vector3(0f, 0f, -6f));
            Spot(spots, PlaceableType.Volcano, new Vector3(-7f, 0f, 2f));
            Spot(spots, PlaceableType.VenusFlyTrap, new Vector3(3f, 0f, -3f));
            Spot(spots, PlaceableType.FlintRock, new Vector3(-3f, 0f, -1f));
            // Banana_Bunch appears twice, which gives two spots with the same name,
            // Banana_BunchSpot.
            Spot(spots, PlaceableType.Banana_Bunch, new Vector3(1f, 0f, 5f));
            Spot(spots, PlaceableType.Banana_Bunch, new Vector3(2f, 0f, -7f));

            var assets = new GameObject("AssetLoader").AddComponent<JungleHabitatAssetLoader>();
            // Every public AudioClip field of the loader gets a 2-second clip, named after the
            // field with Injection removed.
            foreach (var field in typeof(JungleHabitatAssetLoader).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            {
                field.SetValue(assets, Clip(field.Name.Replace("Injection", ""), 2f));
            }
            assets.MonkeyPrefabInjection = Monkey();
            // One store item is made per PlaceableType name, in the order GetNames returns them.
            // Bananapult gets its own rig; every other name gets a box from Item at the holder's
            // position.
            assets.StoreItems = Enum.GetNames(typeof(PlaceableType)).Select(t => t == "Bananapult" ? Bananapult() : Item(t, _prefabs)).ToArray();
            assets.Hats = new[] { Art("CrownHat"), Art("PirateHat") };
            // Three 4×4 textures are made, each named after its skin.
            assets.MonkeyCustomizerSkinColorTextures = new[] { "MonkeySkinTan", "MonkeySkinSpots", "MonkeySkinStripes" }.Select(n => new Texture2D(4, 4) { name = n }).ToArray();
            assets.ThrowableBananaPrefabInjection = Art("ThrowableBanana");
            assets.SandCastlePrefabInjection = Art("SandCastle");
            assets.SandMonsterPrefabInjection = Art("SandMonster");

            // UI
            var navMenu = new GameObject("JungleHabitatNavMenu");
            var center = Ui("CenterPanel", navMenu.transform);
            Ui("PauseButton", center, typeof(uPauseButton), typeof(uNavMenuButton), typeof(Image));
            Ui("LetsGoButton", center, typeof(uLetsGoButton), typeof(Image));
            // The store, customize and sell-back buttons are tree nodes wired to open their
            // panels; only the store button gets an extra script.
            var storeButton = Node("StoreButton", center, typeof(JungleHabitatNavMenuStoreButton));
            var customizeButton = Node("CustomizeButton", center);
            var sellbackButton = Node("SellbackButton", center);
            Hidden(Ui("Text", Ui("MessageBox", Ui("LeftPanel", navMenu.transform), typeof(uMessageBox)), typeof(Text)));
            var booster = new GameObject("BoosterMessages", typeof(AudioSource)).AddComponent<BoosterMessages>();
            booster.LetsGo = Clip("LetsGo", 2f);
            booster.TimeToGoWarning = Clip("TimeToGo", 3f);
            new GameObject("uGUISoundSource", typeof(AudioSource)).AddComponent<UISoundSource>().UIClick = Clip("Click", 0.2f);

            // The sell-back prompt opens with the sell-back button; its answers close it.
            var confirm = Ui("uSellBackConfirmMenu", null, typeof(uUITreeNode), typeof(uConfirmMenu)).GetComponent<uConfirmMenu>();
            Hidden(Ui("YesButton", confirm.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(confirm.Yes);
            Hidden(Ui("NoButton", confirm.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(confirm.No);
            sellbackButton.GetComponent<Button>().onClick.AddListener(confirm.GetComponent<uUITreeNode>().Activate);

            // The store: one button per item of its item manager.
            var storeTemplate = Ui("StoreItemButton", _prefabs, typeof(Image));
            Ui("Label", storeTemplate, typeof(Text));
            // The store menu carries the item manager that its grid's factory reads, and the grid
            // itself is the button parent.
            var storeMenu = Ui("JungleHabitatStoreMenu", null, typeof(ItemManager));
            var buttons = Ui("Grid", storeMenu).gameObject.AddComponent<JungleHabitatItemButtonFactory>();
            buttons.ItemManager = storeMenu.GetComponent<ItemManager>();
            buttons.ButtonParent = (RectTransform)buttons.transform;
            buttons.ButtonPrefab = storeTemplate.gameObject;

            // The monkey customizer widget, copied by the UI factory: its skin, fur colour and hat buttons' grids.
            var widget = Ui("MonkeyCustomizerWidget", _prefabs, typeof(MonkeyCustomizer));
            foreach (var grid in new[] { "SkinButtons", "FurColorButtons", "HatButtons" }) Ui(grid, widget);
            assets.MonkeyCustomizerWidgetPrefabInjection = widget.gameObject;
            assets.MonkeyCustomizerColorButtonPrefabInjection = Ui("MonkeyCustomizerColorButton", _prefabs, typeof(Button), typeof(Image)).gameObject;
            var hatTemplate = Ui("MonkeyCustomizerHatButton", _prefabs, typeof(Image));
            Ui("Label", hatTemplate, typeof(Text));
            assets.MonkeyCustomizerHatButtonPrefabInjection = hatTemplate.gameObject;

            var arrows = new GameObject("TutorialArrows").transform;
            // Five arrows are made, each at the origin with a TutorialArrow, and each is passed
            // through Hidden.
            foreach (var id in new[] { "Store", "Customizer", "BananaButton", "BananaPlacement", "Bananapult" }) Hidden(Obj(id, arrows, Vector3.zero, typeof(TutorialArrow)).transform);

            var pause = Ui("PauseScreen", null, typeof(uUITreeNode), typeof(uPauseScreen));
            Hidden(Ui("ContinueButton", pause, typeof(Button))).GetComponent<Button>().onClick.AddListener(pause.GetComponent<uPauseScreen>().Continue);
            // AdminPanels returns the menu component; only its debug and reset buttons are wired
            // here.
            var adminMenu = AdminPanels<JungleHabitatAdminMenu>();
            Hidden(Ui("DebugStudentDataButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.DebugStudentData);
            Hidden(Ui("ResetStudentDataButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.ResetStudentData);
        }

        private static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
        {
            // The GameObject constructor adds the components. SetParent keeps local values, then
            // the position is set in world space, so the given position is absolute whatever the
            // parent.
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = position;
            var renderer = go.GetComponent<Renderer>();
            // Any renderer, including a particle renderer, gets a fresh material named after the
            // object.
            if (renderer != null) renderer.sharedMaterial = new Material { name = name };
            return go;
        }

        /// <summary>A nav button that opens its panel of the UI tree (and raises its action) when clicked.</summary>
        private static Transform Node(string name, Transform parent, params Type[] components)
        {
            // The base node components come first, followed by any extras; a click activates the
            // node's uUITreeNode.
            var node = Ui(name, parent, new[] { typeof(uUITreeNode), typeof(ActivatableAction), typeof(uNavMenuButton), typeof(Image) }.Concat(components).ToArray());
            node.GetComponent<Button>().onClick.AddListener(node.GetComponent<uUITreeNode>().Activate);
            return node;
        }

        private static AudioClip Clip(string name, float seconds)
        {
            // Clips are mono at 44100 Hz, so 2 s is 88,200 samples.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        private static GameObject Art(string name)
        {
            return Obj(name, _prefabs, Vector3.zero, typeof(MeshRenderer));
        }

        /// <summary>An item as placed or dragged: a box with the parts its type's scripts look for.</summary>
        private static GameObject Item(string type, Transform parent)
        {
            // Every item is a box with a renderer, a collider and a Rigidbody, placed at its
            // parent's world position. The Rigidbody lets TriggerContacts start contact pairs from
            // it.
            var item = Obj(type, parent, parent.position, typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody));
            if (type.StartsWith("Tree"))
            {
                // Trees get a climb path with waypoints 0.3, 1.2 and 2.2 above the base. For the
                // Tree_2 spot at (4, 0, 2), the top waypoint is at (4, 2.2, 2).
                var path = Obj("ClimbPath", item.transform, parent.position);
                foreach (var y in new[] { 0.3f, 1.2f, 2.2f }) Obj("Waypoint", path.transform, parent.position + Vector3.up * y);
            }
            else if (type == "Hut")
            {
                item.AddComponent<Animator>();
                // For the hut spot at (-5, 0, -4), JumpStartPosition is at (-5, 0, -3).
                // SwingHandTarget, at the end of the joint4 to joint6 chain, is at (-5, 1, -2.5).
                Obj("JumpStartPosition", item.transform, parent.position + new Vector3(0f, 0f, 1f));
                var joint = Obj("joint6", Obj("joint5", Obj("joint4", item.transform, parent.position).transform, parent.position).transform, parent.position);
                Obj("SwingHandTarget", joint.transform, parent.position + new Vector3(0f, 1f, 1.5f));
            }
            else if (type == "Piano" || type == "Bongos")
            {
                // The player position is one unit toward -Z from the instrument.
                Obj("PlayerPosition", item.transform, parent.position + new Vector3(0f, 0f, -1f));
            }
            else if (type == "Volcano")
            {
                Obj("LavaFlow", item.transform, parent.position, typeof(MeshRenderer));
                Obj("Dormant", item.transform, parent.position).AddComponent<ParticleSystem>();
                // Eruption is stopped at once, while Dormant is left as created.
                Obj("Eruption", item.transform, parent.position).AddComponent<ParticleSystem>().Stop();
            }
            else if (type == "VenusFlyTrap")
            {
                item.AddComponent<Animator>();
            }
            return item;
        }

        /// <summary>A placement spot: its collider, its glow, and its static item.</summary>
        private static void Spot(Transform spots, PlaceableType type, Vector3 position)
        {
            // The spot is named after the type plus Spot, such as HutSpot, and the glow child's
            // particle renderer gets a material through Obj.
            var spot = Obj(type + "Spot", spots, position, typeof(BoxCollider));
            Obj("Glow", spot.transform, position, typeof(ParticleSystemRenderer));
            Item(type.ToString(), spot.transform);
        }

        private static GameObject Monkey()
        {
            // The root carries an Animator and a collider. The mesh sits under MESH/Mesh, and the
            // head bone is at (0, 1, 0) under BND/monkey14:Neck_BND.
            var monkey = Obj("Monkey", _prefabs, Vector3.zero, typeof(Animator), typeof(BoxCollider));
            Obj("Mesh", Obj("MESH", monkey.transform, Vector3.zero).transform, Vector3.zero, typeof(SkinnedMeshRenderer));
            Obj("monkey14:Head_BND", Obj("monkey14:Neck_BND", Obj("BND", monkey.transform, Vector3.zero).transform, Vector3.zero).transform, Vector3.up);
            return monkey;
        }

        private static GameObject Bananapult()
        {
            var pult = Obj("Bananapult", _prefabs, Vector3.zero, typeof(BoxCollider));
            // Twelve bananas are made, named Banana_1 to Banana_12.
            for (int i = 1; i <= 12; i++) Obj("Banana_" + i, pult.transform, Vector3.zero, typeof(MeshRenderer));
            var joint = Obj("Joint", pult.transform, Vector3.up * 0.5f);
            // In world heights, Joint sits at 0.5 and the spawn point at 1.5.
            Obj("BananaInstantiateLocation", joint.transform, Vector3.up * 1.5f);
            Obj("Bananapult1", joint.transform, Vector3.up, typeof(BoxCollider));
            Obj("BananapultBase", pult.transform, Vector3.zero, typeof(BoxCollider));
            // The loader spot sits at (1.5, 0, 0) and holds a banana bunch that Item builds there.
            var loader = Obj("BananaBunchPlacementIndicator", pult.transform, new Vector3(1.5f, 0f, 0f), typeof(BoxCollider));
            Item("Banana_Bunch", loader.transform);
            return pult;
        }

        /// <summary>
        /// The engine's trigger contacts: an object with a Rigidbody whose collider box meets another enabled collider
        /// box gets OnTriggerEnter, then OnTriggerStay each frame, then OnTriggerExit, and so does the other object.
        /// </summary>
        public class TriggerContacts : MonoBehaviour
        {
            /// <summary>
            /// These are the pairs that were touching at the end of the last frame, each stored
            /// with its Rigidbody side first.
            /// </summary>
            private HashSet<Tuple<Collider, Collider>> _touching = new HashSet<Tuple<Collider, Collider>>();

            public void LateUpdate()
            {
                // Only enabled colliders on objects active in the hierarchy count, so anything
                // under an inactive Prefabs holder never takes part.
                var colliders = PlayerLoop.AllGameObjects().Where(g => g.activeInHierarchy)
                    .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
                var now = new HashSet<Tuple<Collider, Collider>>();
                // Only a collider whose object has a Rigidbody starts a pair, and colliders on the
                // same object never pair.
                foreach (var a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                {
                    foreach (var b in colliders.Where(c => c.gameObject != a.gameObject && Meet(a.transform, c.transform)))
                    {
                        // When both objects have Rigidbodies, each would find the other; the
                        // reversed check keeps just one of the two orders.
                        if (!now.Contains(Tuple.Create(b, a))) now.Add(Tuple.Create(a, b));
                    }
                }
                // A pair that existed last frame in either order gets OnTriggerStay; a new pair
                // gets OnTriggerEnter.
                foreach (var pair in now) Send(pair, _touching.Contains(pair) || _touching.Contains(Tuple.Create(pair.Item2, pair.Item1)) ? "OnTriggerStay" : "OnTriggerEnter");
                // Last frame's pairs that appear in neither order now get OnTriggerExit. ToList
                // takes a snapshot of them before any message goes out.
                foreach (var pair in _touching.Where(p => !now.Contains(p) && !now.Contains(Tuple.Create(p.Item2, p.Item1))).ToList()) Send(pair, "OnTriggerExit");
                _touching = now;
            }

            private static bool Meet(Transform a, Transform b)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Boxes come from the transforms, not the colliders: each is a box of its
                    // lossyScale centred on its position. Two boxes meet only if, on every axis,
                    // twice the centre gap is strictly less than the sum of sizes. For the ground
                    // (y -0.5, height 1) and an item of size 1 at y 0, 2 × 0.5 = 1 < 2, so they
                    // meet on Y. On X they meet while the gap is under 20.5.
                    if (Mathf.Abs(a.position[i] - b.position[i]) * 2f >= Mathf.Abs(a.lossyScale[i]) + Mathf.Abs(b.lossyScale[i])) return false;
                }
                return true;
            }

            private static void Send(Tuple<Collider, Collider> pair, string message)
            {
                // Each side gets the message with the other collider as its argument. The null
                // check is made again before the second send, so it runs after the first side's
                // handlers have finished.
                if (pair.Item1 != null && pair.Item2 != null) pair.Item1.gameObject.SendMessage(message, pair.Item2);
                if (pair.Item1 != null && pair.Item2 != null) pair.Item2.gameObject.SendMessage(message, pair.Item1);
            }
        }
    }
}
