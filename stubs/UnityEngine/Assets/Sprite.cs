// Stand-in for the Unity engine (UnityEngine): Sprite, an image asset; the host news it with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
