/*
 * Creates progress dots from a dot count and the gap between dots.
 */
using Lanvania.Interface.UI;

namespace Lanvania.Interface.Factory
{
    public interface IProgressDotsFactory
    {
        IProgressDots Create(int numberDots, int dotGap);
    }
}
