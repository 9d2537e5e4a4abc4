using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Scrolls the lava's texture down the volcano.
    /// </summary>
    public class LavaFlow : MonoBehaviour
    {
        public float Speed = 0.1f;

        public void Update()
        {
            var material = GetComponent<Renderer>().material;
            material.mainTextureOffset += new Vector2(0f, Speed * Time.deltaTime);
        }
    }
}
