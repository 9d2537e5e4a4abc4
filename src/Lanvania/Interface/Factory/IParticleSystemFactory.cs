/*
 * Creates particle systems, with or without a media name, optionally under a parent sprite.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IParticleSystemFactory
    {
        IParticleSystem Create(string mediaName, ISprite parent = null);
        IParticleSystem Create(ISprite parent = null);
    }
}
