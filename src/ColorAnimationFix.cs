/*
 * Copies the public Color onto this object's renderer material every frame.
 */
using UnityEngine;

public class ColorAnimationFix : MonoBehaviour
{
    public Color Color;

    public void Update()
    {
        GetComponent<MeshRenderer>().material.color = Color;
    }
}
