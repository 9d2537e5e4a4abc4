namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Rewrites a log message before it is logged.
    /// </summary>
    public interface ILogTransformer
    {
        string Transform(string message);
    }
}
