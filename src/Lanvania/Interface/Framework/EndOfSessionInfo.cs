namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// What is known about the end of the session; no field is read yet, so Reset has nothing to clear.
    /// </summary>
    public class EndOfSessionInfo
    {
        public void Reset()
        {
        }
    }
}
