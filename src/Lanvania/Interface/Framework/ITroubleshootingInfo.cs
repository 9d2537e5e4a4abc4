namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Information shown to the player (or support) to troubleshoot a problem.
    /// </summary>
    public interface ITroubleshootingInfo
    {
        string Info { get; }
    }
}
