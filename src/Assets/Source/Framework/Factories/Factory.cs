using Lanvania.Interface.Factory;

namespace Assets.Source.Framework.Factories
{
    /// <summary>
    /// The general factory handed to boosters.
    /// </summary>
    public class Factory : IFactory
    {
    }
}
