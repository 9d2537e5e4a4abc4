/*
 * Creates button sprites from named media for the normal, highlight and depressed looks. The last
 * two looks are optional. CreateLocal also takes resource paths and has no highlight look.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IButtonFactory
    {
        IButtonSprite Create(IMediaSet mediaSet, string mediaNameNormal, string mediaNameHighlight = null, string mediaNameDepressed = null,
                             ISprite parent = null);
        IButtonSprite CreateLocal(IMediaSet mediaSet, string mediaNameNormal, string normalResourcePath, string mediaNameDepressed = null,
                                  string depressedResourcePath = null, ISprite parent = null);
    }
}
