namespace Lanvania.Mercury
{
    /// <summary>
    /// Builds one style toggle per item of the manager (the shirt or the pants styles), in the toggle group that
    /// ButtonParent holds.
    /// </summary>
    public class AvatarItemToggleFactory : ItemButtonFactory
    {
        public enum ToggleType
        {
            Shirt,
            Pants
        }

        public AvatarCustomizationPicker Picker;
        public ToggleType Type;

        protected override void BuildButton(ItemData item)
        {
            base.BuildButton(item);
            AvatarCustomizationToggle toggle = Type == ToggleType.Shirt
                ? (AvatarCustomizationToggle)_instantiator.AddComponent<AvatarCustomizationShirtToggle>(button)
                : _instantiator.AddComponent<AvatarCustomizationPantsToggle>(button);
            toggle.InjectPicker(Picker);
            toggle.Initialize(item);
            toggle.SetToggleGroup(ButtonParent.gameObject);
        }
    }
}
