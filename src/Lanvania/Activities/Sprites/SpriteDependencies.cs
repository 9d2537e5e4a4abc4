using Lanvania.Interface.Media;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// Services the sprite factories take together.
    /// </summary>
    public class SpriteDependencies
    {
        public SpriteDependencies(IResourceLoader resourceLoader)
        {
            ResourceLoader = resourceLoader;
        }

        public IResourceLoader ResourceLoader { get; private set; }
    }
}
