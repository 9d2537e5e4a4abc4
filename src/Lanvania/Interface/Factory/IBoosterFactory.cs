using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Factory
{
    /// <summary>
    /// Creates a booster over the dependencies the caller hands it.
    /// </summary>
    public interface IBoosterFactory
    {
        IBooster Create(IMediaSetFactory mediaSetFactory, IStateManager stateManager, IRandomFactory randomFactory, IAudioManager audioManager, IFactory factory, IMediaElementLoaderFactory mediaElementLoaderFactory);
    }
}
