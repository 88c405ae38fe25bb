// Stand-in for the Unity engine (UnityEngine): AudioClip, a sound asset; the host news it with a name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
