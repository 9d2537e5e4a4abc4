namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// The frame clock.
    /// </summary>
    public interface ITime
    {
        float DeltaTime { get; }
    }
}
