// Stand-in for the Unity engine (UnityEngine): Mesh (vertices and vertex colours, as float or byte
// colours over the same data) and MeshFilter (sharedMesh, and mesh: this filter's own copy).
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] vertexData = new Vector3[0];
        private Color[] colorData = new Color[0];

        // A copy of the vertices; assigning stores a copy.
        public Vector3[] vertices
        {
            get { return (Vector3[])vertexData.Clone(); }
            set { vertexData = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        // One colour per vertex, or empty when the mesh has none.
        public Color[] colors
        {
            get { return (Color[])colorData.Clone(); }
            set { colorData = value != null ? (Color[])value.Clone() : new Color[0]; }
        }

        public Color32[] colors32
        {
            get { return Array.ConvertAll(colorData, c => (Color32)c); }
            set { colorData = value != null ? Array.ConvertAll(value, c => (Color)c) : new Color[0]; }
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.vertexData = (Vector3[])vertexData.Clone();
            copy.colorData = (Color[])colorData.Clone();
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh meshField;
        [NonSerialized] private bool ownsMesh;

        public Mesh sharedMesh
        {
            get { return meshField; }
            set
            {
                meshField = value;
                ownsMesh = false;
            }
        }

        // On first use, replaces the shared mesh by a copy that only this filter changes.
        public Mesh mesh
        {
            get
            {
                if (!ownsMesh && meshField != null)
                {
                    meshField = meshField.Copy();
                    ownsMesh = true;
                }
                return meshField;
            }
        }
    }
}
