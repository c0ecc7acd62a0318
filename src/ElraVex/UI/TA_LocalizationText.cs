/*
 * Writes the localized string for KEY into the required Text component at Start. Each literal
 * backslash-n pair becomes a real newline. Call RefreshText again to re-apply the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex.UI
{
    [RequireComponent (typeof (Text))]
    public class TA_LocalizationText : MonoBehaviour
    {
        public string KEY = string.Empty;

        private void Start()
        {
            RefreshText ();
        }

        public void RefreshText()
        {
            this.GetComponent<Text> ().text = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString (KEY);

            // The Contains check only skips the Replace when there is nothing to convert; Replace
            // alone would give the same result.
            if (this.GetComponent<Text> ().text.Contains ("\\n")) {
                this.GetComponent<Text> ().text = this.GetComponent<Text> ().text.Replace ("\\n", "\n");
            }
        }
    }
}
