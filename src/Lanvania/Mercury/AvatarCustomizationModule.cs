/*
 * Zenject installer that wires the avatar customization scene. It first installs
 * ILFrameworkModule; then, unless a level is loading, it binds plain services as singletons and
 * binds scene components through ToMethod lambdas. Those lambdas look components up by scene name
 * or path. Some of the GameObject lookups run immediately while installing, and others are
 * deferred until the binding is resolved. Named bindings such as "GalleryButton" and "Glasses" are
 * what the string identifiers on [Inject] attributes select, so the names here and at the
 * injection sites must match.
 */
using System;
using Lanvania.Bridges;
using Lanvania.Espanol3D;
using Lanvania.Espanol3D.Unity;
using Lanvania.Interface;

namespace Lanvania.Mercury
{
    using Features;
    using Lanvania.Common;
    using Lanvania.Common.Unity;
    using Lanvania.Unity3D;
    using UnityEngine;
    using Zenject;

    public class AvatarCustomizationModule : MonoInstaller
    {
        public override void InstallBindings()
        {
            // Runs before the isLoadingLevel check, so the framework module's bindings are
            // installed even when everything below is skipped.
            Container.Install<ILFrameworkModule>();

            // While a level is loading, none of the bindings below are registered.
            if (!Application.isLoadingLevel)
            {
                //--------------------------------------------
                //        Controls & Data
                //--------------------------------------------

                // Miscellaneous
                Container.Bind<IInstantiator>().ToSingle<Instantiator>();
                // ToSingle shares one instance of each implementation across every injection of
                // its interface within this container.
                Container.Bind<IPauseableManager>().ToSingle<TimeScalePauseManager>();                
                Container.Bind<IAvatarData>().ToSingle<AvatarData>();
                Container.Bind<IAvatarCustomizer>().ToSingle<AvatarCustomizer>();
                Container.Bind<IRewardGameTimer>().ToSingle<DefaultRewardGameTimer>();
                Container.Bind<ITimerFactory>().ToSingle<TimerFactory>();
                Container.Bind<ITimer>().ToSingle<Timer>();
                Container.Bind<IColors>().ToSingle<Colors>();

                // Managers
                var managerContainer = GameObject.Find("ManagerContainer");
                // managerContainer is found once at install time with GameObject.Find, which only
                // sees active objects. The GetComponent calls run later, when each interface is
                // resolved, and yield null if the component is missing.
                Container.Bind<ITimerTicker>().ToMethod(x => managerContainer.GetComponent<TimerTicker>());
                Container.Bind<IDuckingManager>().ToMethod(x => managerContainer.GetComponent<AvatarCustomizationAudioManager>());
                Container.Bind<IGalleryManager>().ToMethod(x => managerContainer.GetComponent<AvatarGalleryManager>());
                // Unlike its neighbours, this binding is constructed by the container rather than
                // taken from ManagerContainer.
                Container.Bind<IPurchaseManager>().ToSingle<AvatarCustomizationPurchaseManager>();
                
                // Nav Menu
                var navMenu = GameObject.Find("AvatarCustomizationNavMenu");
                // transform.Find follows a path under the nav menu and, unlike GameObject.Find,
                // also reaches inactive children. A missing AvatarCustomizationNavMenu makes
                // navMenu null, so this line throws during install.
                var centerPanel = navMenu.transform.Find("CenterPanel").gameObject;
                Container.Bind<IPauseButton>().ToMethod(x => centerPanel.transform.Find("PauseButton").GetComponent<uPauseButton>());
                // The Pause control is located by a scene-wide name search at resolve time, rather
                // than under CenterPanel like the other nav buttons.
                Container.Bind<INavMenuControl>("Pause").ToMethod(x => GameObject.Find("PauseButton").GetComponent<uNavMenuButton>());

                // The same LetsGoButton object backs two bindings: its uLetsGoButton component and
                // its uNavMenuButton component.
                var letsGoButton = centerPanel.transform.Find("LetsGoButton").gameObject;
                Container.Bind<ILetsGoButton>().ToMethod(x => letsGoButton.GetComponent<uLetsGoButton>());
                Container.Bind<INavMenuControl>("LetsGo").ToMethod(x => letsGoButton.GetComponent<uNavMenuButton>());
                Container.Bind<INavMenuControl>("Undo").ToMethod(x => centerPanel.transform.Find("UndoButton").GetComponent<uNavMenuButton>());
                Container.Bind<INavMenuControl>("Reset").ToMethod(x => centerPanel.transform.Find("ResetButton").GetComponent<uNavMenuButton>());
                Container.Bind<INavMenuControl>("Random").ToMethod(x => centerPanel.transform.Find("RandomizeButton").GetComponent<uNavMenuButton>());
                // This identifier matches [Inject("GalleryButton")] in
                // AvatarCustomizationAnimations, which subscribes to the Activated event of the
                // component returned here.
                Container.Bind<ActivatableAction>("GalleryButton").ToMethod(x => centerPanel.transform.Find("GalleryButton").GetComponent<ActivatableAction>());

                var customizerButton = centerPanel.transform.Find("CustomizerButton").gameObject;
                Container.Bind<ActivatableAction>("CustomizerButton").ToMethod(x => customizerButton.GetComponent<ActivatableAction>());
                // The Customizer button object supplies both an ActivatableAction and a tree node
                // component, under two different contract types.
                Container.Bind<IUITreeNode>("Customizer").ToMethod(x => customizerButton.GetComponent<uUITreeNode>());

                // Messagebox
                var messageBox = navMenu.transform.Find("LeftPanel/MessageBox").gameObject;
                Container.Bind<IMessageBox>().ToMethod(x => messageBox.GetComponent<uMessageBox>());
                var boosterMessages = GameObject.Find("BoosterMessages");
                Container.Bind<BoosterMessages>().ToMethod(x => boosterMessages.GetComponent<BoosterMessages>());
                // The BoosterMessages object supplies its own component and its AudioSource, the
                // latter under the "BoosterMessages" identifier.
                Container.Bind<AudioSource>("BoosterMessages").ToMethod(x => boosterMessages.GetComponent<AudioSource>());

                // GUI stuff
                Container.Bind<IAdminMenu>().ToMethod(context => GameObject.Find("uAdminMenu").GetComponent<uAdminMenu>());
                // These GameObject.Find calls sit inside the lambdas, so each scene search happens
                // when its interface is resolved, and the object only needs to be active then. A
                // string such as AvatarGalleryPanel/ScrollView/Gallery names a hierarchy route.
                Container.Bind<IAdminPasswordMenu>().ToMethod(context => GameObject.Find("uAdminPasswordMenu").GetComponent<uAdminPasswordMenu>());
                Container.Bind<IPopupMenu>().ToMethod(x => GameObject.Find("PopupMenu").GetComponent<PopupMenu>());
                Container.Bind<IUISoundSource>().ToMethod(x => GameObject.Find("uGUISoundSource").GetComponent<UISoundSource>());
                Container.Bind<IGalleryButtonFactory>().ToMethod(x => GameObject.Find("AvatarGalleryPanel/ScrollView/Gallery").GetComponent<AvatarGalleryButtonFactory>());
                Container.Bind<IScreenshotCamera>().ToMethod(x => GameObject.Find("PhotoBoothCamera").GetComponent<AvatarScreenshotCamera>());

                // Managers
                var avatarPackage = GameObject.Find("AvatarPackage");
                // Each item category is a separate component on the same Managers object, told
                // apart by identifier; "Glasses" is the one AvatarGlasses injects.
                var avatarManagers = avatarPackage.transform.Find("Managers").gameObject;
                Container.Bind<IItemManager>("Hair").ToMethod(x => avatarManagers.GetComponent<AvatarHairItemManager>());
                Container.Bind<IItemManager>("Pattern").ToMethod(x => avatarManagers.GetComponent<AvatarPatternItemManager>());
                Container.Bind<IItemManager>("Glasses").ToMethod(x => avatarManagers.GetComponent<AvatarGlassesItemManager>());
                Container.Bind<IItemManager>("Logo").ToMethod(x => avatarManagers.GetComponent<AvatarLogoItemManager>());
                Container.Bind<IItemManager>("Shirt").ToMethod(x => avatarManagers.GetComponent<AvatarShirtItemManager>());
                Container.Bind<IItemManager>("Pants").ToMethod(x => avatarManagers.GetComponent<AvatarPantsItemManager>());                

                // Pickers
                var avatarPickers = avatarPackage.transform.Find("Pickers").gameObject;

                // All pickers share the AvatarCustomizationPicker contract type, so the string
                // identifier is the only thing that tells them apart when injecting.
                Container.Bind<AvatarCustomizationPicker>("Shirt").ToMethod(x => avatarPickers.GetComponent<AvatarShirtPicker>());
                Container.Bind<AvatarCustomizationPicker>("Pants").ToMethod(x => avatarPickers.GetComponent<AvatarPantsPicker>());

                Container.Bind<AvatarCustomizationPicker>("ShirtPattern").ToMethod(x => avatarPickers.GetComponent<AvatarShirtPatternPicker>());
                Container.Bind<AvatarCustomizationPicker>("PantsPattern").ToMethod(x => avatarPickers.GetComponent<AvatarPantsPatternPicker>());

                Container.Bind<AvatarCustomizationPicker>("Hair").ToMethod(x => avatarPickers.GetComponent<AvatarHairPicker>());
                Container.Bind<AvatarCustomizationPicker>("Glasses").ToMethod(x => avatarPickers.GetComponent<AvatarGlassesPicker>());
                Container.Bind<AvatarCustomizationPicker>("Logo").ToMethod(x => avatarPickers.GetComponent<AvatarLogoPicker>());

                // Avatar visual object
                var avatar = avatarPackage.transform.Find("Avatar").gameObject;
                // AvatarCustomizationAnimations resets this Spinnable when the gallery button is
                // pressed.
                Container.Bind<ISpinnable>().ToMethod(x => avatar.GetComponent<Spinnable>());

                // Pickers
                Container.Bind<AvatarCustomizationPicker>("BodyThickness").ToMethod(x => GameObject.Find("BodySlider/Container/Slider").GetComponent<AvatarBodyThicknessPicker>());
                // Slider and colour pickers live in the UI hierarchy rather than under
                // AvatarPackage, and they are located by path at resolve time. Several of them
                // reuse the uColorPicker component type on different objects.
                Container.Bind<AvatarCustomizationPicker>("PantsThickness").ToMethod(x => GameObject.Find("PantsThickness/Container/Slider").GetComponent<AvatarPantsThicknessPicker>());
                Container.Bind<AvatarCustomizationPicker>("SkinColor").ToMethod(x => GameObject.Find("SkinColor/Panel/uColorPicker").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("HairColor").ToMethod(x => GameObject.Find("HairColor/Panel/uColorPicker").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("EyeColor").ToMethod(x => GameObject.Find("EyeColor/Panel/uColorPicker").GetComponent<uColorPicker>());

                Container.Bind<AvatarCustomizationPicker>("ShirtColor").ToMethod(x => GameObject.Find("ShirtStyleAndColor/uColorPicker1").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("ShirtColor2").ToMethod(x => GameObject.Find("ShirtStyleAndColor/uColorPicker2").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("PantsColor").ToMethod(x => GameObject.Find("PantsStyleAndColor/uColorPicker1").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("PantsColor2").ToMethod(x => GameObject.Find("PantsStyleAndColor/uColorPicker2").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("ShoeColor").ToMethod(x => GameObject.Find("ShoeColor/uColorPicker").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("HatColor").ToMethod(x => GameObject.Find("HatColor/uColorPicker1").GetComponent<uColorPicker>());
                Container.Bind<AvatarCustomizationPicker>("HatColor2").ToMethod(x => GameObject.Find("HatColor/uColorPicker2").GetComponent<uColorPicker>());
            }
        }
    }
}
