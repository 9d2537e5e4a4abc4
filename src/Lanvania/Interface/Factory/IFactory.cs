namespace Lanvania.Interface.Factory
{
    /// <summary>
    /// The general factory handed to boosters.
    /// </summary>
    public interface IFactory
    {
    }
}
