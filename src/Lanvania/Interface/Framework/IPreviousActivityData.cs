namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Data of the activity run before this one.
    /// </summary>
    public interface IPreviousActivityData
    {
    }
}
