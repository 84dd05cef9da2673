// Stand-in of the engine's UI, scene and text types, for running the game's scripts here.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene replaces the current one at the end of the frame.
        public static void LoadScene(string sceneName) => Host.nextScene = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
