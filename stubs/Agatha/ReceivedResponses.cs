// Stands in for Agatha RRSL's Agatha.Common.ReceivedResponses: the responses of one batch, looked up by type.
using System.Linq;

namespace Agatha.Common
{
    public class ReceivedResponses
    {
        private readonly Response[] _responses;

        public ReceivedResponses(params Response[] responses)
        {
            _responses = responses;
        }

        /// <summary>The first response of that type, or null when the batch has none.</summary>
        public TResponse Get<TResponse>() where TResponse : Response
        {
            return _responses.OfType<TResponse>().FirstOrDefault();
        }
    }
}
