/*
 * Asks for single sign-on settings and carries no fields of its own.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class SingleSignOnDetailsRequest : Request
    {
    }
}
