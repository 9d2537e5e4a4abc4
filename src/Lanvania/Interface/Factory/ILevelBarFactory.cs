/*
 * Creates a level bar and takes no arguments.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface ILevelBarFactory
    {
        ILevelBar Create();
    }
}
