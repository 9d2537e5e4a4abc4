namespace Lanvania.Mercury
{
    /// <summary>
    /// What runs a reward scene; its UI is created for it.
    /// </summary>
    public interface ISceneManager
    {
    }
}
