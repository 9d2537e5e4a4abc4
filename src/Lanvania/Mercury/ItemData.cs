using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// One item of a store or picker: its id, name, price and level, and its art.
    /// </summary>
    public class ItemData
    {
        public int ID;
        public string Name;
        public int Price;
        public int LevelReq;
        public Sprite Sprite;
        public Texture Texture;
        public GameObject Prefab;
        public Color Color;
    }
}
