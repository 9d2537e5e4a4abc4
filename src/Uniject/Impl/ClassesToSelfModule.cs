using Lanvania.Activities.Media;
using Lanvania.Business.Receiving;
using Zenject;

namespace Uniject.Impl
{
    /// <summary>
    /// Binds the classes that are injected as themselves (no interface) and must be one shared instance.
    /// </summary>
    public class ClassesToSelfModule : Installer
    {
        public override void InstallBindings()
        {
            Container.Bind<EngineFunctions>().ToSingle();
            Container.Bind<MediaServerLocator>().ToSingle();
            Container.Bind<MediaServerUrlConverter>().ToSingle();
            Container.Bind<CustomDimensionsProvider>().ToSingle();
        }
    }
}
