/*
 * A marker interface with no members; ClickThroughDetector implements it.
 */
namespace Lanvania.Mercury
{
    public interface IClickThroughDetector
    {
    }
}
