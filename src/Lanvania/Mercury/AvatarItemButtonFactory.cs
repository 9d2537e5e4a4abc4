/*
 * Builds one store button per item, adding the button subclass chosen by Type. It also collects
 * the IDs of free items by category and hands each list to the purchase manager's MassPurchase.
 * BuildButtons fills the lists through BuildButton before any MassPurchase call. Each button gets
 * the shared Picker before Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class AvatarItemButtonFactory : ItemButtonFactory
    {
        public enum ButtonType
        {
            Hair,
            Glasses,
            ShirtPattern,
            PantsPattern,
            Color,
            Logo
        }

        [Zenject.Inject]
        private IPurchaseManager _purchaseManager;

        /// <summary>
        /// Each list holds IDs of items with Price 0, filled only by BuildButton.
        /// </summary>
        private List<int> _hairItems = new List<int>();
        private List<int> _glassesItems = new List<int>();
        private List<int> _patternItems = new List<int>();
        private List<int> _logoItems = new List<int>();

        /// <summary>
        /// Every button this factory builds gets this same picker.
        /// </summary>
        public AvatarCustomizationPicker Picker;
        /// <summary>
        /// Decides the button subclass for all items this factory builds.
        /// </summary>
        public ButtonType Type;
		
		protected override void BuildButtons()
		{
		    for (int i = 0; i < items.Count; i++)
		    {
		        BuildButton(items[i]);
		    }
            //mass purchase mass poossession

		    _purchaseManager.MassPurchase(AvatarCustomizationItemType.Hair.ToString(), _hairItems);
            _purchaseManager.MassPurchase(AvatarCustomizationItemType.Glasses.ToString(), _glassesItems);
            _purchaseManager.MassPurchase(AvatarCustomizationItemType.Pattern.ToString(), _patternItems);
            _purchaseManager.MassPurchase(AvatarCustomizationItemType.Logo.ToString(), _logoItems);
        }

        protected override void BuildButton(ItemData item)
        {
            // The base setup runs before the subtype component is added to button.
            base.BuildButton(item);

		    AvatarCustomizationButton output;
		    switch (Type)
		    {
		        case ButtonType.Hair:
                    output = _instantiator.AddComponent<AvatarCustomizationHairButton>(button);
		            // Example: a hair item with Price 0 and ID 7 adds 7 to _hairItems, which
		            // BuildButtons later passes to MassPurchase under "Hair".
		            if (item.Price == 0)
		            {
		                _hairItems.Add(item.ID);
		            }
                    break;
                case ButtonType.Glasses:
                    output = _instantiator.AddComponent<AvatarCustomizationGlassesButton>(button);
                    if (item.Price == 0)
                    {
                        _glassesItems.Add(item.ID);
                    }
                    break;
                case ButtonType.ShirtPattern:
                    output = _instantiator.AddComponent<AvatarCustomizationPatternButton>(button);
                    (output as AvatarCustomizationPatternButton).PatternType = PatternType.Shirt;
                    if (item.Price == 0)
                    {
                        _patternItems.Add(item.ID);
                    }
                    break;
                case ButtonType.PantsPattern:
                    output = _instantiator.AddComponent<AvatarCustomizationPatternButton>(button);
                    (output as AvatarCustomizationPatternButton).PatternType = PatternType.Pants;
                    if (item.Price == 0)
                    {
                        _patternItems.Add(item.ID);
                    }
                    break;
                // Colour items go into no list, so they never reach MassPurchase.
                case ButtonType.Color:
                    output = _instantiator.AddComponent<AvatarCustomizationColorButton>(button);
                    break;
                case ButtonType.Logo:
                    output = _instantiator.AddComponent<AvatarCustomizationLogoButton>(button);
                    if (item.Price == 0)
                    {
                        _logoItems.Add(item.ID);
                    }
                    break;
                default:
                    // Reached only for a Type value outside the enum.
                    throw new ArgumentOutOfRangeException();
            }

            output.InjectPicker(Picker);
		    output.Initialize(item);
		}
    }
}
