/*
 * Opens a help popup when its clickable object is clicked. It shows either a plain message box of
 * fixed troubleshooting advice or a tabbed box of technical details. For the tabbed box, a
 * coroutine copies ProblemCause and ClientInfo text into the two tabs every frame until the box is
 * destroyed. Either popup is reparented to this object's grandparent and placed at local position
 * (0, 0, -200).
 */
using UnityEngine;
using System.Collections;
using Assets.Prefabs.MessageBox;
using Lanvania.Interface.Framework;
using Assets.Source;

namespace Assets.Prefabs.SadCat
{
    [RequireComponent(typeof(ClickableItem))]
    [RequireComponent(typeof(BoxCollider))]
    public class TroubleshootLink : MonoBehaviour
    {
        public enum DataType { TroubleshootTips, DebugInfo };
        public DataType dataToShow;

        public ITroubleshootingInfo ClientInfo;
        public ITroubleshootingInfo ProblemCause;

        public void Start()
        {
            // RequireComponent puts a ClickableItem on this object, so the handler is attached to
            // that component.
            GetComponent<ClickableItem>().OnClick += OnClick;
        }

        private void OnClick()
        {
            GameObject box;
            switch (dataToShow)
            {
                case DataType.DebugInfo:
                    var mb = MessageBoxTabbed.Create("Technical Details");
                    box = mb.gameObject;
                    mb.Tab1Label = "Problem Details";
                    mb.Tab2Label = "Device Details";
                    StartCoroutine(KeepDebugTextUpdated(mb));
                    break;
                case DataType.TroubleshootTips:
                // Any unlisted value falls through to the troubleshooting tips.
                default:
                    string troubleshootInfo =
                        "Please restart Contoso Reader on your device. \n\n" +
                        "If you see this error again, contact Contoso Reader Customer Support or your network administrator \nto verify" +
                        " that your Contoso Reader Server is working properly and that your device is connected to \nthe network.";
                    box = MessageBox.MessageBox.Create("How can I fix it?", troubleshootInfo).gameObject;
                    break;
            }
            box.transform.parent = transform.parent.parent;
            box.transform.localPosition = new Vector3(0, 0, -200);
        }

        IEnumerator KeepDebugTextUpdated(MessageBoxTabbed messageBox)
        {
            // A destroyed Unity object compares as false, so the loop stops once the close button
            // destroys the box.
            while (messageBox)
            {
                messageBox.Tab1Text = ProblemCause.Info;
                messageBox.Tab2Text = ClientInfo.Info;
                yield return 0;
            }
        }
    }
}
