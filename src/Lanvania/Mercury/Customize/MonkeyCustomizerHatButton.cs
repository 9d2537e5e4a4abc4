using Lanvania.Common.Extensions;
using Uniject.Impl;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury.Customize
{
    /// <summary>
    /// A hat button of the monkey customizer: its label shows the hat's price (or its level, or that it is owned). A
    /// click on a hat not owned buys it as the store's buttons do, then equips it; on an owned hat it equips it.
    /// </summary>
    public class MonkeyCustomizerHatButton : uStoreButton
    {
        [Inject] private IHatData _hatData;
        [Inject] private IEventBus _eventBus;

        private HatType _hatType;
        private string _prefabName;
        private Text _label;

        /// <summary>
        /// Saved hat data from before a hat was added to the store has no entry for it: not owned.
        /// </summary>
        private bool Owned
        {
            get
            {
                bool owned;
                return _hatData.PurchasedHats.TryGetValue(_hatType, out owned) && owned;
            }
        }

        public void InitializeButton(ItemData data)
        {
            _hatType = (HatType)data.ID;
            _prefabName = data.Name;
            _price = data.Price;
            _levelReq = data.LevelReq;
            _label = transform.Find("Label").GetComponent<Text>();
            base.Initialize();
            UpdateButton();
        }

        public override void OnClick()
        {
            if (!Owned)
            {
                if (!Purchasable) return;
                _studentData.RemoveBoosterBits(_price);
                _eventBus.OnHatPurchased.RaiseEvent(null, new HatPurchasedArgs());
            }
            // UpdateHat marks the hat owned and saves it, and the monkey factory puts it on the monkey's head.
            _hatData.UpdateHat(_hatType, _prefabName);
            _eventBus.OnHatEquipped.RaiseEvent(null, new HatEquippedArgs(_hatType, _prefabName));
            UpdateButton();
        }

        protected override void UpdateButton()
        {
            _label.text = Owned ? "Owned" : _levelLocked ? "Level " + _levelReq : _price.ToString();
            _label.color = (Owned || Purchasable ? _colors.SufficientBitsTextColor : _levelLocked ? _colors.LevelLockedBitsTextColor : _colors.InsufficientBitsTextColor).ToUnityColor();
            GetComponent<Button>().interactable = Owned || Purchasable;
        }
    }
}
