namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// Where a multiple-choice question sits against its answers: Up, above them.
    /// </summary>
    public enum Orientation
    {
        Up
    }
}
