/*
 * Shows a popup with a title and two tabs that share one body text. Each tab's text is cached, and
 * only the visible tab's text is written to the body. Create instantiates the prefab and sets the
 * title. Awake clears the labels and texts and wires the three buttons. SetActiveTab swaps the
 * body text and the background material that marks the active tab.
 */
using UnityEngine;

namespace Assets.Prefabs.MessageBox
{
    public class MessageBoxTabbed : MonoBehaviour
    {
        [SerializeField]
        private TextMesh _titleText;

        [SerializeField]
        private TextMesh _bodyText;

        [SerializeField]
        private TextMesh _tab1Label;

        [SerializeField]
        private TextMesh _tab2Label;

        [SerializeField]
        private Material _tab1VisibleMaterial;

        [SerializeField]
        private Material _tab2VisibleMaterial;

        [SerializeField]
        private MeshRenderer _background;

        [SerializeField]
        private Source.ClickableItem _closeButton;

        [SerializeField]
        private Source.ClickableItem _tab1Button;

        [SerializeField]
        private Source.ClickableItem _tab2Button;

        private string _tab1Text;
        private string _tab2Text;
        /// <summary>
        /// Starts at 1, so text given to tab 1 shows at once until another tab is chosen.
        /// </summary>
        private int _visibleTab = 1;

        public static MessageBoxTabbed Create(string title)
        {
            var instance = (GameObject)Instantiate(Resources.Load("Prefabs/MessageBoxTabbed", typeof(GameObject)));
            var mb = instance.GetComponent<MessageBoxTabbed>();
            mb.TitleText = title;
            return mb;
        }

        public string TitleText { set { _titleText.text = value; } }

        public string Tab1Label { set { _tab1Label.text = value; } }

        public string Tab2Label { set { _tab2Label.text = value; } }

        public string Tab1Text
        {
            set
            {
                _tab1Text = value;
                // Writing the body only for the visible tab lets callers refresh both tabs every
                // frame without the hidden tab replacing what is shown.
                if (_visibleTab == 1)
                    _bodyText.text = value;
            }
        }

        public string Tab2Text
        {
            set
            {
                _tab2Text = value;
                if (_visibleTab == 2)
                    _bodyText.text = value;
            }
        }

        public void Awake()
        {
            // Chained assignment passes string.Empty through every setter. Because tab 1 is
            // visible, setting Tab1Text here also blanks the body.
            Tab2Text = Tab1Text = Tab2Label = Tab1Label = TitleText = string.Empty;
            _tab1Button.OnClick += () => SetActiveTab(1);
            _tab2Button.OnClick += () => SetActiveTab(2);
            _closeButton.OnClick += () => Destroy(gameObject);
        }

        /// <summary>
        /// Any index other than 1 selects tab 2, so 0 or 3 both show tab 2.
        /// </summary>
        public void SetActiveTab(int index)
        {
            if (index == 1)
            {
                _visibleTab = 1;
                _bodyText.text = _tab1Text;
                _background.sharedMaterial = _tab1VisibleMaterial;
            }
            else
            {
                _visibleTab = 2;
                _bodyText.text = _tab2Text;
                _background.sharedMaterial = _tab2VisibleMaterial;
            }
        }
    }
}
