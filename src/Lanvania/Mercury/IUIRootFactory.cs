namespace Lanvania.Mercury
{
    /// <summary>
    /// Gives the root object of a scene's UI.
    /// </summary>
    public interface IUIRootFactory
    {
    }
}
