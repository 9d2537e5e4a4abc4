// The error ("SadCat") screen, the prefab "Prefabs/SadCat" that the problem notifier (EndUserProblemNotifier) shows when
// a stage of the activity client's start fails: its two troubleshooting links, and the message box prefabs they open,
// registered as resources. The notifier sets the Technical Details link's ClientInfo and ProblemCause.
using System.Reflection;
using Assets.Prefabs.MessageBox;
using Assets.Prefabs.SadCat;
using Assets.Source;
using UnityEngine;

namespace Host
{
    public static class ErrorScreenScene
    {
        public static void Build()
        {
            // The two message box prefabs are registered before the SadCat prefab is built.
            RegisterPrefabs();
            var sadCat = new GameObject("SadCat");
            // SadCat is made inactive before its links are added.
            sadCat.SetActive(false);
            var links = new GameObject("Links");
            links.transform.SetParent(sadCat.transform);
            // The tips link and the details link are both children of Links.
            Link(links, "HowCanIFixIt", TroubleshootLink.DataType.TroubleshootTips);
            Link(links, "TechnicalDetails", TroubleshootLink.DataType.DebugInfo);
            Resources.Register("Prefabs/SadCat", sadCat);
        }

        private static void Link(GameObject parent, string name, TroubleshootLink.DataType data)
        {
            var link = new GameObject(name);
            link.transform.SetParent(parent.transform);
            link.AddComponent<TroubleshootLink>().dataToShow = data;
        }

        /// <summary>"Prefabs/MessageBox" and "Prefabs/MessageBoxTabbed": texts, tab and close buttons, as in the editor.</summary>
        public static void RegisterPrefabs()
        {
            var box = new GameObject("MessageBox");
            // The box is made inactive before its MessageBox component is added.
            box.SetActive(false);
            var messageBox = box.AddComponent<MessageBox>();
            // Each private field is filled with the component on a new child named after that
            // part.
            Set(messageBox, "_titleText", Part<TextMesh>(box, "Title"));
            Set(messageBox, "_messageText", Part<TextMesh>(box, "Message"));
            Set(messageBox, "_closeButton", Part<ClickableItem>(box, "CloseButton"));
            Resources.Register("Prefabs/MessageBox", box);

            var tabbed = new GameObject("MessageBoxTabbed");
            tabbed.SetActive(false);
            var tabbedBox = tabbed.AddComponent<MessageBoxTabbed>();
            Set(tabbedBox, "_titleText", Part<TextMesh>(tabbed, "Title"));
            Set(tabbedBox, "_bodyText", Part<TextMesh>(tabbed, "Body"));
            Set(tabbedBox, "_tab1Label", Part<TextMesh>(tabbed, "Tab1Label"));
            Set(tabbedBox, "_tab2Label", Part<TextMesh>(tabbed, "Tab2Label"));
            // The two tab materials are plain materials, not children.
            Set(tabbedBox, "_tab1VisibleMaterial", new Material { name = "Tab1Visible" });
            Set(tabbedBox, "_tab2VisibleMaterial", new Material { name = "Tab2Visible" });
            Set(tabbedBox, "_background", Part<MeshRenderer>(tabbed, "Background"));
            Set(tabbedBox, "_closeButton", Part<ClickableItem>(tabbed, "CloseButton"));
            Set(tabbedBox, "_tab1Button", Part<ClickableItem>(tabbed, "Tab1"));
            Set(tabbedBox, "_tab2Button", Part<ClickableItem>(tabbed, "Tab2"));
            Resources.Register("Prefabs/MessageBoxTabbed", tabbed);
        }

        private static T Part<T>(GameObject parent, string name) where T : Component
        {
            // Part makes a new child of the parent and adds a fresh T to it.
            var part = new GameObject(name);
            part.transform.SetParent(parent.transform);
            return part.AddComponent<T>();
        }

        private static void Set(object target, string field, object value)
        {
            // The field is looked up as a non-public instance field, by exact name, on the
            // target's runtime type. If the name is wrong, GetField returns null and the SetValue
            // call throws NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
