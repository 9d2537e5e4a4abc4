/*
 * Requests media servers, identified only by a token byte array.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class ListMediaServersByTokenRequest : Request
    {
        public byte[] Token { get; set; }
    }
}
