// Stand-in for the UnityEngine.SceneManagement namespace (only imported by the game; one scene here).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
