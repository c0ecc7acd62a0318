/*
 * Places a say or think bubble over an owner actor. Each frame it moves to the owner's screen
 * point as seen by the owner's camera. The public calls show one bubble with text, or hide both.
 */
using System;
using UnityEngine;

namespace ElraVex
{
    public class TA_UIActor : MonoBehaviour
    {
        public TA_Bubble sayBubble;
        public TA_Bubble thinkBubble;

        [NonSerialized]
        public TA_Actor owner;

        public void Think(string text)
        {
            SetContent(false, true, text);
        }

        public void Say(string text)
        {
            SetContent(true, false, text);
        }

        public void HideAll()
        {
            SetContent(false, false);
        }

        /// <summary>
        /// Only the bubble being shown gets new text; a hidden bubble keeps its old text.
        /// </summary>
        private void SetContent(bool isSay, bool isThink, string text = "")
        {
            sayBubble.gameObject.SetActive(isSay);
            thinkBubble.gameObject.SetActive(isThink);

            if (isSay)
                sayBubble.text.text = text;
            else if (isThink)
                thinkBubble.text.text = text;
        }

        void Update()
        {
            if (owner != null && owner.GetCamera() != null)
            {
                var cam = owner.GetCamera();
                var screenPos = cam.WorldToScreenPoint(owner.transform.position);
                // When the owner is behind the camera, z is negative, so the bubble stays at its
                // last position.
                if (screenPos.z >= 0) //目標在前方
                {
                    screenPos.z = 0;
                    this.transform.position = screenPos;
                }
            }
        }
    }
}
