using UnityEngine;

namespace Start
{
    /// <summary>
    /// The car program in scene ITEC: CarProgramManager with the car's actor and its program view.
    /// </summary>
    public static class CarProgramParts
    {
        public static void Build(SceneKit kit, GameObject canvas)
        {
        }
    }
}
