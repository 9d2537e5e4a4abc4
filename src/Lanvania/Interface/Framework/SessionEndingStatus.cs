namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Why a session ends; sent to the engine and with the last heartbeat.
    /// </summary>
    public enum SessionEndingStatus
    {
        LoggedOut
    }
}
