/*
 * Registers the platform layer with the Zenject container, mapping each interface the shared code
 * depends on to an implementation built on the engine or on System. Every binding is a singleton
 * except the game-object binding.
 */
using Lanvania.Common;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Zenject;

namespace Uniject.Impl
{
    /// <summary>
    /// Binds the platform services to their implementations over the engine and the system.
    /// </summary>
    public class UnityModule : Installer
    {
        public override void InstallBindings()
        {
            // Transient: each injection creates a new UnityGameObject, so every component that
            // takes a GameObjectBase gets its own scene object.
            Container.Bind<GameObjectBase>().ToTransient<UnityGameObject>();
            Container.Bind<IApplication>().ToSingle<UnityApplication>();
            Container.Bind<IPaths>().ToSingle<UnityPaths>();
            // UnityApplication reads CachingMode through IPreferences, which resolves to this same
            // UnityPreferences singleton.
            Container.Bind<IPreferences>().ToSingle<UnityPreferences>();
            Container.Bind<IInput>().ToSingle<UnityInput>();
            Container.Bind<IKeyboard>().ToSingle<UnityKeyboard>();
            Container.Bind<IMicrophone>().ToSingle<UnityMicrophone>();
            Container.Bind<IDelayHandler>().ToSingle<UnityDelayHandler>();
            Container.Bind<IFile>().ToSingle<SystemFile>();
            Container.Bind<IDirectory>().ToSingle<SystemDirectory>();
            Container.Bind<IDateTime>().ToSingle<SystemDateTime>();
            Container.Bind<IRandomFactory>().ToSingle<RandomFactory>();
            Container.Bind<IEngineProxy>().ToSingle<EngineProxy>();
            Container.Bind<IWebClientFactory>().ToSingle<UnityWebClientFactory>();
            Container.Bind<IResourceLoader>().ToSingle<UnityResourceLoader>();
            Container.Bind<ITarAnimationParser>().ToSingle<TarAnimationParser>();
            Container.Bind<ISoundChannelFactory>().ToSingle<UnitySoundChannelFactory>();
        }
    }
}
