/*
 * Declares the IAutomationControl interface, which has no members.
 */
namespace Lanvania.Automation.Interface
{
    public interface IAutomationControl
    {
    }
}
