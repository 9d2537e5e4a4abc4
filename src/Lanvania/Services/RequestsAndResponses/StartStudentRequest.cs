/*
 * Request message carrying a user name and a password as plain strings.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class StartStudentRequest : Request
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
