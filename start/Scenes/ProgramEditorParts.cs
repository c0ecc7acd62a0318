using ElraVex;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// The program editor inside the WorkSpace scene: TA_ProgramView, its panels, palette and editor templates.
    /// </summary>
    public static class ProgramEditorParts
    {
        public static TA_ProgramView Build(SceneKit kit, GameObject canvas)
        {
            return null;
        }
    }
}
