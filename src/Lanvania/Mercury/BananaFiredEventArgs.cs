using System;
namespace Lanvania.Mercury
{
    /// <summary>
    /// A banana was fired by the bananapult.
    /// </summary>
    public class BananaFiredEventArgs : EventArgs
    {
        public BananaFiredEventArgs(UnityEngine.GameObject banana)
        {
            Banana = banana;
        }

        public UnityEngine.GameObject Banana { get; private set; }
    }
}
