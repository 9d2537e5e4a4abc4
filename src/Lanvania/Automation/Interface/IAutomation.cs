/*
 * Declares the IAutomation interface, which has no members.
 */
namespace Lanvania.Automation.Interface
{
    public interface IAutomation
    {
    }
}
