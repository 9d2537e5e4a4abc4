namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// Keyboard input.
    /// </summary>
    public interface IKeyboard
    {
    }
}
