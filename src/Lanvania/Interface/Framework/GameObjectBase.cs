using System;
using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The game's handle on an engine object. The components built on it get Update every frame,
    /// OnApplicationQuit when the application quits and Dispose when the object is destroyed.
    /// </summary>
    public abstract class GameObjectBase : IDisposable
    {
        private readonly List<ComponentBase> _components = new List<ComponentBase>();

        public abstract string Name { get; set; }

        internal void RegisterComponent(ComponentBase component)
        {
            _components.Add(component);
        }

        public void Update()
        {
            foreach (var component in _components.ToArray())
            {
                component.OnUpdate();
            }
        }

        public void OnApplicationQuit()
        {
            foreach (var component in _components.ToArray())
            {
                component.OnApplicationQuit();
            }
        }

        public virtual void Dispose()
        {
            var components = _components.ToArray();
            _components.Clear();
            foreach (var component in components)
            {
                component.Dispose();
            }
        }
    }
}
