// The host's scenes: each builds the named objects a scene of the game holds, with the game's scripts on them.
// Art (meshes, textures, clips) is not built: the objects are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            // Every loaded scene is composed before its first frame: installers bind, then the scripts are injected.
            SceneManager.sceneLoaded -= Compose;
            SceneManager.sceneLoaded += Compose;
            SceneManager.Register("Effects", EffectsScene.Build);
            SceneManager.Register("ErrorScreen", ErrorScreenScene.Build);
        }

        private static void Compose(Scene scene, LoadSceneMode mode)
        {
            LaunchUrl.Join(CompositionRoot.Compose());
        }

        /// <summary>Hands a click to the object: the engine's mouse messages.</summary>
        public static void Click(GameObject target)
        {
            target.SendMessage("OnMouseDown");
            target.SendMessage("OnMouseUpAsButton");
        }

        /// <summary>What the engine does when the application quits.</summary>
        public static void Quit()
        {
            foreach (var go in PlayerLoop.AllGameObjects())
            {
                go.SendMessage("OnApplicationQuit");
            }
            foreach (var root in PlayerLoop.Roots())
            {
                UnityEngine.Object.DestroyImmediate(root);
            }
        }
    }
}
