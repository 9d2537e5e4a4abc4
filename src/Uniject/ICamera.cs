namespace Uniject
{
    /// <summary>
    /// A camera of the scene.
    /// </summary>
    public interface ICamera
    {
    }
}
