/*
 * Creates text sprites, either with initial text or with only a required parent.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface ITextFactory
    {
        IText Create(string text, ISprite parent = null);
        IText Create(ISprite parent);
    }
}
