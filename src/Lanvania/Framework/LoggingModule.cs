using Assets.Source.Framework.ServerCommunication;
using Lanvania.Interface.Framework;
using Uniject.Impl;
using Zenject;

namespace Lanvania.Framework
{
    /// <summary>
    /// Binds the program's logger. Until <see cref="Finisher.Finish"/> it writes to the console only; from then
    /// on every message also goes, through the bound <see cref="ILogTransformer"/>, to the <see cref="UploadLogger"/>,
    /// which sends it to the engine through its <see cref="ILogTransmitter"/>.
    /// </summary>
    public class LoggingModule : Installer
    {
        public override void InstallBindings()
        {
            var console = new UnityLogger();
            Container.Bind<ForwardingLogger>().ToInstance(new ForwardingLogger(console));
            Container.Bind<ILogger>().ToLookup<ForwardingLogger>();
            // The upload logger reports its own trouble to the console, not into itself.
            Container.Bind<ILogger>().ToInstance(console).WhenInjectedInto<UploadLogger>();
            Container.Bind<ILogTransmitter>().ToSingle<EngineLogTransmitter>();
            Container.Bind<UploadLogger>().ToSingle();
            Container.Bind<Finisher>().ToSingle();
        }

        /// <summary>
        /// Joins the upload logger once everything it needs (preferences, authentication, transformer) is bound.
        /// </summary>
        public class Finisher
        {
            private readonly ForwardingLogger _logger;
            private readonly DiContainer _container;

            public Finisher(ForwardingLogger logger, DiContainer container)
            {
                _logger = logger;
                _container = container;
            }

            public void Finish()
            {
                _logger.Transformer = _container.Resolve<ILogTransformer>();
                _logger.Target = _container.Resolve<UploadLogger>();
            }
        }
    }
}
