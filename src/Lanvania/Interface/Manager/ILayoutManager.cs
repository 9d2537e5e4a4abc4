using System.Collections.Generic;
using Lanvania.Common;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Manager
{
    /// <summary>
    /// Keeps the sprites on screen in drawing order.
    /// </summary>
    public interface ILayoutManager
    {
        void Add(ISprite sprite);
        void Remove(ISprite sprite);
        /// <summary>The sprites front to back: higher layer, then higher z-index, then later added first.</summary>
        IEnumerable<ISprite> SpritesFrontToBack();
        /// <summary>The frontmost visible, enabled sprite that the point hits, or null.</summary>
        ISprite SpriteAt(Point point);
    }
}
