/*
 * About panel whose Hide deactivates its own GameObject, with the confirm button exposed for
 * wiring.
 */
using UnityEngine;
using UnityEngine.UI;

public class TA_AboutDialog : MonoBehaviour 
{
    public Button ConfirmBtn;

    public void Hide() {
        gameObject.SetActive(false);
    }

}
