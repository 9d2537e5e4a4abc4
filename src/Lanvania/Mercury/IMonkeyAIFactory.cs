using UnityEngine;
namespace Lanvania.Mercury
{
    public interface IMonkeyAIFactory
    {
        /// <summary>
        /// Builds the AI that drives the monkey.
        /// </summary>
        IAI Create(GameObject monkeyGO);
    }
}
