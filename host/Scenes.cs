// The host's scenes: each builds the named objects a scene of the game holds, with the game's scripts on them.
// Art (meshes, textures, clips) is not built: the objects are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            // Every loaded scene is composed before its first frame: installers bind, then the scripts are injected.
            SceneManager.sceneLoaded -= Compose;
            SceneManager.sceneLoaded += Compose;
            SceneManager.Register("Effects", EffectsScene.Build);
            SceneManager.Register("AvatarCustomization", AvatarCustomizationScene.Build);
            SceneManager.Register("MouseTutorial", MouseTutorialScene.Build);
            SceneManager.Register("MazelCoaster", MazelCoasterScene.Build);
            SceneManager.Register("MazelCannon", MazelCannonScene.Build);
            SceneManager.Register("JungleHabitat", JungleHabitatScene.Build);
            SceneManager.Register("Activity", ActivityScene.Build);
        }

        private static void Compose(Scene scene, LoadSceneMode mode)
        {
            LaunchUrl.Join(CompositionRoot.Compose());
        }

        /// <summary>Hands a click to the object: the engine's mouse messages.</summary>
        public static void Click(GameObject target)
        {
            target.SendMessage("OnMouseDown");
            target.SendMessage("OnMouseUpAsButton");
        }

        /// <summary>Hands a click on a UI object to its pointer handlers; false when it has none.</summary>
        public static bool PointerClick(GameObject target)
        {
            var handlers = target.GetComponents<IPointerClickHandler>();
            foreach (var handler in handlers)
            {
                // As the engine's event system does, a handler's exception is logged and the game goes on.
                try
                {
                    handler.OnPointerClick(new PointerEventData());
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Length > 0;
        }

        /// <summary>The player drags a slider to the value, or types the text into an input field.</summary>
        public static void Set(GameObject target, string value)
        {
            var slider = target.GetComponent<Slider>();
            if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            var field = target.GetComponent<InputField>();
            if (field != null) field.text = value;
        }

        /// <summary>What the player sees or hears of the object: texts, controls, animation, sound, materials.</summary>
        public static string State(GameObject go)
        {
            var parts = new List<string>();
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Text text) parts.Add("text \"" + text.text + "\" " + text.color);
                if (c is TextMesh mesh) parts.Add("text \"" + mesh.text + "\"");
                else if (c is Graphic graphic && !graphic.enabled) parts.Add("hidden");
                else if (c is Graphic tinted && tinted.color != Color.white) parts.Add("color " + tinted.color);
                if (c is Selectable control && !control.interactable) parts.Add("disabled");
                if (c is Image image && image.overrideSprite != null) parts.Add("pressed");
                if (c is Image bar && bar.fillAmount < 1f) parts.Add("fill " + bar.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
                if (c is Toggle toggle) parts.Add(toggle.isOn ? "on" : "off");
                if (c is Slider slider) parts.Add("value " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
                if (c is InputField field) parts.Add("field \"" + field.text + "\"");
                if (c is Animation animation && animation.playing != null) parts.Add("anim " + animation.playing);
                if (c is AudioSource audio && audio.isPlaying) parts.Add("sound " + audio.clip.name + " vol " + audio.volume.ToString("F2", CultureInfo.InvariantCulture));
                if (c is SkinnedMeshRenderer skin)
                {
                    parts.Add("blend " + string.Join(",", Enumerable.Range(0, 32).Where(i => skin.GetBlendShapeWeight(i) != 0f)
                        .Select(i => i + ":" + skin.GetBlendShapeWeight(i).ToString("F0", CultureInfo.InvariantCulture))));
                    if (!skin.enabled) parts.Add("off");
                }
                if (c is Renderer textured && textured.sharedMaterials.Length == 1 && textured.sharedMaterial.mainTexture != null)
                {
                    parts.Add("texture " + textured.sharedMaterial.mainTexture.name + " " + textured.sharedMaterial.color);
                }
                if (c is Renderer renderer)
                {
                    var materials = renderer.sharedMaterials.Select(m => m.name + (m.GetTexture("_ColorMap") != null ? ":" + m.GetTexture("_ColorMap").name : "")
                        + (m.color != Color.white ? Hex(m.color) : "") + (m.GetColor("_Color2") != default(Color) ? "/" + Hex(m.GetColor("_Color2")) : "")).ToList();
                    if (materials.Count > 1 || materials.Any(m => m.Contains("#"))) parts.Add("materials " + string.Join(",", materials));
                }
            }
            return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
        }

        /// <summary>A material's colour as the player would name it: #RRGGBB.</summary>
        private static string Hex(Color color)
        {
            return "#" + string.Concat(new[] { color.r, color.g, color.b }.Select(v => Mathf.RoundToInt(v * 255f).ToString("X2")));
        }

        /// <summary>A UI object: its transform is a RectTransform.</summary>
        public static Transform Ui(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
            if (parent != null) go.transform.SetParent(parent, false);
            return go.transform;
        }

        public static Transform Hidden(Transform node)
        {
            node.gameObject.SetActive(false);
            return node;
        }

        /// <summary>The password prompt and the admin menu, panels of one tree (opening one closes the other); the
        /// menu's buttons are the scene's.</summary>
        public static T AdminPanels<T>() where T : Lanvania.Mercury.uAdminMenu
        {
            var admin = Ui("AdminPanels", null);
            var password = Ui("uAdminPasswordMenu", admin, typeof(Lanvania.Mercury.uUITreeNode), typeof(Lanvania.Mercury.uAdminPasswordMenu));
            Hidden(Ui("InputField", password, typeof(InputField)));
            Hidden(Ui("SubmitButton", password, typeof(Button))).GetComponent<Button>().onClick.AddListener(password.GetComponent<Lanvania.Mercury.uAdminPasswordMenu>().Submit);
            var adminMenu = Ui("uAdminMenu", admin, typeof(Lanvania.Mercury.uUITreeNode), typeof(T)).GetComponent<T>();
            var grid = Ui("FieldGrid", Hidden(Ui("Fields", adminMenu.transform)));
            Ui("BoosterBitField", grid, typeof(InputField));
            Ui("XPField", grid, typeof(InputField));
            return adminMenu;
        }

        /// <summary>What the engine does when the application quits.</summary>
        public static void Quit()
        {
            foreach (var go in PlayerLoop.AllGameObjects())
            {
                go.SendMessage("OnApplicationQuit");
            }
            foreach (var root in PlayerLoop.Roots())
            {
                UnityEngine.Object.DestroyImmediate(root);
            }
            // The engine writes the preferences to disk when the application quits.
            PlayerPrefs.Save();
        }
    }
}
