// Stand-in for the Unity engine (UnityEngine): ParticleSystem; nothing is emitted, it holds its start colour.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
