/*
 * Creates boosters. The factory holds no state, so the caller supplies every dependency on each
 * Create call. They are forwarded unchanged, in the same order, to the Booster constructor.
 */
using Lanvania.Activities;
using Lanvania.Activities.Sprites;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject;
using Lanvania.Interface.Tween;

namespace Lanvania.Framework.Sprites.Factories
{
    public class BoosterFactory : IBoosterFactory
    {
        public BoosterFactory()
        {
        }

        public IBooster Create(IMediaSetFactory mediaSetFactory,
                               IStateManager stateManager,
                               IRandomFactory randomFactory,
                               IAudioManager audioManager,
                               IFactory factory,
                               IMediaElementLoaderFactory mediaElementLoaderFactory)
        {
            return new Booster(mediaSetFactory,
                               stateManager,
                               randomFactory,
                               audioManager,
                               factory, mediaElementLoaderFactory);
        }
    }
}
