using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Game logic living on a <see cref="GameObjectBase"/>, called by it each frame.
    /// </summary>
    public abstract class ComponentBase : IDisposable
    {
        protected ComponentBase(GameObjectBase gameObject)
        {
            GameObject = gameObject;
            gameObject.RegisterComponent(this);
        }

        public GameObjectBase GameObject { get; private set; }

        internal void OnUpdate()
        {
            Update();
        }

        /// <summary>Called every frame.</summary>
        protected virtual void Update()
        {
        }

        /// <summary>Called when the application quits.</summary>
        public virtual void OnApplicationQuit()
        {
        }

        /// <summary>Called when the object is destroyed.</summary>
        public virtual void Dispose()
        {
        }
    }
}
