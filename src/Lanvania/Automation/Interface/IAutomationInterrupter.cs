/*
 * Declares the IAutomationInterrupter interface, which has no members.
 */
namespace Lanvania.Automation.Interface
{
    public interface IAutomationInterrupter
    {
    }
}
