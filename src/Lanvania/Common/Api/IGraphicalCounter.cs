/*
 * Declares the IGraphicalCounter interface, which has no members.
 */
namespace Lanvania.Common.Api
{
    public interface IGraphicalCounter
    {
    }
}
