// Stands in for Agatha RRSL's Agatha.Common.Request: the base of every request sent to the engine.
namespace Agatha.Common
{
    public abstract class Request
    {
    }
}
