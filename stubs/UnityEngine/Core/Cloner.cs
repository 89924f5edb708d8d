// Stand-in for the Unity engine: Instantiate copies an object tree with its components and their
// serialized fields; references inside the tree point at the copies, as Unity's Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var map = new Dictionary<Object, Object>();
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            return EngineLoop.Build(() =>
            {
                var map = new Dictionary<Object, Object>();
                GameObject root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
                return map[original];
            });
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return go;
        }

        static bool IsBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && !IsBase(t) && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    // Fields declared in engine types are copied whether public or not, whereas
                    // Unity's Instantiate copies engine-side state natively.
                    bool own = t.Assembly == engine;
                    if (!own && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (own || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Delegate d: return Rebind(d, map);
            }
            Type type = value.GetType();
            // Past ten levels of nesting, the copy shares the original's value. Unity's serializer
            // instead stops at a depth of ten and leaves deeper fields unset.
            if (type.IsPrimitive || type.IsEnum || depth > 10) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType || type.IsSerializable || type.Assembly == engine)
            {
                object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                if (type.IsValueType && type.Assembly == engine) return value;
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            // Any other reference value ends up shared between the original and the copy. Unity
            // does not serialize such fields, so its copy keeps whatever the constructor set.
            return value;
        }

        /// <summary>
        /// Unity's Instantiate does not carry plain delegates over. Here each part of the
        /// invocation list is kept and retargeted at the copy when its target, or an engine object
        /// captured by a compiler-generated closure, lies in the copied tree.
        /// </summary>
        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate bound = part;
                if (part.Target is Object o && map.TryGetValue(o, out Object mapped))
                    bound = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                else if (part.Target != null && part.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                {
                    object closure = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(part.Target, null);
                    foreach (FieldInfo f in closure.GetType().GetFields())
                        if (f.GetValue(closure) is Object captured && map.TryGetValue(captured, out Object capturedCopy))
                            f.SetValue(closure, capturedCopy);
                    bound = Delegate.CreateDelegate(part.GetType(), closure, part.Method);
                }
                result = Delegate.Combine(result, bound);
            }
            return result;
        }
    }
}
