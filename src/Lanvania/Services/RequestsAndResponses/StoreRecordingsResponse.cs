/*
 * Empty response message that adds nothing to the base Response type.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class StoreRecordingsResponse : Response
    {
    }
}
