namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Who is logged in.
    /// </summary>
    public interface IAuthenticationInfo
    {
        bool IsStudentLoggedIn { get; }
        string LoggedInUser { get; }
    }
}
