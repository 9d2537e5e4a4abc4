/*
 * Registers with the Zenject container every factory an activity uses to build sprites, media,
 * tweens and timers, so constructors that ask for these types receive them. Every binding is a
 * singleton. Each concrete type is created once per container and then shared by every binding
 * that names it.
 */
using Lanvania.Activities;
using Lanvania.Activities.Media;
using Lanvania.Activities.Sprites;
using Lanvania.Framework.Components;
using Lanvania.Framework.Sprites.Factories;
using Lanvania.Interface.Components;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Media;
using Lanvania.Mercury;
using Uniject.ActivityFramework;
using Zenject;

namespace Uniject.Impl
{
    /// <summary>
    /// Binds the activity's components: the sprite factories, the scene controllers they build sprites on, tweens and
    /// activity timers.
    /// </summary>
    public class ActivityComponentModule : Installer
    {
        public override void InstallBindings()
        {
            // All seven controller-factory interfaces map to the one UnityControllerFactory
            // singleton, so every kind of sprite controller is built by the same object with the
            // same input manager.
            Container.Bind<IRectangleControllerFactory>().ToSingle<UnityControllerFactory>();
            Container.Bind<IImageControllerFactory>().ToSingle<UnityControllerFactory>();
            Container.Bind<IParticleSystemControllerFactory>().ToSingle<UnityControllerFactory>();
            Container.Bind<ITextControllerFactory>().ToSingle<UnityControllerFactory>();
            Container.Bind<IAnimationControllerFactory>().ToSingle<UnityControllerFactory>();
            Container.Bind<IKeyboardControllerFactory>().ToSingle<UnityControllerFactory>();
            Container.Bind<IVideoControllerFactory>().ToSingle<UnityControllerFactory>();
            // TweenFactory and SpriteDependencies are bound as themselves, so a constructor must
            // name the concrete type to get the shared instance.
            Container.Bind<TweenFactory>().ToSingle();
            Container.Bind<SpriteDependencies>().ToSingle();
            Container.Bind<ITimerFactory>().ToSingle<TimerFactory>();
            Container.Bind<IActivityTimerFactory>().ToSingle<ActivityTimerFactory>();

            // A factory bound both by interface and by its own type resolves to the same singleton
            // either way, so code asking for GraphicFactory shares state with code asking for
            // IGraphicFactory.
            Container.Bind<IGraphicFactory>().ToSingle<GraphicFactory>();
            Container.Bind<GraphicFactory>().ToSingle();
            Container.Bind<IButtonFactory>().ToSingle<ButtonFactory>();
            Container.Bind<ButtonFactory>().ToSingle();
            Container.Bind<IRectangleFactory>().ToSingle<RectangleFactory>();
            Container.Bind<RectangleFactory>().ToSingle();
            Container.Bind<ITextFactory>().ToSingle<TextFactory>();
            Container.Bind<TextFactory>().ToSingle();
            // ParticleSystemFactory, KeyboardFactory and the factories below are bound only
            // through their interface, so a constructor asking for the concrete type is not served
            // by these bindings.
            Container.Bind<IParticleSystemFactory>().ToSingle<ParticleSystemFactory>();
            Container.Bind<IAnimationFactory>().ToSingle<AnimationFactory>();
            Container.Bind<AnimationFactory>().ToSingle();
            Container.Bind<IKeyboardFactory>().ToSingle<KeyboardFactory>();
            Container.Bind<IVideoFactory>().ToSingle<VideoFactory>();
            Container.Bind<VideoFactory>().ToSingle();
            Container.Bind<IAssetManagerFactory>().ToSingle<AssetManagerFactory>();
            Container.Bind<IMicVisualizerFactory>().ToSingle<MicVisualizerFactory>();
            Container.Bind<ILevelBarFactory>().ToSingle<LevelBarFactory>();
            Container.Bind<IProgressDotsFactory>().ToSingle<ProgressDotsFactory>();
            Container.Bind<IVerticalScrollPaneFactory>().ToSingle<VerticalScrollPaneFactory>();

            // Media, audio and booster factories are likewise reachable only by interface.
            Container.Bind<IMediaSetFactory>().ToSingle<MediaSetFactory>();
            Container.Bind<IAudioFactory>().ToSingle<AudioFactory>();
            Container.Bind<IBoosterFactory>().ToSingle<BoosterFactory>();
        }
    }
}
