/*
 * Event arguments naming an equipped hat by its HatType and prefab name, both set once at
 * construction.
 */
using System;
namespace Lanvania.Mercury
{
    public class HatEquippedArgs : EventArgs
    {
        public HatEquippedArgs(HatType hatType, string prefabName)
        {
            HatType = hatType;
            PrefabName = prefabName;
        }

        public HatType HatType { get; private set; }

        public string PrefabName { get; private set; }
    }
}
