using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The single-sign-on credentials handed over in a launch URL, kept for the login.
    /// </summary>
    public interface ISingleSignOnLoginDetails
    {
        LoginType LoginType { get; set; }
        string Signature { get; set; }
        string Token { get; set; }
    }
}
