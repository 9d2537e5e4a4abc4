// The MouseTutorial scene: the objects its installer (MouseTutorialModule) finds, the fruit bowl and reload button, the
// progress bar, and the right-click switch to the Mazel Coaster. The pomegranate and the effects are prefabs kept under
// an inactive "Prefabs" object. The game's spoken instruction is the reload re-prompt's answer.
using Lanvania.Activities.MouseTutorial;
using Lanvania.Interface.Enum;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class MouseTutorialScene
    {
        /// <summary>
        /// Builds the scene in one pass, with the inactive Prefabs object and the pomegranate
        /// first, since the fruit bowl below loads that pomegranate.
        /// </summary>
        public static void Build()
        {
            var prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            // The pomegranate prefab carries its juice splash effect, also kept under Prefabs, and
            // a ParticleNode child.
            var pomegranate = new GameObject("Pomegranate", typeof(MeshRenderer)).AddComponent<PomegranateDiveBomb>();
            pomegranate.transform.SetParent(prefabs);
            pomegranate._particles = Effect("JuiceSplash", prefabs, 1f);
            pomegranate._particleNode = new GameObject("ParticleNode").transform;
            pomegranate._particleNode.SetParent(pomegranate.transform);

            new GameObject("SceneContext").AddComponent<MouseTutorialModule>();
            new GameObject("MouseTutorial3DCamera", typeof(Camera));
            var game = new GameObject("MouseTutorialGame").AddComponent<MouseTutorialGame>();
            // Three fruits win the game, the same number the fruit bowl is given below.
            game.FruitsRequiredToWin = 3;
            game.Instruction = game.gameObject.AddComponent<AudioSource>();
            // The instruction clip is 3 seconds long, 132,300 samples at 44100 Hz.
            game.Instruction.clip = AudioClip.Create("ReloadInstruction", 3 * 44100, 1, 44100, false);
            new GameObject("Fireworks").AddComponent<FireworksCelebration>().Fireworks = Effect("FireworksBurst", prefabs, 3f);
            // The launch node sits at x -4 and the blender at x 4, on opposite sides of the
            // origin.
            new GameObject("LaunchNode", typeof(LaunchNode), typeof(BoxCollider)).transform.position = new Vector3(-4f, 1f, 0f);
            new GameObject("Blender", typeof(Blender)).transform.position = new Vector3(4f, 0f, 0f);
            var bowl = new GameObject("FruitBowl", typeof(BoxCollider)).AddComponent<ClickToLoad>();
            bowl.Fruit = pomegranate;
            bowl.Count = 3;
            var reload = new GameObject("ReloadButton", typeof(MeshRenderer), typeof(BoxCollider)).AddComponent<ReloadButton>();
            // The reload button's only loader is the fruit bowl.
            reload.Loaders = new[] { bowl };

            var bar = new GameObject("ProgressBar").AddComponent<ProgressBarUI>();
            // The indicator starts at the Min point, x -2, with Max at x 2 and the fill empty.
            bar.CurrentLevelIndicator = Part("Indicator", bar.transform, -2f);
            bar.MinPosition = Part("Min", bar.transform, -2f);
            bar.MaxPosition = Part("Max", bar.transform, 2f);
            bar.Fill = Part("Fill", bar.transform, 0f).gameObject.AddComponent<Image>();
            bar.Fill.fillAmount = 0f;

            new GameObject("SceneSwitcher").AddComponent<SwitchSceneOnRightClick>().NextScene = UnityScene.MazelCoaster;
        }

        /// <summary>
        /// A non-looping particle system under the parent, playing for the given seconds, with each
        /// particle living 1 second.
        /// </summary>
        private static ParticleSystem Effect(string name, Transform parent, float seconds)
        {
            var effect = new GameObject(name).AddComponent<ParticleSystem>();
            effect.transform.SetParent(parent);
            effect.loop = false;
            effect.duration = seconds;
            effect.startLifetime = 1f;
            return effect;
        }

        private static Transform Part(string name, Transform parent, float x)
        {
            var part = new GameObject(name).transform;
            part.SetParent(parent);
            // Set after parenting, and as a world position, so the part lands at x and height 3
            // wherever the parent is.
            part.position = new Vector3(x, 3f, 0f);
            return part;
        }
    }
}
