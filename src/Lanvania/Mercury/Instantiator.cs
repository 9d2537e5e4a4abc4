/*
 * Wraps Unity's Object calls so that scripts created at runtime get their dependencies.
 * Instantiate clones the object and then injects every component in the clone. AddComponent
 * injects the new component before returning it. Destroy and GetComponent pass straight through
 * with no injection.
 */
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Creates scene objects and components through the engine and injects their scripts from the scene's container.
    /// </summary>
    public class Instantiator : Interface.IInstantiator
    {
        private readonly DiContainer _container;

        public Instantiator(DiContainer container)
        {
            _container = container;
        }

        public GameObject Instantiate(GameObject original)
        {
            var clone = Object.Instantiate(original);
            // Injection runs after cloning, so an Awake on an active clone has already run before
            // its fields are injected.
            _container.InjectGameObject(clone);
            return clone;
        }

        public void Destroy(GameObject gameObject)
        {
            Object.Destroy(gameObject);
        }

        public T AddComponent<T>(GameObject gameObject) where T : Component
        {
            var component = gameObject.AddComponent<T>();
            // The component exists before it is injected, so its Awake also runs first.
            _container.Inject(component);
            return component;
        }

        public T GetComponent<T>(GameObject gameObject)
        {
            return gameObject.GetComponent<T>();
        }
    }
}
