using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// The scene registry: every scene name the code loads, with the code that builds it.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            SceneManager.RegisterScene("Boot", BootScene.Build);
        }
    }
}
