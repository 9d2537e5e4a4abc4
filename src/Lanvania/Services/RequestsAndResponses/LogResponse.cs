/*
 * Empty response to a log request, with no fields of its own.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class LogResponse : Response
    {
    }
}
