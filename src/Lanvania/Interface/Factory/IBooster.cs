namespace Lanvania.Interface.Factory
{
    /// <summary>
    /// A booster (the Smoothie Operator reward game).
    /// </summary>
    public interface IBooster
    {
    }
}
