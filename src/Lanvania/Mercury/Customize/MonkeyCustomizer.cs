using System.Collections.Generic;
using Lanvania.Common.Extensions;
using Lanvania.Mercury.Extensions;
using Uniject.Impl;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury.Customize
{
    /// <summary>
    /// The monkey customizer widget, shown while the customize view is on: a button per skin and per fur colour of the
    /// monkey options, and a hat button per hat of the hat store data once the hat data has arrived. The buttons are
    /// made when it is first shown.
    /// </summary>
    public class MonkeyCustomizer : MonoBehaviour
    {
        [Inject] private IAssetLoader _assetLoader;
        [Inject] private IEventBus _eventBus;
        [Inject] private IHatData _hatData;
        [Inject] private Interface.IInstantiator _instantiator;
        [Inject("Customizer")] private ActivatableAction _customizerAction;

        [PostInject]
        public void HideUntilCustomizing()
        {
            _customizerAction.Activated += () => gameObject.SetActive(true);
            _customizerAction.Deactivated += () => gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        public void Start()
        {
            var options = _assetLoader.DeserializeLocalFile<MonkeyOptions>(_assetLoader.MonkeyOptionsPath);
            foreach (var skin in options.SkinColorOptions)
            {
                var texture = _assetLoader.MonkeyCustomizerSkinColorTexture(skin.TextureName);
                CreateButton(_assetLoader.MonkeyCustomizerColorButtonPrefab, "SkinButtons", skin.TextureName).GetComponent<Button>().onClick
                    .AddListener(() => _eventBus.OnMonkeySkinColorSelected.RaiseEvent(null, new MonkeyTextureSelectedArgs(texture)));
            }
            // Fur colour buttons are named by their place in the options: FurColor0, FurColor1, ...
            for (int i = 0; i < options.FurColorOptions.Count; i++)
            {
                var color = options.FurColorOptions[i].ToUnityColor();
                var button = CreateButton(_assetLoader.MonkeyCustomizerColorButtonPrefab, "FurColorButtons", "FurColor" + i);
                button.GetComponent<Image>().color = color;
                button.GetComponent<Button>().onClick.AddListener(() => _eventBus.OnMonkeyFurColorSelected.RaiseEvent(null, new MonkeyColorSelectedArgs(color)));
            }
            _hatData.Downloaded += (sender, e) => CreateHatButtons();
        }

        private void CreateHatButtons()
        {
            foreach (var hat in _assetLoader.DeserializeLocalFile<List<ItemData>>(_assetLoader.HatStoreDataPath))
            {
                var button = CreateButton(_assetLoader.MonkeyCustomizerHatButtonPrefab, "HatButtons", hat.Name);
                _instantiator.AddComponent<MonkeyCustomizerHatButton>(button).InitializeButton(hat);
            }
        }

        /// <summary>A copy of the button prefab, named, under the widget's child of that name.</summary>
        private GameObject CreateButton(GameObject prefab, string parent, string name)
        {
            var button = _instantiator.Instantiate(prefab);
            button.name = name;
            button.transform.ParentTo(transform.Find(parent));
            return button;
        }
    }
}
