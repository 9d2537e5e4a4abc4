/*
 * A store button whose label and clickability follow the item's price, level requirement and
 * sold-out state. InitializeButton reads the item's data, subscribes to the maxed and vacancy
 * events, runs the base setup, and then asks the placeable manager for an update for its type. The
 * item id doubles as the PlaceableType, cast directly between the two.
 */
using Lanvania.Common.Extensions;
using Uniject.Impl;
using Lanvania.Mercury.JungleHabitat;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A jungle habitat store button: its label shows the item's price (or its level, or sold out when every spot of
    /// its type is taken); a click buys the item, which is then placed, and closes the store.
    /// </summary>
    public class JungleHabitatStoreButton : uStoreButton
    {
        [Inject("Store")] private IItemManager _itemManager;
        [Inject("Store")] private IUITreeNode _storeTreeNode;
        [Inject] private IEventBus _eventBus;
        [Inject] private IPlaceableItemsManager _placeableItemsManager;

        private int _id;
        private Text _label;

        /// <summary>
        /// Each call adds another pair of event handlers, so it is meant to run once per button.
        /// </summary>
        public void InitializeButton(int itemId)
        {
            var data = _itemManager.FetchData(itemId);
            _id = itemId;
            _price = data.Price;
            _levelReq = data.LevelReq;
            _label = transform.Find("Label").GetComponent<Text>();
            _eventBus.OnPlaceableTypeMaxed += PlaceableTypeChanged;
            _eventBus.OnPlaceableTypeVacancy += PlaceableTypeChanged;
            base.Initialize();
            // Asked only after subscribing, so any maxed or vacancy event raised in answer already
            // reaches PlaceableTypeChanged. Store item ids must equal PlaceableType values for
            // this cast.
            _placeableItemsManager.PlaceableTypeUpdateRequested((PlaceableType)_id);
        }

        public override void OnClick()
        {
            if (Purchasable)
            {
                // Bits are taken and the store closed before the purchase event goes out, so
                // listeners see the store already deactivated.
                _studentData.RemoveBoosterBits(_price);
                _storeTreeNode.Deactivate();
                _eventBus.OnPlaceableItemPurchased.RaiseEvent(null, new IDEventArgs(_id));
            }
        }

        private void PlaceableTypeChanged(object sender, PlaceableTypeVacancyArgs e)
        {
            // Every button receives every type's events; only those for this button's own id
            // change it.
            if ((int)e.PlaceableType == _id)
            {
                _soldOut = !_placeableItemsManager.PlacementsAvailable(e.PlaceableType);
                UpdateButton();
            }
        }

        protected override void UpdateButton()
        {
            // Sold out takes priority over the level lock, then price. For example, a sold-out
            // item reads "Sold out" even if locked; an unlocked item with price 0 reads "FREE";
            // price 50 reads "50".
            _label.text = _soldOut ? "Sold out" : _levelLocked ? "Level " + _levelReq : _price == 0 ? "FREE" : _price.ToString();
            // The colour ignores the sold-out state: level lock, then insufficient bits, then
            // sufficient.
            _label.color = (_levelLocked ? _colors.LevelLockedBitsTextColor : _boosterBitsLocked ? _colors.InsufficientBitsTextColor : _colors.SufficientBitsTextColor).ToUnityColor();
            GetComponent<Button>().interactable = Purchasable;
        }
    }
}
