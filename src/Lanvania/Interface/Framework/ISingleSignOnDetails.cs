using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The engine's single-sign-on set-up: whether it is enabled and where to send the user to sign on.
    /// </summary>
    public interface ISingleSignOnDetails
    {
        Task<SingleSignOnDetailsResult> Intialize();
        string GetRedirectUrl();
        bool IsSingleSignOnEnabled();
    }
}
