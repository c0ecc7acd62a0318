/*
 * Fills one leaderboard row with a rank number, avatar, name and score.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIItem_Rank : MonoBehaviour {
    public Image m_ImaNum = null;
    public Text m_TextNum = null;
    public RawImage m_ImaHeadIcon = null;
    public Text m_TextName = null;
    public Text m_TextScore = null;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetData(string strRealName, string strUrl_Avater, string strRank, string strScore)
    {
        // int.Parse throws on text that isn't an integer, so strRank must be numeric.
        int num = int.Parse(strRank);
        m_TextNum.text = num.ToString();
        // Ranks 1, 2 and 3 each get their own colour; every other rank shares a fourth colour.
        if (num == 1)
        {
            m_TextNum.color = new Color(201 / 255f, 105 / 255f, 21 / 255f);
        }
        else if (num == 2)
        {
            m_TextNum.color = new Color(80 / 255f, 198 / 255f, 174 / 255f);
        }
        else if (num == 3)
        {
            m_TextNum.color = new Color(140 / 255f, 190 / 255f, 29 / 255f);
        }
        else
        {
            m_TextNum.color = new Color(174 / 255f, 111 / 255f, 42 / 255f);
        }

        // An avatar failure is only logged, so the name and score are still filled in.
        try
        {
            CGameMgr.Instance.SetHeadIcon(strUrl_Avater, m_ImaHeadIcon);     
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }

        // Names over five characters are cut to four plus an ellipsis, e.g. "abcdef" shows as
        // "abcd...".
        if (strRealName.Length > 5)
        {
            strRealName = strRealName.Substring(0, 4) + "...";
        }

        m_TextName.text = strRealName;
        m_TextScore.text = string.Format("{0}{1}", strScore, "");
    }
}
