/*
 * A sprite with a movable emitter location that can play and stop.
 */
using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    public interface IParticleSystem : ISprite
    {
        Point EmitterLocation { get; set; }
        void Play();
        void Stop();
    }
}
