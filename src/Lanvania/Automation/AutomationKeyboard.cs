/*
 * Implements IKeyboard with a class that declares no members of its own.
 */
using Lanvania.Interface.Primitives;

namespace Lanvania.Automation
{
    public class AutomationKeyboard : IKeyboard
    {
    }
}
