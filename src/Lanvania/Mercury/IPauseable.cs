/*
 * A pair of calls to pause and resume; the bananapult implements it.
 */
namespace Lanvania.Mercury
{
    public interface IPauseable
    {
        void Pause();

        void Unpause();
    }
}
