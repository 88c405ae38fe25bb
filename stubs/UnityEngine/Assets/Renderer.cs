// Stand-in for the Unity engine (UnityEngine): Renderer and its kinds MeshRenderer, SpriteRenderer and
// TrailRenderer. Nothing is drawn; they hold enabled and their material.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material materialField;
        [NonSerialized] private bool ownsMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return materialField; }
            set
            {
                materialField = value;
                ownsMaterial = false;
            }
        }

        // On first use, replaces the shared material by a copy that only this renderer changes.
        public Material material
        {
            get
            {
                if (!ownsMaterial && materialField != null)
                {
                    materialField = new Material(materialField);
                    materialField.name += " (Instance)";
                    ownsMaterial = true;
                }
                return materialField;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }
}
