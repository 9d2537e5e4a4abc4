// Stands in for Agatha RRSL's Agatha.Common.Response: the base of every response the engine sends back.
namespace Agatha.Common
{
    public abstract class Response
    {
    }
}
