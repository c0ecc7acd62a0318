/*
 * Wires four UI buttons to sharing: each click handler passes one platform value to the shared
 * CShare instance's shareContent, targeting QQ, QQ space, WeChat friends or WeChat space.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareTest : MonoBehaviour {
	public Button m_BtnQQ;
	public Button m_BtnQQZone;
	public Button m_BtnWechat;
	public Button m_BtnWechatContent;
	void Start ()
	{
		m_BtnQQ.onClick.AddListener(OnClick_QQ);
		m_BtnQQZone.onClick.AddListener(OnClick_QQZone);
		m_BtnWechat.onClick.AddListener(OnClick_WeChat);
		// This button's handler sends the WeChat space target.
		m_BtnWechatContent.onClick.AddListener(OnClick_FriendGroup);
	}

	void Update () {
		
	}

	void OnClick_WeChat()
	{
		ShareLogic(CShare.sharePlatform.shareWxFriends);
	}

	void OnClick_FriendGroup()
	{
		ShareLogic(CShare.sharePlatform.shareWxSpace);
	}

	void OnClick_QQ()
	{
		ShareLogic(CShare.sharePlatform.shareQqFriends);
	}

	void OnClick_QQZone()
	{
		ShareLogic(CShare.sharePlatform.shareQqSpace);
	}

	void ShareLogic(CShare.sharePlatform emPlatform)
	{
		CShare.Instance.shareContent(emPlatform);
	}
}
