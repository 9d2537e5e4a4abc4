using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Undoes the last change of the avatar. Its history starts from the avatar as loaded.
    /// </summary>
    public class AvatarCustomizationUndoButton : uNavMenuButton
    {
        [Inject] private IAvatarCustomizer _avatarCustomizer;
        [Inject("CustomizerButton")] private ActivatableAction _customizerButton;
        [Inject("GalleryButton")] private ActivatableAction _galleryButton;

        public override void Start()
        {
            base.Start();
            _avatarCustomizer.ClearHistory();
            _avatarCustomizer.HistoryChanged += EnableControl;
            _button.onClick.AddListener(_avatarCustomizer.Undo);
            _customizerButton.Activated += EnableControl;
            _galleryButton.Activated += () => DisableControl(false, true);
        }

        /// <summary>
        /// Enables only while there is a change to undo: the last entry of the history is the avatar as it is.
        /// </summary>
        public override void EnableControl()
        {
            if (_avatarCustomizer.HistoryCount > 1)
            {
                base.EnableControl();
            }
            else
            {
                DisableControl();
            }
        }
    }
}
