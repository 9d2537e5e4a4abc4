/*
 * Offers a pair of calls to enable and disable it.
 */
namespace Lanvania.Mercury
{
    public interface ILoadingScreenCamera
    {
        void Enable();
        void Disable();
    }
}
