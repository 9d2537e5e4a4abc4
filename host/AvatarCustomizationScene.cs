// The AvatarCustomization scene: the objects its installer (AvatarCustomizationModule) and its scripts look up, with
// the game's components on them and the item lists of its managers. Art is blank: sprites, textures, meshes and clips
// are empty placeholders, and the button templates are kept under an inactive "Prefabs" object.
using System;
using System.Linq;
using Lanvania.Mercury;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    /// <summary>
    /// Build creates every object in one call; the private helpers below share the _prefabs holder
    /// that Build sets up first, so Template and Art must not run before it.
    /// </summary>
    public static class AvatarCustomizationScene
    {
        /// <summary>
        /// Set at the start of each Build; the button templates and the hair and glasses art are
        /// all parented here.
        /// </summary>
        private static Transform _prefabs;

        public static void Build()
        {
            // The holder is made inactive before anything is added to it, so the four button
            // templates and the art built later sit under an inactive parent from the start.
            _prefabs = new GameObject("Prefabs").transform;
            _prefabs.gameObject.SetActive(false);
            // Each template gets an Image root plus one child per name. Label becomes a Text,
            // LockOverlay an Image, and any other name gets the given graphic type. SpriteButton's
            // Graphic is therefore an Image and TextureButton's a RawImage.
            var spriteButton = Template("SpriteButton", typeof(Image), "Graphic", "Label", "LockOverlay");
            var textureButton = Template("TextureButton", typeof(RawImage), "Graphic", "Label", "LockOverlay");
            var colorButton = Template("ColorButton", typeof(Image), "Color");
            var styleToggle = Template("StyleToggle", typeof(Image), "Graphic");

            new GameObject("SceneContext").AddComponent<AvatarCustomizationModule>();

            // One object holds the ticker, the gallery manager and the AudioSource that the music
            // manager is pointed at next.
            var managers = new GameObject("ManagerContainer", typeof(TimerTicker), typeof(AvatarGalleryManager), typeof(AudioSource));
            var music = managers.AddComponent<AvatarCustomizationAudioManager>();
            music.BackgroundMusicAudioSource = managers.GetComponent<AudioSource>();
            // A 120-second clip at 44100 Hz is a silent mono clip of 5,292,000 samples.
            music.BackgroundMusicAudioClip = Clip("Music", 120f);

            var navMenu = new GameObject("AvatarCustomizationNavMenu");
            var center = Ui("CenterPanel", navMenu.transform);
            // The five nav buttons share one parent and each carries a UISoundTrigger; only the
            // pause button also has uNavMenuButton.
            NavButton("PauseButton", center, typeof(uPauseButton), typeof(uNavMenuButton), typeof(Image), typeof(UISoundTrigger));
            NavButton("LetsGoButton", center, typeof(uLetsGoButton), typeof(Image), typeof(UISoundTrigger));
            NavButton("UndoButton", center, typeof(AvatarCustomizationUndoButton), typeof(Image), typeof(UISoundTrigger));
            NavButton("ResetButton", center, typeof(AvatarCustomizationResetButton), typeof(Image), typeof(UISoundTrigger));
            NavButton("RandomizeButton", center, typeof(AvatarCustomizationRandomButton), typeof(Image), typeof(UISoundTrigger));
            // The gallery toggle's two states show the customizer or the gallery.
            Ui("CustomizerButton", center, typeof(uUITreeNode), typeof(ActivatableAction), typeof(TwoStateUITrigger)).GetComponent<TwoStateUITrigger>().ActiveState = ToggleState.A;
            Ui("GalleryButton", center, typeof(uUITreeNode), typeof(ActivatableAction), typeof(TwoStateUITrigger)).GetComponent<TwoStateUITrigger>().ActiveState = ToggleState.B;
            // The toggle sits at the root with one Image child per state: Customize for A, Gallery
            // for B. Its own click listener calls Toggle to switch between them.
            var galleryToggle = Ui("GalleryToggle", null, typeof(TwoStateToggle), typeof(UISoundTrigger)).GetComponent<TwoStateToggle>();
            galleryToggle.GraphicA = Ui("Customize", galleryToggle.transform, typeof(Image)).GetComponent<Image>();
            galleryToggle.GraphicB = Ui("Gallery", galleryToggle.transform, typeof(Image)).GetComponent<Image>();
            galleryToggle.GetComponent<Button>().onClick.AddListener(galleryToggle.Toggle);
            // This is built inside out. LeftPanel goes under the nav menu, MessageBox with its
            // uMessageBox under that, and the Text under the message box. Only the Text is passed
            // through Hidden.
            Hidden(Ui("Text", Ui("MessageBox", Ui("LeftPanel", navMenu.transform), typeof(uMessageBox)), typeof(Text)));

            var booster = new GameObject("BoosterMessages", typeof(AudioSource)).AddComponent<BoosterMessages>();
            // The clips are 2 s and 3 s long, which is 88,200 and 132,300 samples.
            booster.LetsGo = Clip("LetsGo", 2f);
            booster.TimeToGoWarning = Clip("TimeToGo", 3f);
            // The click clip is 0.2 s, or 8,820 samples.
            new GameObject("uGUISoundSource", typeof(AudioSource)).AddComponent<UISoundSource>().UIClick = Clip("Click", 0.2f);
            new GameObject("PopupMenu", typeof(PopupMenu));
            // The gallery's button factory sits two levels down: AvatarGalleryPanel, then
            // ScrollView, then Gallery.
            Ui("Gallery", Ui("ScrollView", Ui("AvatarGalleryPanel", null)), typeof(AvatarGalleryButtonFactory));
            new GameObject("PhotoBoothCamera", typeof(AvatarScreenshotCamera));

            var pause = Ui("PauseScreen", null, typeof(uUITreeNode), typeof(uPauseScreen));
            // The continue button's click calls the pause screen's Continue.
            Hidden(Ui("ContinueButton", pause, typeof(Button), typeof(UISoundTrigger))).GetComponent<Button>().onClick.AddListener(pause.GetComponent<uPauseScreen>().Continue);

            // AdminPanels returns the admin menu component, and each of its four data and timer
            // methods gets its own button here.
            var adminMenu = AdminPanels<uAdminMenu>();
            Hidden(Ui("SaveStudentDataButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.SaveStudentData);
            Hidden(Ui("DebugStudentDataButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.DebugStudentData);
            Hidden(Ui("ResetStudentDataButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.ResetStudentData);
            Hidden(Ui("DisableTimerButton", adminMenu.transform, typeof(Button))).GetComponent<Button>().onClick.AddListener(adminMenu.DisableTimer);

            var package = new GameObject("AvatarPackage");
            // All six item managers are added to this one Managers object under AvatarPackage.
            var items = new GameObject("Managers");
            items.transform.SetParent(package.transform);
            // Item's price and level default to 0. Curly is ID 3 with price 120 and LevelReq 2,
            // while Short is free and has no level requirement.
            var hair = Manager<AvatarHairItemManager>(items, Item(1, "Short"), Item(2, "Spiky", 50), Item(3, "Curly", 120, 2));
            var glasses = Manager<AvatarGlassesItemManager>(items, Item(0, "NoGlasses"), Item(1, "Round"), Item(2, "Star", 80));
            var patterns = Manager<AvatarPatternItemManager>(items, Item(13, "Plain"), Item(14, "Stripes", 40), Item(15, "Dots", 60));
            var logos = Manager<AvatarLogoItemManager>(items, Item(74, "Lightning"), Item(75, "Heart", 30), Item(76, "Rocket", 90, 3));
            // Shirts and pants have three free styles each; their managers feed the style toggles,
            // not the stores.
            var shirts = Manager<AvatarShirtItemManager>(items, Item(0, "ShortSleeve"), Item(1, "TankTop"), Item(2, "LongSleeve"));
            var pants = Manager<AvatarPantsItemManager>(items, Item(0, "Shorts"), Item(1, "Leggings"), Item(2, "Pants"));
            // One material is shared by all three hair meshes, and AvatarColors later gets this
            // same instance as HairMat.
            var hairMat = new Material { name = "Hair" };
            // For each name, First picks the item with that Name and throws if there is none. The
            // new art object becomes that item's Prefab, and its MeshRenderer takes the shared
            // hair material.
            foreach (var name in new[] { "Short", "Spiky", "Curly" }) (hair.FetchAllData().First(i => i.Name == name).Prefab = Art("Hair" + name)).GetComponent<MeshRenderer>().sharedMaterial = hairMat;
            // Only Round and Star get meshes; the NoGlasses item keeps no Prefab.
            foreach (var name in new[] { "Round", "Star" }) glasses.FetchAllData().First(i => i.Name == name).Prefab = Art("Glasses" + name);

            // All seven pickers share one object under AvatarPackage, and the toggle and store
            // builders below fetch them from it by type.
            var pickers = new GameObject("Pickers", typeof(AvatarShirtPicker), typeof(AvatarPantsPicker), typeof(AvatarShirtPatternPicker),
                typeof(AvatarPantsPatternPicker), typeof(AvatarHairPicker), typeof(AvatarGlassesPicker), typeof(AvatarLogoPicker));
            pickers.transform.SetParent(package.transform);

            var avatar = new GameObject("Avatar", typeof(Spinnable), typeof(Animation));
            avatar.transform.SetParent(package.transform);
            // Twelve 2-second clips are added, each registered on the avatar's Animation under its
            // own name.
            foreach (var clip in new[] { "Idle1", "Idle2", "Idle3", "Idle4", "Idle5", "Yawn", "Bored1", "LookAround", "LookPants", "LookArms", "GlassLook", "LogoLook" })
            {
                avatar.GetComponent<Animation>().AddClip(new AnimationClip { name = clip, length = 2f }, clip);
            }
            // This is added only once the clips are in, so any lookup it makes on the Animation
            // when added already finds all twelve.
            avatar.AddComponent<AvatarCustomizationAnimations>();
            var body = new GameObject("Body", typeof(SkinnedMeshRenderer));
            body.transform.SetParent(avatar.transform);
            var skirt = new GameObject("Skirt", typeof(SkinnedMeshRenderer));
            skirt.transform.SetParent(body.transform);
            // The skirt mesh is a child of Body, and that object is handed to the blend shapes
            // component.
            body.AddComponent<AvatarBlendShapes>().Skirt = skirt;
            var clothes = body.AddComponent<AvatarClothesMaterials>();
            // MaterialSlots holds every MaterialSlot value in the order Enum.GetValues returns
            // them, by underlying value. A slot's index in this list is its index in the body's
            // material array.
            clothes.MaterialSlots = Enum.GetValues(typeof(AvatarClothesMaterials.MaterialSlot)).Cast<AvatarClothesMaterials.MaterialSlot>().ToList();
            clothes.SkinMat = new Material { name = "Skin" };
            clothes.ShirtMat = new Material { name = "Shirt" };
            clothes.PantsMat = new Material { name = "Pants" };
            clothes.LeggingsMat = new Material { name = "Leggings" };
            // One material is made per slot: the Skin slot reuses SkinMat, and every other slot
            // gets a new material named after it. As a result, slots[i] is always the material for
            // MaterialSlots[i].
            var slots = clothes.MaterialSlots.Select(s => s == AvatarClothesMaterials.MaterialSlot.Skin ? clothes.SkinMat : new Material { name = s.ToString() }).ToArray();
            body.GetComponent<SkinnedMeshRenderer>().sharedMaterials = slots;
            body.AddComponent<AvatarHair>();
            body.AddComponent<AvatarGlasses>();
            body.AddComponent<AvatarLogo>().Material = new Material { name = "Logo" };
            // The colours: the skin and clothes materials, the hair prefabs' material, the shoe and iris slots, the hat.
            var colors = body.AddComponent<AvatarColors>();
            colors.SkinMat = clothes.SkinMat;
            colors.ShirtMat = clothes.ShirtMat;
            colors.PantsMat = clothes.PantsMat;
            colors.LeggingsMat = clothes.LeggingsMat;
            colors.HairMat = hairMat;
            // IndexOf finds the slot's position, so the shoe and eye colours edit the same
            // material instances rendered on the body. Every enum value is in the list, so the
            // index is never -1.
            colors.ShoeMat = slots[clothes.MaterialSlots.IndexOf(AvatarClothesMaterials.MaterialSlot.Shoes)];
            colors.EyeMat = slots[clothes.MaterialSlots.IndexOf(AvatarClothesMaterials.MaterialSlot.EyeIris)];
            // The hat material is shared by the Hat child's renderer and AvatarColors.
            colors.HatMat = new Material { name = "Hat" };
            var hat = new GameObject("Hat", typeof(MeshRenderer));
            hat.transform.SetParent(body.transform);
            hat.GetComponent<MeshRenderer>().sharedMaterial = colors.HatMat;
            // Two AvatarPattern components sit on the same body, one per PatternType. Each points
            // at the same material instance its garment has in AvatarClothesMaterials.
            var shirtPattern = body.AddComponent<AvatarPattern>();
            shirtPattern.Type = PatternType.Shirt;
            shirtPattern.Material = clothes.ShirtMat;
            var pantsPattern = body.AddComponent<AvatarPattern>();
            pantsPattern.Type = PatternType.Pants;
            pantsPattern.Material = clothes.PantsMat;

            // Each slider is nested as part, then Container, then Slider, and the thickness picker
            // sits on the Slider's object.
            Ui("Slider", Ui("Container", Ui("BodySlider", null)), typeof(Slider), typeof(AvatarBodyThicknessPicker));
            Ui("Slider", Ui("Container", Ui("PantsThickness", null)), typeof(Slider), typeof(AvatarPantsThicknessPicker));
            // Single-colour parts get one picker named uColorPicker inside a Panel child.
            foreach (var part in new[] { "SkinColor", "HairColor", "EyeColor" }) ColorPicker(Ui("Panel", Ui(part, null)), "uColorPicker", colorButton);
            foreach (var part in new[] { "ShirtStyleAndColor", "PantsStyleAndColor", "HatColor" })
            {
                var root = Ui(part, null);
                // Two-tone parts get two pickers on the same root. The second is switched to
                // Color2, while the first keeps its default ColorType.
                ColorPicker(root, "uColorPicker1", colorButton);
                ColorPicker(root, "uColorPicker2", colorButton).ColorType = TwoToneColorType.Color2;
            }
            ColorPicker(Ui("ShoeColor", null), "uColorPicker", colorButton);
            // Find looks up the garment roots created in the loop above, so that loop must run
            // first. Each root gets a Styles child whose toggles feed that garment's picker.
            Toggles(GameObject.Find("ShirtStyleAndColor").transform, shirts, pickers.GetComponent<AvatarShirtPicker>(), AvatarItemToggleFactory.ToggleType.Shirt, styleToggle);
            Toggles(GameObject.Find("PantsStyleAndColor").transform, pants, pickers.GetComponent<AvatarPantsPicker>(), AvatarItemToggleFactory.ToggleType.Pants, styleToggle);

            // The hair store uses sprite buttons and the rest use texture buttons. The shirt and
            // pants pattern stores share one patterns manager but feed different pickers.
            Store("HairStore", hair, pickers.GetComponent<AvatarHairPicker>(), AvatarItemButtonFactory.ButtonType.Hair, spriteButton);
            Store("GlassesStore", glasses, pickers.GetComponent<AvatarGlassesPicker>(), AvatarItemButtonFactory.ButtonType.Glasses, textureButton);
            Store("ShirtPatternStore", patterns, pickers.GetComponent<AvatarShirtPatternPicker>(), AvatarItemButtonFactory.ButtonType.ShirtPattern, textureButton);
            Store("PantsPatternStore", patterns, pickers.GetComponent<AvatarPantsPatternPicker>(), AvatarItemButtonFactory.ButtonType.PantsPattern, textureButton);
            Store("LogoStore", logos, pickers.GetComponent<AvatarLogoPicker>(), AvatarItemButtonFactory.ButtonType.Logo, textureButton);
        }

        /// <summary>A nav button: its pressed sprite is the one it blinks with.</summary>
        private static void NavButton(string name, Transform parent, params Type[] components)
        {
            // Only the pressed sprite is set; the other sprite states keep SpriteState's defaults.
            var button = Ui(name, parent, components).GetComponent<Button>();
            button.spriteState = new SpriteState { pressedSprite = new Sprite { name = "Pressed" } };
        }

        private static GameObject Template(string name, Type graphic, params string[] children)
        {
            // The root always carries an Image, whatever graphic type its children use.
            var go = Ui(name, _prefabs, typeof(Image)).gameObject;
            foreach (var child in children)
            {
                Ui(child, go.transform, child == "Label" ? typeof(Text) : child == "LockOverlay" ? typeof(Image) : graphic);
            }
            return go;
        }

        private static GameObject Art(string name)
        {
            // The art object is parented under _prefabs with its local position kept, so Build
            // must have set _prefabs first.
            var go = new GameObject(name, typeof(MeshRenderer));
            go.transform.SetParent(_prefabs, false);
            return go;
        }

        private static AudioClip Clip(string name, float seconds)
        {
            // Clips are mono, 44100 Hz and not streamed; the sample count is seconds × 44100,
            // truncated.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        private static ItemData Item(int id, string name, int price = 0, int level = 0)
        {
            // Each item gets both a sprite and a 4×4 texture named after it, so either a sprite
            // button or a texture button can show any item.
            return new ItemData { ID = id, Name = name, Price = price, LevelReq = level, Sprite = new Sprite { name = name }, Texture = new Texture2D(4, 4) { name = name } };
        }

        private static T Manager<T>(GameObject holder, params ItemData[] items) where T : ItemManager
        {
            // The manager is added to the shared holder. ToList copies the items into a new list,
            // so the params array is not the manager's list.
            var manager = holder.AddComponent<T>();
            manager.Items = items.ToList();
            return manager;
        }

        /// <summary>A colour picker with its swatches: one colour button per colour of its palette.</summary>
        private static uColorPicker ColorPicker(Transform parent, string name, GameObject buttonPrefab)
        {
            // The picker and the colour manager share one object, and the button factory is added
            // to it next.
            var picker = Ui(name, parent, typeof(uColorPicker), typeof(AvatarColorItemManager));
            var palette = new[] { Color.white, Color.black, new Color(0.48f, 0.39f, 0.31f), new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.9f), new Color(0.95f, 0.8f, 0.3f) };
            // One colour item is made per palette entry, with ID and name taken from its index;
            // entry 2 becomes ID 2, named Color2.
            picker.GetComponent<AvatarColorItemManager>().Items = palette.Select((c, i) => new ItemData { ID = i, Name = "Color" + i, Color = c }).ToList();
            var factory = picker.gameObject.AddComponent<AvatarItemButtonFactory>();
            factory.ItemManager = picker.GetComponent<AvatarColorItemManager>();
            // Swatches is the button parent; Ui's result is cast to RectTransform, so it must be
            // one.
            factory.ButtonParent = (RectTransform)Ui("Swatches", picker);
            factory.ButtonPrefab = buttonPrefab;
            factory.Picker = picker.GetComponent<uColorPicker>();
            factory.Type = AvatarItemButtonFactory.ButtonType.Color;
            // The picker is returned so callers can set its ColorType, as the two-tone loop does.
            return factory.Picker as uColorPicker;
        }

        private static void Toggles(Transform parent, ItemManager manager, AvatarCustomizationPicker picker, AvatarItemToggleFactory.ToggleType type, GameObject prefab)
        {
            // The Styles child under the garment root holds the factory, and its Grid child, which
            // has a ToggleGroup, takes the toggles.
            var factory = Ui("Styles", parent).gameObject.AddComponent<AvatarItemToggleFactory>();
            factory.ItemManager = manager;
            factory.ButtonParent = (RectTransform)Ui("Grid", factory.transform, typeof(ToggleGroup));
            factory.ButtonPrefab = prefab;
            factory.Picker = picker;
            factory.Type = type;
        }

        private static void Store(string name, ItemManager manager, AvatarCustomizationPicker picker, AvatarItemButtonFactory.ButtonType type, GameObject prefab)
        {
            // Each store is a root object of its own, and its Grid child takes the buttons.
            var factory = Ui(name, null).gameObject.AddComponent<AvatarItemButtonFactory>();
            factory.ItemManager = manager;
            factory.ButtonParent = (RectTransform)Ui("Grid", factory.transform);
            factory.ButtonPrefab = prefab;
            factory.Picker = picker;
            factory.Type = type;
        }
    }
}
