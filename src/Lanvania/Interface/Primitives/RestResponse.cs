namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// The answer to a REST call: whether it succeeded (a 2xx status) and the body as text.
    /// </summary>
    public class RestResponse
    {
        public bool IsSuccess { get; set; }
        public string Content { get; set; }
    }
}
