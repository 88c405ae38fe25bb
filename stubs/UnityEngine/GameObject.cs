// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components with a
// Transform, active state (OnEnable/OnDisable follow it), tag, layer and GameObject.Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // The object whose component is being constructed, so Component's constructor can find it.
        [ThreadStatic] internal static GameObject constructing;

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        // Set while Instantiate builds a clone: its components wake only when the clone is complete.
        internal bool underConstruction;
        Transform transformField;
        string tagField = "Untagged";

        /// <summary>
        /// Any int is accepted here, whereas Unity allows only layers 0 to 31 and reports an error
        /// for others.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform), false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, Type transformType, bool forClone)
        {
            this.name = name;
            underConstruction = forClone;
            transformField = (Transform)CreateComponent(transformType);
            PlayerLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformField; t != null; t = t.parentField)
                {
                    if (!t.gameObject.activeSelfField)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get { return tagField; }
            // Any string is accepted here, whereas Unity throws when the tag is not defined in its
            // tag list.
            set { tagField = value; }
        }

        public bool CompareTag(string tag)
        {
            // An undefined tag simply gives false here, whereas Unity also reports an error for
            // it.
            return tagField == tag;
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(this, !was);
            }
        }

        // Builds the component with this object as its owner, without waking it.
        internal Component CreateComponent(Type type)
        {
            GameObject previous = constructing;
            constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException;
            }
            finally
            {
                constructing = previous;
            }
            c.owner = this;
            components.Add(c);
            PlayerLoop.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // A RectTransform replaces the Transform.
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformField is RectTransform))
                {
                    ReplaceTransform();
                }
                return transformField;
            }
            Component c = CreateComponent(componentType);
            if (!underConstruction && !PlayerLoop.building && activeInHierarchy)
            {
                PlayerLoop.Wake(c);
            }
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = transformField;
            components.Remove(old);
            PlayerLoop.components.Remove(old);
            RectTransform rt = (RectTransform)CreateComponent(typeof(RectTransform));
            components.Remove(rt);
            components.Insert(0, rt);
            rt.TakeOver(old);
            old.isDestroyed = true;
            transformField = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        // Depth first, this object first; objects inactive in the hierarchy only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        list.Add(t);
                    }
                }
            }
            foreach (Transform child in go.transformField.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        // The first active object with this name (the game and the host look up plain names only).
        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.isDestroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
