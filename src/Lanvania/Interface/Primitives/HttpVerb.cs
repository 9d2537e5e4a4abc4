namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// The HTTP method of a REST call.
    /// </summary>
    public enum HttpVerb
    {
        Get,
        Post
    }
}
