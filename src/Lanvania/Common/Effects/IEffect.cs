/*
 * Declares the IEffect interface, which has no members.
 */
namespace Lanvania.Common.Effects
{
    public interface IEffect
    {
    }
}
