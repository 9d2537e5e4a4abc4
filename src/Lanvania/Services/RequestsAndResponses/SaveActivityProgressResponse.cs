/*
 * Empty response to saving activity progress, with no fields of its own.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class SaveActivityProgressResponse : Response
    {
    }
}
