/*
 * Switches a light between red and green every fTimer seconds, with yellow kept off, and judges
 * the player car when it drives through. On red the game ends as a red-light failure; on green a
 * new AI car is spawned and the light is removed.
 */
using UnityEngine;

public class CTrafficLight : MonoBehaviour
{
    public GameObject objRedLight = null;
    public GameObject objYellowLight = null;
    public GameObject objGreenLight = null;

	float fStart = 0.0f;
    float fTimer = 9.0f;
    bool bRed = true;
    void Start ()
    {
        fStart = 0.0f;
        bRed = true;
        objYellowLight.SetActive(false);
        SetLight(bRed);
	}
    void SetLight(bool _bRed)
    {
        objRedLight.SetActive(_bRed);
        objGreenLight.SetActive(!_bRed);
    }

	void Update ()
    {
        if (bRed)
        {
            fStart+= Time.deltaTime;
            if (fStart >= fTimer)
            {
                bRed = false;
                SetLight(bRed);
                // Subtracting instead of zeroing keeps the overshoot, e.g. 9.02 s becomes 0.02 s,
                // so the phases don't drift.
                fStart -= fTimer;
            }
        }
        else
        {
            fStart += Time.deltaTime;
            if (fStart >= fTimer)
            {
                bRed = true;
                SetLight(bRed);
                fStart -= fTimer;
            }
        }
	}

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("MainCar"))
        {
            if (bRed)
            {
                //闯红灯结算
                CGameMgr.Instance.GameOver(false, EM_FailType.emFT_RedLight);
            }
            else
            {
                CGameMgr.Instance.CreateAICar();
                Destroy(this.gameObject);
            }

            // Runs for both outcomes, so afterwards the car no longer refers to this light.
            CMainPlayer pPlayer = col.GetComponent<CMainPlayer>();
            pPlayer.TrafficLight = null;
        }
    }

    public bool GetIsRed()
    {
        return bRed;
    }

    public float GetTimeLeft()
    {
        // Seconds until the next colour change, e.g. 9 - 6.5 = 2.5.
        return fTimer - fStart;
    }

}
