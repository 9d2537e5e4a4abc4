namespace Lanvania.Mercury
{
    /// <summary>
    /// Runs coroutines for objects that are not scripts of the scene.
    /// </summary>
    public interface ICoroutine
    {
    }
}
