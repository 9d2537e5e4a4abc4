/*
 * Implements IAutomation with a class that declares no members.
 */
using Lanvania.Automation.Interface;

namespace Lanvania.Automation
{
    public class Automation : IAutomation
    {
    }
}
