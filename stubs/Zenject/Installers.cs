// Stand-in for Zenject's installers (Installer, MonoInstaller) and its scene composition root: when a scene has
// loaded, every MonoInstaller in it binds into one new container, then every script in the scene is injected; when the
// scene goes (unloaded, or the application quits), the container disposes the IDisposable singles it made.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Zenject
{
    public interface IInstaller
    {
        void InstallBindings();
    }

    /// <summary>A plain installer, run by Container.Install&lt;T&gt;().</summary>
    public abstract class Installer : IInstaller
    {
        protected internal DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    /// <summary>An installer that is a scene object, run by the scene's composition.</summary>
    public abstract class MonoInstaller : MonoBehaviour, IInstaller
    {
        protected internal DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    /// <summary>What Zenject's scene composition root does, for the objects the frame loop holds.</summary>
    public static class CompositionRoot
    {
        private static readonly ConditionalWeakTable<MonoBehaviour, object> _injected = new ConditionalWeakTable<MonoBehaviour, object>();

        /// <summary>The container of the scene composed last.</summary>
        public static DiContainer Container { get; private set; }

        /// <summary>Runs the scene's installers, then injects its scripts (each script once in its life).</summary>
        public static DiContainer Compose()
        {
            var scripts = PlayerLoop.AllGameObjects().SelectMany(g => g.GetComponents<MonoBehaviour>())
                .Where(s => !_injected.TryGetValue(s, out _)).ToList();
            Container = new DiContainer();
            foreach (var installer in scripts.OfType<MonoInstaller>()) Container.Install(installer);
            foreach (var script in scripts)
            {
                _injected.AddOrUpdate(script, null);
                Container.Inject(script);
            }
            var first = scripts.OfType<MonoInstaller>().FirstOrDefault();
            if (first != null) first.gameObject.AddComponent<SceneDisposer>().Container = Container;
            return Container;
        }

        /// <summary>Goes with the scene's first installer: disposes the container's singles when it is destroyed.</summary>
        private class SceneDisposer : MonoBehaviour
        {
            public DiContainer Container;

            public void OnDestroy()
            {
                Container.DisposeSingles();
            }
        }
    }
}
