/*
 * Creates particle system controllers, either for a named media or with none.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IParticleSystemControllerFactory
    {
        IParticleSystemController Create(string mediaName);
        IParticleSystemController Create();
    }
}
