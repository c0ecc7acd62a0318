/*
 * Invisible Graphic: it builds an empty mesh and ignores dirty marks, leaving a rectangle that UI
 * raycasts can hit.
 */
using UnityEngine;
using UnityEngine.UI;


namespace EvraNor.VMEditor
{
    public class ActionEditorRaycasterMask : Graphic
    {
        public override void SetVerticesDirty()
        {

        }

        public override void SetMaterialDirty()
        {
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
