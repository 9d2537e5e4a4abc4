using Lanvania.Interface.Primitives;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// <see cref="ITime"/> over the engine's Time.
    /// </summary>
    public class UnityTime : ITime
    {
        public float DeltaTime { get { return Time.deltaTime; } }
    }
}
