// Stand-in for the Unity engine's GameObject: a named node with components, active flags and tags.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components)
            {
                if (type == typeof(RectTransform))
                {
                    // A UI object: its transform is a RectTransform.
                    this.components.Remove(_transform);
                    _transform = new RectTransform();
                    _transform.Attach(this);
                    this.components.Insert(0, _transform);
                    continue;
                }
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            activeSelf = true;
            tag = "Untagged";
            _transform = new Transform();
            _transform.Attach(this);
            components.Add(_transform);
            if (register) PlayerLoop.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag that
        /// is not defined in the project is set.
        /// </summary>
        public string tag { get; set; }

        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelf) return false;
                var parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var before = AllBehaviours().Where(b => b.isActiveAndEnabled).ToList();
            activeSelf = value;
            if (value)
            {
                // Particle systems play on awake: activation starts those that have finished.
                foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.Play(false);
                foreach (var b in AllBehaviours().OfType<MonoBehaviour>().ToList())
                {
                    if (b.gameObject.activeInHierarchy) PlayerLoop.Awaken(b);
                }
            }
            else
            {
                foreach (var b in before.OfType<MonoBehaviour>())
                {
                    PlayerLoop.Send(b, "OnDisable");
                }
            }
        }

        private IEnumerable<Behaviour> AllBehaviours()
        {
            return GetComponentsInChildren<Behaviour>(true);
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            components.Add(component);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (t != null && GetComponent(t) == null) AddComponent(t);
                }
            }
            if (component is MonoBehaviour mb && activeInHierarchy)
            {
                PlayerLoop.Awaken(mb);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, result, includeInactive);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> result, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, result, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Finds an active object by name, or by a path such as "Parent/Child".</summary>
        public static GameObject Find(string name)
        {
            var path = name.TrimStart('/');
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var root in PlayerLoop.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length == 2 && root.name == parts[0])
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            if (parts.Length == 2) return null;
            return PlayerLoop.AllGameObjects().FirstOrDefault(g => g.name == path && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null here, and an empty array in FindGameObjectsWithTag
        /// below, unlike Unity, which throws in both.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return PlayerLoop.AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.AllGameObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName)
        {
            foreach (var mb in GetComponents<MonoBehaviour>())
            {
                PlayerLoop.Send(mb, methodName);
            }
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var mb in GetComponents<MonoBehaviour>())
            {
                PlayerLoop.Send(mb, methodName, value);
            }
        }
    }
}
