namespace Lanvania.Framework
{
    /// <summary>
    /// Manages the student's authentication.
    /// </summary>
    public class AuthenticationManager
    {
    }
}
