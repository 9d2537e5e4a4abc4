using UnityEngine;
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
            PlayerLoop.Step();
            Assert.True(parent != null);
            Assert.True(lone == null);
            Object.Destroy(child);
            PlayerLoop.Step();
            PlayerLoop.Step();
            Assert.True(parent == null);
        }
    }
}
