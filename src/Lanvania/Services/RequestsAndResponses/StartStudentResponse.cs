/*
 * Response message whose only added field is a token held as raw bytes.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class StartStudentResponse : Response
    {
        public byte[] Token { get; set; }
    }
}
