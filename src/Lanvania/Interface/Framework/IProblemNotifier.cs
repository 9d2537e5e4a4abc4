namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Tells the user of a problem.
    /// </summary>
    public interface IProblemNotifier
    {
    }
}
