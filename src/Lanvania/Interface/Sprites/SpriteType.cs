/*
 * The kinds of sprite, from Graphic to Animation; Graphic is the default value.
 */
namespace Lanvania.Interface.Sprites
{
    public enum SpriteType
    {
        Graphic,
        Rectangle,
        ParticleSystem,
        Text,
        Animation
    }
}
