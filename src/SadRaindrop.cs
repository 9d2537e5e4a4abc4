/*
 * Moves a drop down under constant acceleration until it passes HitHeight. It then clamps the drop
 * there, swaps in the splash material and destroys the drop after 0.2 seconds.
 */
using UnityEngine;

public class SadRaindrop : MonoBehaviour
{
    public float Acceleration;
    public float Velocity;
    public float SplashScale;
    public Material SplashType;

    public Transform HitHeight;

    private bool _falling = true;

    public void Start()
    {
        var material = GetComponent<MeshRenderer>().sharedMaterial;
        // Sizes the quad to the drop texture's pixel dimensions, one unit per pixel.
        transform.localScale =
            new Vector3(material.mainTexture.width, material.mainTexture.height, 1);
    }
    public void Update()
    {
        if (!_falling)
            return;
        var pos = transform.position;
        // Position moves by the velocity from before this frame's acceleration. With velocity -20,
        // acceleration -80 and a 0.1 s frame, the drop moves -2 and the velocity becomes -28.
        pos.y += Velocity * Time.deltaTime;
        Velocity += Acceleration * Time.deltaTime;
        if (pos.y < HitHeight.position.y)
        {
            pos.y = HitHeight.position.y;
            Acceleration = Velocity = 0;

            var renderer = GetComponent<MeshRenderer>();
            renderer.sharedMaterial = SplashType;

            float newWidth = SplashType.mainTexture.width * SplashScale;
            float newHeight = SplashType.mainTexture.height * SplashScale;

            transform.localScale = new Vector3(newWidth, newHeight, 1);

            Destroy(gameObject, 0.2f);
            _falling = false;
        }
        transform.position = pos;
    }
}
