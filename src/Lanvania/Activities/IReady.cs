namespace Lanvania.Activities
{
    /// <summary>
    /// Something that needs time to get ready (for example, to download its data).
    /// </summary>
    public interface IReady
    {
        bool IsReady { get; }
    }
}
