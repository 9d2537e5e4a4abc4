namespace Lanvania.Interface.Components
{
    /// <summary>
    /// A question where the student picks every correct answer.
    /// </summary>
    public interface IMultipleCorrect
    {
    }
}
