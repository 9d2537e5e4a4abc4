/*
 * Orders sprites for drawing and hit tests. SpritesFrontToBack sorts a copy of the list with
 * Compare reversed. SpriteAt takes the first shown, enabled Sprite under the point in that order,
 * so the front one wins.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Activities.Sprites;
using Lanvania.Common;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;

namespace Assets.Plugins.Uniject.Layout
{
    /// <summary>
    /// Keeps the sprites in drawing order: by layer, then by z-index from the root sprite down, a child over its
    /// parent, and among equals the later one over the earlier.
    /// </summary>
    public class LayoutManager : ILayoutManager
    {
        private readonly List<ISprite> _sprites = new List<ISprite>();

        public void Add(ISprite sprite)
        {
            // A sprite already held is not added twice, so its place in the order stays that of
            // its first Add.
            if (!_sprites.Contains(sprite)) _sprites.Add(sprite);
        }

        public void Remove(ISprite sprite)
        {
            _sprites.Remove(sprite);
        }

        public IEnumerable<ISprite> SpritesFrontToBack()
        {
            var order = new Dictionary<ISprite, int>();
            // List positions break z-index ties, with the later added sprite counting as nearer
            // the front.
            for (int i = 0; i < _sprites.Count; i++) order[_sprites[i]] = i;
            var sorted = _sprites.ToList();
            sorted.Sort((a, b) => Compare(b, a, order));
            return sorted;
        }

        public ISprite SpriteAt(Point point)
        {
            return SpritesFrontToBack().OfType<Sprite>()
                .FirstOrDefault(s => s.IsShown && s.IsEnabled && s.HitTest(point));
        }

        private static int Compare(ISprite a, ISprite b, Dictionary<ISprite, int> order)
        {
            // Layer decides first; a non-Sprite counts as layer 0.
            var layer = LayerOf(a).CompareTo(LayerOf(b));
            if (layer != 0) return layer;
            var pathA = Path(a);
            var pathB = Path(b);
            for (int i = 0; i < pathA.Count && i < pathB.Count; i++)
            {
                // Shared ancestors are skipped; the first pair that differs is compared by
                // z-index, then by list position, where an unlisted sprite counts as -1.
                if (pathA[i] == pathB[i]) continue;
                var z = pathA[i].ZIndex.CompareTo(pathB[i].ZIndex);
                return z != 0 ? z : IndexOf(pathA[i], order).CompareTo(IndexOf(pathB[i], order));
            }
            // When one path contains the other, the longer one, the descendant, sorts later: a
            // parent P and its child C give paths [P] and [P, C], so C is drawn over P.
            return pathA.Count.CompareTo(pathB.Count);
        }

        private static int LayerOf(ISprite sprite)
        {
            var s = sprite as Sprite;
            return s == null ? 0 : s.Layer;
        }

        private static int IndexOf(ISprite sprite, Dictionary<ISprite, int> order)
        {
            int i;
            return order.TryGetValue(sprite, out i) ? i : -1;
        }

        /// <summary>The sprite's parents from the root down, ending with the sprite.</summary>
        private static List<ISprite> Path(ISprite sprite)
        {
            var path = new List<ISprite>();
            for (var s = sprite; s != null; s = s.ParentSprite) path.Insert(0, s);
            return path;
        }
    }
}
