namespace Lanvania.Mercury
{
    /// <summary>
    /// Keeps the climbables the monkey can choose from.
    /// </summary>
    public interface IClimbableTreeManager
    {
        void Register(IClimbable climbable);

        void UnRegister(IClimbable climbable);

        IClimbable[] Climbables { get; }
    }
}
