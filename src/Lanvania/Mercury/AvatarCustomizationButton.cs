/*
 * Base for avatar item buttons: Initialize copies the item's price and level requirement into the
 * store button and subscribes OnDataDownloaded to the purchase manager, while each subclass
 * supplies its picker and click behaviour.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public abstract class AvatarCustomizationButton : uStoreButton
    {
        [Zenject.Inject]
        protected IAvatarData _avatarData;
        [Zenject.Inject]
        protected IPurchaseManager _purchaseManager;

        /// <summary>
        /// Set by Initialize and read by subclasses after their base call.
        /// </summary>
        protected ItemData _data;

        public abstract void InjectPicker(AvatarCustomizationPicker picker);

        public virtual void Initialize(ItemData data)
        {
            base.Initialize();
            _data = data;
            _price = data.Price;
            _levelReq = data.LevelReq;
            _purchaseManager.OnDataDownloaded += OnDataDownloaded;
        }

        public override void OnClick()
        {
        }

        protected virtual void OnDataDownloaded() {}
    }
}
