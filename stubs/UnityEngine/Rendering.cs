// Stand-in for the Unity engine (UnityEngine.Rendering): the game imports this namespace but calls
// nothing in it (DepthTextureMode is in UnityEngine).
namespace UnityEngine.Rendering
{
    public class GraphicsSettings
    {
    }
}
