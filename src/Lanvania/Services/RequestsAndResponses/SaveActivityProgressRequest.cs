/*
 * Carries a token and an array of saved activity data records to store.
 */
using Lanvania.Business.Model;
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class SaveActivityProgressRequest : Request
    {
        public byte[] Token { get; set; }
        public ActivitySavedData[] ActivitySavedData { get; set; }
    }
}
