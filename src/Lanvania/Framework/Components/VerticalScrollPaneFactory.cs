/*
 * Creates scroll panes that all share the rectangle factory given at construction, so callers pass
 * only the size and the skin choice.
 */
using Lanvania.Interface.Components;
using Lanvania.Interface.Factory;

namespace Lanvania.Framework.Components
{
    public class VerticalScrollPaneFactory : IVerticalScrollPaneFactory
    {
        private readonly IRectangleFactory _rectangleFactory;

        public VerticalScrollPaneFactory(IRectangleFactory rectangleFactory)
        {
            _rectangleFactory = rectangleFactory;
        }

        /// <summary>
        /// Each call returns a new pane.
        /// </summary>
        public IVerticalScrollPane Create(int width, int height, bool useNoneSkin)
        {
            return new VerticalScrollPane(_rectangleFactory, width, height, useNoneSkin);
        }
    }
}
