// Stand-in for the Unity engine (UnityEngine.SceneManagement): the game imports this namespace but
// calls nothing in it; the host builds the one scene.
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
    }
}
