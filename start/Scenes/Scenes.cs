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
            SceneManager.RegisterScene("WorldMap", WorldMapScene.Build);
            SceneManager.RegisterScene("CourseList", CourseListScene.Build);
            SceneManager.RegisterScene("WorkSpace", WorkSpaceScene.Build);
            SceneManager.RegisterScene("ITEC", ItecScene.Build);
            SceneManager.RegisterScene("ChaChe", ChaCheScene.Build);
            SceneManager.RegisterScene("TaDiao", TaDiaoScene.Build);
        }
    }
}
