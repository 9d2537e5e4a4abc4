/*
 * Tests for the visual effect behaviours, driven by stepping or running the player loop for set
 * spans of simulated time. Standalone components are built by hand, while the rest are checked in
 * the registered Effects scene, loaded and stepped one frame by a shared helper before the test
 * looks up objects by path. Each test asserts positions, activity, materials or whether objects
 * were destroyed at chosen points in time.
 */
using System.Linq;
using Host;
using Lanvania.Mercury.JungleHabitat;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class EffectsTests
    {
        public EffectsTests()
        {
            PlayerLoop.Reset();
        }

        [Fact]
        public void AutoRotateTurnsByItsSpeedPerSecond()
        {
            var go = new GameObject("Spinner");
            var rotate = go.AddComponent<CFX2_AutoRotate>();
            rotate.speed = new Vector3(0, 90, 0);
            // 90 degrees per second over one simulated second turns the object to y = 90.
            PlayerLoop.Run(1f);
            Assert.Equal(90f, go.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void AutodestructRemovesAnObjectWithoutChildrenOnly()
        {
            var parent = new GameObject("Parent");
            parent.AddComponent<CFX_AutodestructWhenNoChildren>();
            var child = new GameObject("Child");
            child.transform.SetParent(parent.transform);
            var lone = new GameObject("Lone");
            lone.AddComponent<CFX_AutodestructWhenNoChildren>();
            // The lone object has no children and is destroyed on the first frame; the parent
            // stays while its child exists.
            PlayerLoop.Step();
            Assert.True(parent != null);
            Assert.True(lone == null);
            // Destroy takes effect at the end of a frame, so one frame removes the child and the
            // next lets the parent see it has no children.
            Object.Destroy(child);
            PlayerLoop.Step();
            PlayerLoop.Step();
            Assert.True(parent == null);
        }

        private static void LoadScene()
        {
            Scenes.RegisterAll();
            SceneManager.LoadScene("Effects");
            // One frame so the scene's components have started before tests look them up.
            PlayerLoop.Step();
        }

        private static T Find<T>(string path)
        {
            // Throws if nothing is found at the path, which fails the test where the lookup is
            // made.
            return GameObject.Find(path).GetComponent<T>();
        }

        [Fact]
        public void BurstsGoOnceTheirParticlesHaveLived()
        {
            LoadScene();
            var puff = GameObject.Find("Puff");
            PlayerLoop.Run(1f);
            Assert.True(GameObject.Find("Sparks") != null);
            // Puff is deactivated rather than destroyed when its particles have lived, so it can
            // be switched on again later.
            Assert.False(puff.activeSelf);
            Assert.True(puff != null);
            PlayerLoop.Run(0.5f);
            Assert.True(GameObject.Find("Holder/Smoke") != null);
            // Reactivating the puff starts it again; it stays active 0.6 s later and goes inactive
            // after another second.
            puff.SetActive(true);
            PlayerLoop.Run(0.6f);
            Assert.True(puff.activeSelf);
            Assert.True(GameObject.Find("Sparks") == null);
            Assert.True(GameObject.Find("Holder") == null);
            PlayerLoop.Run(1f);
            Assert.False(puff.activeSelf);
        }

        [Fact]
        public void ThreadFixHoldsEmissionForOneFrame()
        {
            PlayerLoop.Reset();
            Scenes.RegisterAll();
            // No frame is stepped after loading, so emission is still held for the first frame and
            // is turned on by the next one.
            SceneManager.LoadScene("Effects");
            var systems = GameObject.Find("Fireworks").GetComponentsInChildren<ParticleSystem>();
            Assert.Equal(2, systems.Length);
            Assert.All(systems, ps => Assert.False(ps.enableEmission));
            PlayerLoop.Step();
            Assert.All(systems, ps => Assert.True(ps.enableEmission));
        }

        [Fact]
        public void InspectorHelpUnlocksFromItsContextMenu()
        {
            LoadScene();
            var help = Find<CFX_InspectorHelp>("Sparks");
            Assert.True(help.Locked);
            // Invokes the method by name, as the inspector context menu does.
            PlayerLoop.Send(help, "Unlock");
            Assert.False(help.Locked);
        }

        [Fact]
        public void ColorFixPaintsTheRenderersOwnMaterial()
        {
            LoadScene();
            var renderer = Find<MeshRenderer>("Glow");
            Assert.Equal(new Color(1f, 0.5f, 0f), renderer.sharedMaterial.color);
            // The renderer already holds its own material instance, so the colour below never
            // reaches a shared material.
            Assert.Equal("Glow (Instance)", renderer.sharedMaterial.name);
            Find<ColorAnimationFix>("Glow").Color = Color.blue;
            PlayerLoop.Step();
            Assert.Equal(Color.blue, renderer.material.color);
        }

        [Fact]
        public void RaindropsFallThenSplashAtTheirLayersBottom()
        {
            LoadScene();
            var rain = GameObject.Find("Rain").transform;
            SadRaindrop drop = null;
            // Drops are spawned over time, so frames are stepped until one appears under Rain.
            while (drop == null)
            {
                PlayerLoop.Step();
                drop = rain.GetComponentInChildren<SadRaindrop>();
            }
            Assert.StartsWith("Drop on ", drop.name);
            float bottom = drop.HitHeight.position.y, y = drop.transform.position.y;
            PlayerLoop.Step();
            // While falling the drop is stretched to (2, 8, 1); once its velocity is zero it sits
            // at its hit height and takes one of two splash scales.
            Assert.Equal(new Vector3(2, 8, 1), drop.transform.localScale);
            Assert.True(drop.transform.position.y < y);
            while (drop.Velocity != 0) PlayerLoop.Step();
            Assert.Equal(bottom, drop.transform.position.y);
            Assert.Contains(drop.transform.localScale, new[] { new Vector3(20, 10, 1), new Vector3(15, 5, 1) });
            // One frame more: the frames' float clock can fall just short of the 0.2 s.
            PlayerLoop.Run(0.2f);
            PlayerLoop.Step();
            Assert.True(drop == null);
        }

        [Fact]
        public void ShootingStarSpinsUpLaunchesAndExplodes()
        {
            LoadScene();
            var star = Find<ShootingStar>("Star");
            // For the first 0.9 s the star stays at y = 0 with its trail off; by 1.2 s the trail
            // is on and it has moved below zero.
            PlayerLoop.Run(0.9f);
            Assert.Equal(0f, star.transform.position.y);
            Assert.False(star.Trail.IsAlive());
            PlayerLoop.Run(0.3f);
            Assert.True(star.Trail.IsAlive());
            Assert.True(star.transform.position.y < 0f);
            PlayerLoop.Run(1.2f);
            Assert.True(star.transform.position.y > 0f);
            var top = star.transform.position;
            PlayerLoop.Run(0.2f);
            Assert.True(star == null);
            // When the star is destroyed an explosion is spawned above the last recorded position,
            // and it is removed itself one second later.
            var explosion = GameObject.Find("Explosion(Clone)");
            Assert.True(explosion.transform.position.y > top.y);
            PlayerLoop.Run(1f);
            Assert.True(explosion == null);
        }

        [Fact]
        public void ShoreRisesAndFallsBetweenItsHeights()
        {
            LoadScene();
            var shore = Find<ShoreBreak>("Shore");
            PlayerLoop.Run(0.5f);
            // The height follows -0.5 + (sin t + 1) / 2, between -0.5 and 0.5; at about 3.5 s, sin
            // t ≈ -0.35 gives roughly -0.18, below zero.
            Assert.Equal(-0.5f + (Mathf.Sin(Time.time) + 1f) / 2f, shore.transform.position.y, 4);
            PlayerLoop.Run(3f);
            Assert.True(shore.transform.position.y < 0f);
        }
    }
}
