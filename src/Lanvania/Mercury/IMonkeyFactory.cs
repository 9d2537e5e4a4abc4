using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    public interface IMonkeyFactory
    {
        /// <summary>Spawns the monkey; disposing the result stops its AI.</summary>
        IDisposable Create();
        Transform GetMonkeyTransform();
    }
}
