/*
 * Lists the downloadable sprites that an object uses.
 */
using System.Collections.Generic;
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Sprites
{
    public interface ISpritesUsed
    {
        List<IDownloadable> GetSpritesUsed();
    }
}
