using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// One REST call, sent by Execute; the task completes with the response.
    /// </summary>
    public interface IRestClient
    {
        string Url { get; set; }
        HttpVerb HttpVerb { get; set; }
        byte[] RequestBody { get; set; }
        void AddHeader(string name, string value);
        Task<RestResponse> Execute(CallFlags callFlags = CallFlags.LowPriority | CallFlags.AddToQueue | CallFlags.RetryOnFailure);
    }
}
