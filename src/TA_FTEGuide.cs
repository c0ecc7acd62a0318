/*
 * Shows one guide step at a time. Each step displays localized text, with literal \n sequences
 * turned into line breaks, and then either highlights a target object and moves the NPC onto it or
 * shifts the NPC by the step's offset. Next advances one step, except at step 4, where the button
 * hides itself until the step is set from outside.
 */
using System.Collections.Generic;
using ElraVex;
using UnityEngine;
using UnityEngine.UI;

public class TA_FTEGuide : MonoBehaviour
{
    private FTEStepItem m_curStepItem;

    public Text Content;

    public Button NextBtn;

    public Transform NPCItemTrans;

    private int m_curStep = 0;

    private List<FTEStepItem> m_sConfig;

    private RectTransform m_rectTrans;

    public const int MAX_FTE_STEP = 10;

    void OnEnable()
    {
        if (NextBtn != null)
        {
            NextBtn.onClick.AddListener(OnNextBtnClicked);
        }
    }

    void OnDisable()
    {
        if (NextBtn != null)
        {
            NextBtn.onClick.RemoveListener(OnNextBtnClicked);
        }
    }
        

    // Use this for initialization
    void Start ()
    {
	    
    }
	
    // Update is called once per frame
    void Update ()
    {
	}

    private void OnNextBtnClicked()
    {
        //隐藏NPC那一帧的透明按钮
        if (m_curStepItem.HighlightGo != null)
        {
            m_curStepItem.HighlightGo.SetActive(false);
        }
        // Step 4 is the wait point: the guide stays at 4 until TA_FTEManager.ContinueFTE sets step
        // 5.
        if (m_curStep == 4)
        {
            EnableBgBtn(false);
        }
        else
        {
            SetFTEStep(m_curStep + 1);
        }
    }

    public bool IsWaitingPlayer()
    {
        return m_curStep == 4;
    }
    
    public void SetFTEStep(int step)
    {
        SetFTEStep(step, this.m_sConfig);
    }

    public void EnableBgBtn(bool show)
    {
        if(NextBtn!= null)
        NextBtn.gameObject.SetActive(show);
    }

    public void SetFTEStep(int step, List<FTEStepItem> config)
    {
        if (NextBtn != null)
        {
            // Each new step shows the button again, which undoes the hide done at step 4.
            NextBtn.gameObject.SetActive(true);
        }
        m_curStep = step;
        m_sConfig = config;
        // Steps run from 1 to MAX_FTE_STEP, and step 1 reads the first entry, so the config needs
        // at least as many entries as the highest step used. Any other step, or a null config,
        // reports the FTE finished.
        if (m_curStep > 0 && m_curStep <= MAX_FTE_STEP && config != null)
        {
            m_curStepItem = config[m_curStep - 1];
        }
        else
        {
            TA_FTEManager.Instance.FinishFTE();
            return;
        }

        if (m_curStepItem != null)
        {
            string str = TA_LocalizationManager.Instance.GetString(m_curStepItem.IndicationKeyId);
            Content.text = str.Replace("\\n", "\n");

            if (m_curStepItem.HighlightGo != null)
            {
                m_curStepItem.HighlightGo.SetActive(true);
                // A step that has HighlightGo set must also have NPCTrans set.
                NPCItemTrans.position = m_curStepItem.NPCTrans.position;
            }
            else if(NPCItemTrans != null)
            {
                // Translate moves relative to the current position, in local space by default, so
                // offsets from successive steps add up.
                NPCItemTrans.Translate(new Vector3(m_curStepItem.TransOffset.x, m_curStepItem.TransOffset.y, 0));
            }
        }
    }
}
