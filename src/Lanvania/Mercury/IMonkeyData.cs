/*
 * Data with a Downloaded event, a pattern name and a Lanvania.Common color.
 */
using System;

namespace Lanvania.Mercury
{
    public interface IMonkeyData
    {
        event EventHandler<SuccessArgs> Downloaded;
        string PatternName { get; }
        Lanvania.Common.Color LanvaniaColor { get; }
        void Clear();
        void Debug();
    }
}
