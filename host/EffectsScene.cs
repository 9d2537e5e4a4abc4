// The Effects scene: objects carrying the effect scripts (the Cartoon FX helpers, the sad rain, the shooting star, the
// jungle's shore waves). The templates the scripts copy are kept under an inactive "Prefabs" object.
using Lanvania.Mercury.JungleHabitat;
using UnityEngine;

namespace Host
{
    public static class EffectsScene
    {
        public static void Build()
        {
            // Templates go under this inactive holder: the rain drop and the star's explosion.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            new GameObject("Spinner").AddComponent<CFX2_AutoRotate>();
            // Turner is given a Z-only rotation of 90 in world space, while Spinner keeps its
            // defaults.
            var turner = new GameObject("Turner").AddComponent<CFX_AutoRotate>();
            turner.rotation = new Vector3(0, 0, 90);
            turner.space = Space.World;
            new GameObject("Rock").AddComponent<StaticFlag>();

            var glow = new GameObject("Glow", typeof(MeshRenderer));
            glow.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "Glow" };
            // Glow has its own renderer and material, and the fix script is given the colour (1,
            // 0.5, 0).
            glow.AddComponent<ColorAnimationFix>().Color = new Color(1f, 0.5f, 0f);

            // One-shot bursts: removed (or, for Puff, deactivated) once their particles are gone.
            var sparks = Burst("Sparks", null, 1f, 0.5f);
            sparks.AddComponent<CFX_AutoDestructShuriken>();
            // Sparks also carries inspector help, with its title and text set and Locked on.
            var help = sparks.AddComponent<CFX_InspectorHelp>();
            help.Title = "Sparks";
            help.HelpText = "A one-shot burst that removes itself.";
            help.Locked = true;
            Burst("Puff", null, 0.5f, 0.5f).AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            var holder = new GameObject("Holder");
            // The holder starts out with Smoke as its only child.
            holder.AddComponent<CFX_AutodestructWhenNoChildren>();
            Burst("Smoke", holder.transform, 1.2f, 0.5f).AddComponent<CFX_AutoDestructShuriken>();
            var fireworks = Burst("Fireworks", null, 3f, 1f);
            Burst("Glitter", fireworks.transform, 3f, 1f);
            // Fireworks holds Glitter as a child burst, and the thread fix sits on the parent
            // only.
            fireworks.AddComponent<CFX_ShurikenThreadFix>();

            var drop = new GameObject("Drop", typeof(MeshRenderer));
            drop.transform.SetParent(prefabs.transform);
            // The drop template sits under the inactive holder, with a DropTimeSpacing of 0.25.
            var rain = new GameObject("Rain").AddComponent<SadRain>();
            rain.DropTemplate = drop;
            rain.DropTimeSpacing = 0.25f;
            // Layer 0 runs from a cloud at (0, 100, 0) to ground at (0, 0, 0). Layer 1 runs from a
            // cloud at (5, 60, 0) to ground at (5, 20, 0).
            rain.Layers = new[] { Layer(rain.transform, 0, 100f, 0f), Layer(rain.transform, 1, 60f, 20f) };
            // The drop material has a 2×8 texture; the splash and puddle materials have 40×20 and
            // 30×10 textures.
            rain.DropTypes = new[] { Art("Drop", 2, 8) };
            rain.SplashTypes = new[] { Art("Splash", 40, 20), Art("Puddle", 30, 10) };

            // The explosion is a template under the inactive holder, and the star gets only its
            // transform.
            var explosion = Burst("Explosion", prefabs.transform, 0.5f, 0.5f);
            var star = new GameObject("Star").AddComponent<ShootingStar>();
            star.Trail = Burst("Trail", star.transform, 1f, 0.5f).GetComponent<ParticleSystem>();
            // The trail is set to loop, overriding the false that Burst sets.
            star.Trail.loop = true;
            star.Explosion = explosion.transform;
            star.SpinUpTime = 1f;
            star.FlightTime = 1.5f;

            var shore = new GameObject("Shore").AddComponent<ShoreBreak>();
            // Here the shore waves range between -0.5 and 0.5.
            shore.MinHeight = -0.5f;
            shore.MaxHeight = 0.5f;
        }

        private static GameObject Burst(string name, Transform parent, float duration, float lifetime)
        {
            var go = new GameObject(name, typeof(ParticleSystem));
            // A null parent leaves the burst at the root; otherwise it keeps its local position
            // under the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            var ps = go.GetComponent<ParticleSystem>();
            // Every burst starts out non-looping, so callers that need a loop must turn it back
            // on.
            ps.loop = false;
            ps.duration = duration;
            ps.startLifetime = lifetime;
            return go;
        }

        private static SadRain.Layer Layer(Transform rain, int index, float top, float bottom)
        {
            var cloud = new GameObject("Cloud " + index).transform;
            cloud.SetParent(rain, false);
            // Layer n's cloud sits 5n along X at the height top and is widened to 4 on X. Its
            // ground sits at the same X at the height bottom.
            cloud.localPosition = new Vector3(index * 5f, top, 0f);
            cloud.localScale = new Vector3(4f, 1f, 1f);
            var ground = new GameObject("Ground " + index).transform;
            ground.SetParent(rain, false);
            ground.localPosition = new Vector3(index * 5f, bottom, 0f);
            return new SadRain.Layer { Top = cloud, Bottom = ground };
        }

        private static Material Art(string name, int width, int height)
        {
            return new Material { name = name, mainTexture = new Texture2D(width, height) };
        }
    }
}
