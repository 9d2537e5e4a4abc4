/*
 * Builds one store button per item in list order: the base factory creates each button, and a
 * JungleHabitatStoreButton component is then added to the base class's button object and
 * initialized with the item's ID.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    public class JungleHabitatItemButtonFactory : ItemButtonFactory
    {
        public JungleHabitatItemButtonFactory()
            : base()
        {
            
        }

        protected override void BuildButtons()
        {
            for (int i = 0; i < items.Count; i++)
            {
                BuildButton(items[i]);
            }
        }

        protected override void BuildButton(ItemData item)
        {
            base.BuildButton(item);

            var storeButton = _instantiator.AddComponent<JungleHabitatStoreButton>(button);
            storeButton.InitializeButton(item.ID);
        }
    }
}
