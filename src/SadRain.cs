/*
 * While raining, spawns drops at a fixed time spacing, each on a random layer at a random x across
 * that layer's top width. Each drop gets a SadRaindrop that falls to the layer's bottom and then
 * shows a random splash material.
 */
using UnityEngine;

public class SadRain : MonoBehaviour
{
    public bool raining = true;
    public GameObject DropTemplate;
    public float DropTimeSpacing = 0.1f;
    public float InitialVelocity = -20f;
    public float Acceleration = -80f;
    public float SplashScale = 0.5f;

    public Layer[] Layers;
    public Material[] DropTypes;
    public Material[] SplashTypes;

    protected float _accruedTime;

    public void Update()
    {
        if (!raining) { return; }
        _accruedTime += Time.deltaTime;
        // Leftover time carries over. With a spacing of 0.1 and a 0.25 s frame, two drops spawn
        // and 0.05 s remains.
        while (_accruedTime > DropTimeSpacing)
        {
            Drip(Random.Range(0, Layers.Length));
            _accruedTime -= DropTimeSpacing;
        }
    }

    private void Drip(int layer)
    {
        var drop = Instantiate(DropTemplate);
        drop.name = "Drop on " + layer;
        drop.transform.parent = transform;

        var pos = Layers[layer].Top.position;
        float width = Layers[layer].Top.lossyScale.x;
        // The Top transform's world x-scale serves as the layer width. A scale of 10 spreads drops
        // from -5 to +5 around its position.
        pos.x += Random.Range(-width / 2, width / 2);

        drop.transform.position = pos;

        var script = drop.AddComponent<SadRaindrop>();
        script.HitHeight = Layers[layer].Bottom;
        script.Acceleration = Acceleration;
        script.Velocity = InitialVelocity;
        script.SplashScale = SplashScale;

        var drop_renderer = drop.GetComponent<MeshRenderer>();
        drop_renderer.sharedMaterial = DropTypes[Random.Range(0, DropTypes.Length)];

        script.SplashType = SplashTypes[Random.Range(0, SplashTypes.Length)];
    }

    [System.Serializable]
    public class Layer
    {
        public Transform Top;
        public Transform Bottom;
    }
}
