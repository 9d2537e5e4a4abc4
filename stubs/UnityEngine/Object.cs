// Stand-in for the Unity engine (UnityEngine.Object): names, destruction at the end of the frame, cloning.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            // The runtime hash code used here can be the same for two live objects, while Unity's
            // instance IDs are unique.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            // Reference equality here: a destroyed object never equals null through Equals,
            // although Unity's Equals treats a destroyed object as equal to null, as its == does.
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>Destroys the object at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // The allowDestroyingAssets argument is ignored; Unity refuses to destroy an asset
            // unless it is true.
            if (IsNull(obj)) return;
            PlayerLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var clone = Instantiate(original);
            var go = clone as GameObject ?? (clone as Component)?.gameObject;
            if (go != null) go.transform.SetParent(parent, false);
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Instantiate(original);
            var go = clone as GameObject ?? (clone as Component)?.gameObject;
            if (go != null)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return clone;
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
            {
                return CloneTree(go);
            }
            if (original is Component c)
            {
                var cloneGo = CloneTree(c.gameObject);
                int index = c.gameObject.components.IndexOf(c);
                return cloneGo.components[index];
            }
            var copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneTree(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneObject(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Value is Component comp && !(comp is Transform))
                {
                    RemapFields(comp, map);
                }
            }
            clone.transform.SetParent(null, false);
            foreach (var comp in map.Values.OfType<MonoBehaviour>().ToList())
            {
                PlayerLoop.Awaken(comp);
            }
            return clone;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.activeSelf = source.activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var comp in source.components)
            {
                if (comp is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // whereas Unity's Instantiate copies only serialized data.
                var copy = (Component)comp.MemberwiseClone();
                copy.destroyed = false;
                copy.ResetForClone(go);
                go.components.Add(copy);
                map[comp] = copy;
            }
            foreach (Transform child in source.transform)
            {
                var childClone = CloneObject(child.gameObject, map);
                childClone.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void RemapFields(Component comp, Dictionary<Object, Object> map)
        {
            for (var type = comp.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        var value = field.GetValue(comp) as Object;
                        if (!ReferenceEquals(value, null) && map.TryGetValue(value, out var mapped))
                        {
                            field.SetValue(comp, mapped);
                        }
                    }
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject gives an empty array here;
            // Unity returns the active GameObjects.
            return PlayerLoop.AllGameObjects()
                .Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components)
                .OfType<T>()
                .ToArray();
        }
    }
}
