/*
 * A single call that plays a sound; it takes no clip or other arguments.
 */
namespace Lanvania.Mercury
{
    public interface IUISoundSource
    {
        void PlaySound();
    }
}
