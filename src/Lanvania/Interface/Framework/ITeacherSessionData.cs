/*
 * Holds the teacher login token as raw bytes, plus a force-login flag.
 */
namespace Lanvania.Interface.Framework
{
    public interface ITeacherSessionData
    {
        byte[] Token { get; set; }
        bool ForceLogin { get; set; }
        void Reset();
    }
}
