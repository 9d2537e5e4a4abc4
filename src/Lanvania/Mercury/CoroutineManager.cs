using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Runs coroutines on the script it is given.
    /// </summary>
    public class CoroutineManager : ICoroutine
    {
        private readonly MonoBehaviour _runner;

        public CoroutineManager(MonoBehaviour runner)
        {
            _runner = runner;
        }
    }
}
