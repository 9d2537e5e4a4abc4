namespace Assets.Plugins.Uniject.Layout
{
    /// <summary>
    /// The activity client's cameras.
    /// </summary>
    public class ILECameras : ICameras
    {
    }
}
