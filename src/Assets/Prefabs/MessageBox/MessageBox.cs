/*
 * Shows a closable popup with a title and body text, made by instantiating a prefab loaded from
 * Resources. Create fills in both texts, and clicking the close button destroys the popup's
 * object.
 */
using UnityEngine;

namespace Assets.Prefabs.MessageBox
{
    public class MessageBox : MonoBehaviour
    {
        [SerializeField]
        private TextMesh _messageText;

        [SerializeField]
        private TextMesh _titleText;

        [SerializeField]
        private Source.ClickableItem _closeButton;

        public static MessageBox Create(string title, string text)
        {
            var instance = (GameObject)Instantiate(Resources.Load("Prefabs/MessageBox", typeof(GameObject)));
            var mb = instance.GetComponent<MessageBox>();
            mb.TitleText = title;
            mb.MessageText = text;
            return mb;
        }

        public string TitleText { set { _titleText.text = value; } }

        public string MessageText { set { _messageText.text = value; } }

        /// <summary>
        /// Awake runs inside Instantiate when the prefab is active, so these blanks are set before
        /// Create assigns the real texts.
        /// </summary>
        public void Awake()
        {
            MessageText = string.Empty;
            TitleText = string.Empty;
            _closeButton.OnClick += () => Destroy(gameObject);
        }
    }
}
