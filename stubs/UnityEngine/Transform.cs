// Stand-in for the Unity engine (UnityEngine): Transform (parent and children, local pose, world pose
// composed from the parents) and RectTransform (the UI rectangle: sizeDelta, anchoredPosition, rect).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField = new Vector3(0f, 0f, 0f);
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            if (parentField != null)
            {
                return parentField.children.IndexOf(this);
            }
            int index = 0;
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go == gameObject)
                {
                    return index;
                }
                if (!go.isDestroyed && go.transform.parentField == null)
                {
                    index++;
                }
            }
            return index;
        }

        // Keeps the world position, rotation and scale.
        public void SetParent(Transform p)
        {
            if (p == parentField)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentField)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot set the parent of '" + name + "' to itself or to one of its children.");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Detach();
            if (p != null)
            {
                Attach(p);
            }
            position = pos;
            rotation = rot;
            Vector3 ps = p != null ? p.lossyScale : new Vector3(1f, 1f, 1f);
            localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            if (wasActive != gameObject.activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(gameObject, !wasActive);
            }
        }

        internal void Attach(Transform p)
        {
            parentField = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentField != null)
            {
                parentField.children.Remove(this);
                parentField = null;
            }
        }

        // A RectTransform taking the place of the plain Transform it replaces.
        internal void TakeOver(Transform old)
        {
            localPositionField = old.localPositionField;
            localRotationField = old.localRotationField;
            localScaleField = old.localScaleField;
            parentField = old.parentField;
            if (parentField != null)
            {
                parentField.children[parentField.children.IndexOf(old)] = this;
            }
            foreach (Transform child in old.children)
            {
                child.parentField = this;
                children.Add(child);
            }
            old.children.Clear();
            old.parentField = null;
        }

        // A descendant by path of child names ("a/b"), inactive ones included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = Quaternion.Normalized(value); }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        public Vector3 position
        {
            get { return parentField != null ? parentField.TransformPoint(localPositionField) : localPositionField; }
            set { localPositionField = parentField != null ? parentField.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentField != null ? parentField.rotation * localRotationField : localRotationField; }
            set { localRotationField = Quaternion.Normalized(parentField != null ? Inverse(parentField.rotation) * value : value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScaleField;
                // This multiplies the scales axis by axis and ignores every rotation in the chain,
                // while Unity takes lossyScale from the world matrix, so the two differ under a
                // rotated parent with non-uniform scale: with parent scale (2, 1, 1) and a child
                // turned 90° about z, Unity gives about (1, 2, 1) and this gives (2, 1, 1).
                return parentField != null ? Scale(parentField.lossyScale, s) : s;
            }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
        }

        public void LookAt(Transform target)
        {
            Vector3 p = position;
            Vector3 t = target.position;
            Vector3 dir = new Vector3(t.x - p.x, t.y - p.y, t.z - p.z);
            if (dir.x != 0f || dir.y != 0f || dir.z != 0f)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        // Local point to world: scale, rotate and move by each transform up the chain.
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = localRotationField * Scale(localScaleField, p);
            Vector3 local = new Vector3(r.x + localPositionField.x, r.y + localPositionField.y, r.z + localPositionField.z);
            return parentField != null ? parentField.TransformPoint(local) : local;
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentField != null ? parentField.InverseTransformPoint(p) : p;
            Vector3 d = new Vector3(inParent.x - localPositionField.x, inParent.y - localPositionField.y, inParent.z - localPositionField.z);
            Vector3 r = Inverse(localRotationField) * d;
            return new Vector3(Div(r.x, localScaleField.x), Div(r.y, localScaleField.y), Div(r.z, localScaleField.z));
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return n == 0f ? Quaternion.identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }
    }

    // Anchors are taken as one point, so rect is the size given by sizeDelta around the pivot.
    public sealed class RectTransform : Transform
    {
        Vector2 sizeDeltaField = new Vector2(100f, 100f);
        Vector2 anchoredPositionField = new Vector2(0f, 0f);
        Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta
        {
            get { return sizeDeltaField; }
            set { sizeDeltaField = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return anchoredPositionField; }
            // This value is stored apart from localPosition, so setting it does not move the
            // transform and moving the transform does not change it, whereas in Unity
            // anchoredPosition and localPosition move together.
            set { anchoredPositionField = value; }
        }

        public Rect rect
        {
            get
            {
                return new Rect(-pivot.x * sizeDeltaField.x, -pivot.y * sizeDeltaField.y, sizeDeltaField.x, sizeDeltaField.y);
            }
        }

        // The lower left corner relative to the anchors.
        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPositionField.x - sizeDeltaField.x * pivot.x, anchoredPositionField.y - sizeDeltaField.y * pivot.y); }
            set
            {
                Vector2 old = offsetMin;
                float dx = value.x - old.x;
                float dy = value.y - old.y;
                sizeDeltaField = new Vector2(sizeDeltaField.x - dx, sizeDeltaField.y - dy);
                anchoredPositionField = new Vector2(anchoredPositionField.x + dx * (1f - pivot.x), anchoredPositionField.y + dy * (1f - pivot.y));
            }
        }

        // The upper right corner relative to the anchors.
        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPositionField.x + sizeDeltaField.x * (1f - pivot.x), anchoredPositionField.y + sizeDeltaField.y * (1f - pivot.y)); }
            set
            {
                Vector2 old = offsetMax;
                float dx = value.x - old.x;
                float dy = value.y - old.y;
                sizeDeltaField = new Vector2(sizeDeltaField.x + dx, sizeDeltaField.y + dy);
                anchoredPositionField = new Vector2(anchoredPositionField.x + dx * pivot.x, anchoredPositionField.y + dy * pivot.y);
            }
        }
    }
}
