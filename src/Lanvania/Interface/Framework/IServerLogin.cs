using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Logs a user in to the server; completes with true once logged in.
    /// </summary>
    public interface IServerLogin
    {
        Task<bool> Login(string userName, string password);
    }
}
