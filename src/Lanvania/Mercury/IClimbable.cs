namespace Lanvania.Mercury
{
    /// <summary>
    /// Something the monkey can climb, such as a placed tree.
    /// </summary>
    public interface IClimbable
    {
        IClimbPath ClimbPath { get; }

        float TrunkRadius { get; }

        bool CurrentlyClimbable { get; }
    }
}
