/*
 * A marker interface with no members.
 */
namespace Lanvania.Mercury
{
    public interface IScreenshotCamera
    {
    }
}
