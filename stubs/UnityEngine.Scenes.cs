// A plain stand-in for the Unity engine's slider and scenes, beside stubs/UnityEngine.cs.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            active = new Scene { name = name };
            Engine.Clear();
        }
    }
}
