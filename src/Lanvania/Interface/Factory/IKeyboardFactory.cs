/*
 * Creates keyboard sprites from a background plus the normal, highlight and depressed media of the
 * keys.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IKeyboardFactory
    {
        IKeyboardSprite Create(IMediaSet mediaset, string background, string keyButtonNormal, string keyButtonHighlight, string keyButtonDepressed,
                               ISprite parent = null, bool readable = false);
        /// <summary>
        /// Works like the first overload but adds separate media for the spacebar's normal,
        /// highlight and depressed looks.
        /// </summary>
        IKeyboardSprite Create(IMediaSet mediaset, string background, string keyButtonNormal, string keyButtonHighlight, string keyButtonDepressed,
                               string spacebarNormal, string spacebarHighlight, string spacebarDepressed, ISprite parent = null, bool readable = false);
    }
}
