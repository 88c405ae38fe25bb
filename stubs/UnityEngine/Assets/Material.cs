// Stand-in for the Unity engine (UnityEngine): Material, holding the shader properties set on it
// (colours, vectors, floats by name); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        // A copy holding the same properties (what Renderer.material makes).
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : default(Color);
        }

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }
}
