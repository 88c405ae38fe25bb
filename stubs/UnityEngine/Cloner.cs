// Stand-in for the Unity engine (UnityEngine): what Instantiate copies. A GameObject is cloned with its
// whole hierarchy; the fields the engine serializes are copied and references into the cloned
// hierarchy point at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Only a GameObject or a Component can be cloned here; any other Object, such as a
            // Material, fails this cast with InvalidCastException, whereas Unity's Instantiate
            // also clones those.
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            List<GameObject> clones = new List<GameObject>();
            GameObject root = Build(source, null, map, pairs, clones);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyComponent(pair.Key, pair.Value, map);
            }
            if (hasPose)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            foreach (GameObject go in clones)
            {
                go.underConstruction = false;
            }
            if (!PlayerLoop.building && root.activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(root, true);
            }
            return (Object)map[original];
        }

        static GameObject Build(GameObject source, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> clones)
        {
            GameObject go = new GameObject(source.name, source.transform.GetType(), true);
            clones.Add(go);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfField = source.activeSelfField;
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? go.transform : go.CreateComponent(c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            if (parent != null)
            {
                go.transform.Attach(parent.transform);
            }
            foreach (Transform child in source.transform.children)
            {
                Build(child.gameObject, go, map, pairs, clones);
            }
            return go;
        }

        static void CopyComponent(Component source, Component target, Dictionary<object, object> map)
        {
            if (source is Transform st)
            {
                Transform tt = (Transform)target;
                tt.localPositionField = st.localPositionField;
                tt.localRotationField = st.localRotationField;
                tt.localScaleField = st.localScaleField;
            }
            if (source is Behaviour sb)
            {
                ((Behaviour)target).SetEnabledRaw(sb.enabled);
            }
            CopyFields(source, target, map);
        }

        // The engine's own base classes hold bookkeeping, copied above or not at all.
        static bool IsBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
        }

        // Engine types copy every field but [NonSerialized] ones; the game's types copy public and
        // [SerializeField] fields of serializable types, as the engine's serializer does.
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && !IsBase(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
#pragma warning disable SYSLIB0050
                    if (f.IsNotSerialized || f.IsLiteral)
#pragma warning restore SYSLIB0050
                    {
                        continue;
                    }
                    if (!engineType && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !IsSerializable(f.FieldType, true)))
                    {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            }
            if (t.Assembly == engine)
            {
                return !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface;
            }
            if (t.Assembly == typeof(object).Assembly || t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the clone, whereas Unity's serializer gives a null field
            // of a [Serializable] class a new default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object clone) ? clone : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            // The map keeps shared references shared: two fields that hold the same serializable
            // instance get one copy, whereas Unity's serializer gives each field its own copy.
            if (map.TryGetValue(value, out object copied))
            {
                return copied;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate single in d.GetInvocationList())
                {
                    Delegate one = single;
                    if (single.Target is Object target && map.TryGetValue(target, out object newTarget))
                    {
                        one = Delegate.CreateDelegate(single.GetType(), newTarget, single.Method);
                    }
                    result = Delegate.Combine(result, one);
                }
                return result;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (t.Assembly == engine || (IsSerializable(t, false) && t.Assembly != typeof(object).Assembly))
            {
                return CopyObject(value, map);
            }
            return value;
        }

        // A new instance of the value's class (its constructor runs when it has one without
        // parameters) with the fields copied.
        static object CopyObject(object value, Dictionary<object, object> map)
        {
            // The copy takes the value's runtime type, so an instance of a subclass keeps its
            // class and its extra fields, whereas Unity's serializer stores such a field by its
            // declared type.
            Type t = value.GetType();
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            map[value] = copy;
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
