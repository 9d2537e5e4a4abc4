/*
 * Request message sending a batch of recordings together with a token as raw bytes.
 */
using Lanvania.Business.Model;
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class StoreRecordingsRequest : Request
    {
        public byte[] Token { get; set; }
        public RecordingData[] Recordings { get; set; }
    }
}
