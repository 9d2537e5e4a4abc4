using UnityEngine;

namespace Lanvania.Interface
{
    /// <summary>
    /// Creates and removes scene objects and components, injecting the new scripts at once.
    /// </summary>
    public interface IInstantiator
    {
        GameObject Instantiate(GameObject original);
        void Destroy(GameObject gameObject);
        T AddComponent<T>(GameObject gameObject) where T : Component;
        T GetComponent<T>(GameObject gameObject);
    }
}
