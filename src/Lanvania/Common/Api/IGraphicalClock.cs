/*
 * Declares the IGraphicalClock interface, which has no members.
 */
namespace Lanvania.Common.Api
{
    public interface IGraphicalClock
    {
    }
}
