namespace Assets.Plugins.Uniject.Layout
{
    /// <summary>
    /// The scene's cameras.
    /// </summary>
    public interface ICameras
    {
    }
}
