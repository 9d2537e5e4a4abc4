/*
 * Creates progress dots from a graphic factory, rectangle factory, global media container and nav
 * bar fixed at construction. Each call varies only the dot count and gap, which are passed through
 * without checks.
 */
using Lanvania.Interface.Factory;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.UI;

namespace Lanvania.Activities.Sprites
{
    public class ProgressDotsFactory : IProgressDotsFactory
    {
        private readonly IGraphicFactory _graphicFactory;
        private readonly IRectangleFactory _rectangleFactory;
        private readonly GlobalMediaContainer _media;
        private readonly INavBar _navBar;

        public ProgressDotsFactory(IGraphicFactory graphicFactory, IRectangleFactory rectangleFactory, GlobalMediaContainer media, INavBar NavBar)
        {
            _graphicFactory = graphicFactory;
            _rectangleFactory = rectangleFactory;
            _media = media;
            _navBar = NavBar;
        }

        public IProgressDots Create(int numberDots, int dotGap)
        {
            return new ProgressDots(_media, _graphicFactory, _rectangleFactory, _navBar, numberDots, dotGap);
        }
    }
}
