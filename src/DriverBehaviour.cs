/*
 * Lets the user click this object to open a world-space dialog that can load a mini-game scene
 * additively. Init takes the shared canvas and dialog for the given InGameType from
 * TA_SceneManager. Update keeps a scaled camera distance, which blocks clicks and closes an open
 * dialog once the camera is too far away. worldCanvasIsOpen stops a second dialog from opening
 * while one is showing.
 */
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DriverBehaviour : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    Dialog curDialog;
    InGameType thisType;

    float canvasScale = 0.001f;
    Vector3 oriWorldScale;
    Transform selfCanvas;
    Dialog selfDialog;
    Vector3 showPoint;

    public void Init(InGameType type)
    {
        thisType = type;
        switch (thisType)
        {
            case InGameType.Chache:
                {
                    selfCanvas = TA_SceneManager.Instance.WorldChacheDialogCanvas;
                    selfDialog = TA_SceneManager.Instance.WorldChacheDialog;
                }
                break;
            case InGameType.Tadiao:
                {
                    selfCanvas = TA_SceneManager.Instance.WorldTadiaoDialogCanvas;
                    selfDialog = TA_SceneManager.Instance.WorldTadiaoDialog;
                }
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        oriWorldScale = Vector3.one * canvasScale;
        // ShowPoint must exist as a child; its world position is cached once here, so the dialog
        // anchor does not follow later movement.
        showPoint = transform.Find("ShowPoint").transform.position;
    }

    float distance;
    public bool worldCanvasIsOpen = false;

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // distance is still 0 before the first Update, so an early click passes this check.
        if (worldCanvasIsOpen || distance >= 1f)
        {
            return;
        }
        worldCanvasIsOpen = true;

        selfCanvas.position = showPoint;

        // Reflecting the camera position through showPoint gives a target on the far side, so the
        // canvas's forward axis points away from the camera.
        var lookAtPos = showPoint - TA_SceneCamera.Instance.transform.position + showPoint;
        selfCanvas.LookAt(lookAtPos);

        selfCanvas.localScale = oriWorldScale;

        // Example: distance 0.38 stays 0.38 after clamping and halves to 0.19, giving a scale of
        // 0.00019; the factor always lies between 0.1 and 0.3.
        float intervalScale = Mathf.Clamp(distance, 0.2f, 0.6f) / 2;
        selfCanvas.localScale *= intervalScale;

        curDialog = selfDialog.Template();


        curDialog.Show("小游戏", "是否进入游戏？",
        new DialogActions
        {
            {"进入游戏", () =>
            {
                // The scene camera is hidden before the game of this type loads additively.
                TA_SceneCamera.Instance.gameObject.SetActive(false);
                SceneManager.LoadScene(thisType == InGameType.Chache ? TA_ProjectManager.ChaChe : TA_ProjectManager.TaDiao, LoadSceneMode.Additive);
                worldCanvasIsOpen = false;
                Debug.Log(111);
                return true;
            }
            },
            {"离开", () =>
            {
                    worldCanvasIsOpen = false;
                    Dialog.Close();
                    return true;
                }
            }
        });

    }

    // Update is called once per frame
    void Update()
    {
        // The ceiling of the camera distance is multiplied by 0.01. A camera 37.2 units away gives
        // 38 × 0.01 = 0.38. At 100 or more units the value reaches 1, which closes the dialog and
        // blocks clicks.
        distance = Mathf.CeilToInt(Vector3.Distance(TA_SceneCamera.Instance.transform.position, transform.position)) * canvasScale * 10;
        if (distance >= 1f && worldCanvasIsOpen)
        {
            CloseMethod();
        }
    }

    void CloseMethod()
    {
        curDialog.Hide();
        worldCanvasIsOpen = false;
        Dialog.Close();
    }

    void OnDisable()
    {
        Debug.Log("OnDisable");
    }
}
