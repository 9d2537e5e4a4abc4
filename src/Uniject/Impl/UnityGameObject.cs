using Lanvania.Interface.Framework;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// A <see cref="GameObjectBase"/> on a new engine object, whose <see cref="UnityGameObjectBridge"/> passes
    /// the engine's messages on.
    /// </summary>
    public class UnityGameObject : GameObjectBase
    {
        public UnityGameObject()
        {
            Obj = new GameObject("GameObjectBase");
            Obj.AddComponent<UnityGameObjectBridge>().Wrapping = this;
        }

        public GameObject Obj { get; private set; }

        public override string Name
        {
            get { return Obj.name; }
            set { Obj.name = value; }
        }
    }
}
