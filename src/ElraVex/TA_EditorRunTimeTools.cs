// Runtime-editor layer of the project: the current edit tool.
using System;

namespace ElraVex
{
    public enum EditorRuntimeTool
    {
        View,
        Move,
        Rotate,
        Scale,
    }

    /// <summary>
    /// The tool a drag in the scene applies to the selected actor.
    /// </summary>
    public static class TA_EditorRunTimeTools
    {
        public static event Action ToolChanged;

        private static EditorRuntimeTool s_current = EditorRuntimeTool.View;

        public static EditorRuntimeTool Current
        {
            get { return s_current; }
            set
            {
                if (s_current == value)
                {
                    return;
                }
                s_current = value;
                if (ToolChanged != null)
                {
                    ToolChanged();
                }
            }
        }
    }
}
