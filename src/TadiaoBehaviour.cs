/*
 * Adds hover labels to named parts of this model and wires its "Jiashishi" child for the mini-game
 * dialog. Start looks up as many as three child parts. For each one found, it adds an
 * EventTrigger: pointer-enter places, turns and scales the single shared world text canvas at the
 * part's ShowPoint and sets its label, and pointer-exit hides the canvas. The "Jiashishi" child
 * gets a DriverBehaviour initialised with InGameType.Tadiao.
 */
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TadiaoBehaviour : MonoBehaviour
{
    float canvasScale = 0.001f;
    Vector3 oriWorldScale;
    Transform textCanvas;
    UnityEngine.UI.Text showText;
    Transform qizhongbi;
    Transform hualunzu;
    Transform zhangjinxitong;

    Transform jiashishi;

    void AddEventTrigger(Transform checkTans, string showTextStr)
    {
        // Each part needs a ShowPoint child; it is looked up once here, and both callbacks reuse
        // it.
        Transform curShowPoint = checkTans.Find("ShowPoint");
        UnityEngine.EventSystems.EventTrigger trigger = checkTans.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        UnityEngine.EventSystems.EventTrigger.Entry enterEntry = new UnityEngine.EventSystems.EventTrigger.Entry();
        enterEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerEnter;
        UnityEngine.EventSystems.EventTrigger.Entry exitEntry = new UnityEngine.EventSystems.EventTrigger.Entry();
        exitEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerExit;
        enterEntry.callback.AddListener((pointData) =>
        {
            textCanvas.gameObject.SetActive(true);

            textCanvas.position = curShowPoint.position;

            // Reflecting the camera through the show point makes the canvas's forward axis face
            // away from the camera.
            var lookAtPos = curShowPoint.position - TA_SceneCamera.Instance.transform.position + curShowPoint.position;
            textCanvas.LookAt(lookAtPos);

            textCanvas.localScale = oriWorldScale;

            var distance = Mathf.CeilToInt(Vector3.Distance(TA_SceneCamera.Instance.transform.position, curShowPoint.position)) * canvasScale * 10f;
            // Example: a part 30.4 units away gives 31 × 0.01 = 0.31, and times 10 that is 3.1, so
            // the scale becomes 0.0031. The factor stays between 2 and 5.
            var intervalScale = Mathf.Clamp(distance, 0.2f, 0.5f) * 10f;
            textCanvas.localScale *= intervalScale;

            showText.text = showTextStr;
        });
        exitEntry.callback.AddListener((pointData) =>
        {
            // The canvas is shared, so leaving any part hides it, whichever part last showed it.
            textCanvas.gameObject.SetActive(false);
        });

        trigger.triggers.Add(enterEntry);
        trigger.triggers.Add(exitEntry);
    }

    void Start()
    {
        oriWorldScale = Vector3.one * canvasScale;

        textCanvas = TA_SceneManager.Instance.worldTextCanvas;
        showText = textCanvas.GetComponentInChildren<UnityEngine.UI.Text>();

        qizhongbi = transform.Find("Qizhongbi");
        if (qizhongbi != null)
        {
            AddEventTrigger(qizhongbi, "起重臂");
        }

        hualunzu = transform.Find("Hualunzu");
        if (hualunzu != null)
        {
            AddEventTrigger(hualunzu, "滑轮组");
        }

        zhangjinxitong = transform.Find("Zhangjinxitong");
        if (zhangjinxitong != null)
        {
            AddEventTrigger(zhangjinxitong, "张紧系统");
        }

        jiashishi = transform.Find("Jiashishi");
        if (jiashishi != null)
        {
            jiashishi.gameObject.DemandComponent<DriverBehaviour>().Init(InGameType.Tadiao);
        }
    }

    void Update()
    {

    }
}
