/*
 * Request to end a session, carrying the session token bytes and an ending status.
 */
using Lanvania.Interface.Framework;
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class EndSessionRequest : Request
    {
        public byte[] Token { get; set; }
        public SessionEndingStatus Status { get; set; }
    }
}
