namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Disposes streamed scenes.
    /// </summary>
    public interface IStreamedSceneDisposer
    {
    }
}
