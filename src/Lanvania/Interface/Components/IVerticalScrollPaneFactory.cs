/*
 * Creates vertical scroll panes of a given size, optionally with no skin.
 */
namespace Lanvania.Interface.Components
{
    public interface IVerticalScrollPaneFactory
    {
        IVerticalScrollPane Create(int width, int height, bool useNoneSkin);
    }
}
