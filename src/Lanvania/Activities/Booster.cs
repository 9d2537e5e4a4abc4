/*
 * Holds the six services a booster needs, handed in once through the constructor and exposed as
 * read-only properties for other code to use.
 */
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;

namespace Lanvania.Activities
{
    /// <summary>
    /// A booster (the Smoothie Operator reward game), over the dependencies its factory is handed.
    /// </summary>
    public class Booster : IBooster
    {
        /// <summary>
        /// Each argument is stored exactly as given, with no null checks here.
        /// </summary>
        public Booster(IMediaSetFactory mediaSetFactory, IStateManager stateManager, IRandomFactory randomFactory, IAudioManager audioManager, IFactory factory, IMediaElementLoaderFactory mediaElementLoaderFactory)
        {
            MediaSetFactory = mediaSetFactory;
            StateManager = stateManager;
            RandomFactory = randomFactory;
            AudioManager = audioManager;
            Factory = factory;
            MediaElementLoaderFactory = mediaElementLoaderFactory;
        }

        /// <summary>
        /// The setters are private, so these references never change after construction.
        /// </summary>
        public IMediaSetFactory MediaSetFactory { get; private set; }
        public IStateManager StateManager { get; private set; }
        public IRandomFactory RandomFactory { get; private set; }
        public IAudioManager AudioManager { get; private set; }
        public IFactory Factory { get; private set; }
        public IMediaElementLoaderFactory MediaElementLoaderFactory { get; private set; }
    }
}
