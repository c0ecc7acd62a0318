/*
 * Holds a license key field; Refresh clears it, and Validate requires non-empty trimmed text,
 * selecting the field when it is empty.
 */
using UnityEngine;
using UnityEngine.UI;

    public class LicenseInputHelper : MonoBehaviour
    {
        [SerializeField]
        public InputField LicenseKey;

        public void Refresh()
        {
            LicenseKey.text = string.Empty;
        }

        public bool Validate()
        {
            bool res = LicenseKey.text.Trim().Length > 0;
            if (!res)
            {
                LicenseKey.Select();
            }
            return res;
        }
    }
