/*
 * Shares one fixed piece of content to four social targets through the ShareSDK component on the
 * same GameObject, and logs the SDK's replies. Awake publishes the static Instance. Start finds
 * the SDK component, registers the five result callbacks and builds the ShareContent once from
 * CommonDefine text entries. shareContent then maps the enum to a PlatformType and sends that same
 * content. Because ssdk and content are only set in Start, shareContent must not be called before
 * Start has run.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

public class CShare : MonoBehaviour 
{
	//静态单例对象
	public static CShare Instance = null;
	/// <summary>
	/// Each value is mapped to exactly one PlatformType in shareContent; the order of the values
	/// does not matter to that mapping.
	/// </summary>
	public enum sharePlatform{ shareWxFriends, shareWxSpace, shareQqFriends, shareQqSpace,}
	public GUISkin demoSkin;
	
	/// <summary>
	/// Public, but Start replaces whatever was assigned in the Inspector with GetComponent on this
	/// GameObject.
	/// </summary>
	public ShareSDK ssdk;
	
	private ShareContent content;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start ()
	{
		// The GameObject must carry a ShareSDK component; otherwise ssdk is null and the handler
		// assignments below throw.
		ssdk= this.gameObject.GetComponent<ShareSDK>();
		
		ssdk.authHandler = OnAuthResultHandler;
		ssdk.shareHandler = OnShareResultHandler;
		ssdk.showUserHandler = OnGetUserInfoResultHandler;
		ssdk.getFriendsHandler = OnGetFriendsResultHandler;
		ssdk.followFriendHandler = OnFollowFriendResultHandler;
		
		//构造分享内容
		content = new ShareContent();
		content.SetText(CommonDefine.GetText(1100002));
		content.SetImageUrl(CommonDefine.GetText(1100003)); 
		content.SetTitle(CommonDefine.GetText(1100001));
		content.SetTitleUrl(CommonDefine.GetText(1100004));	// 设置标题的超链接 
		content.SetShareType(4);
	}
	
	
	/// <summary>
	/// Any value outside the four cases matches no branch, so nothing is shared and no callback
	/// fires.
	/// </summary>
	public void shareContent(sharePlatform i)
	{
		switch(i)
		{
			case sharePlatform.shareWxSpace: //微信朋友圈
				ssdk.ShareContent(PlatformType.WeChatMoments, content);
				break;
			case sharePlatform.shareWxFriends:
				ssdk.ShareContent(PlatformType.WeChat ,content);
				break;
			case sharePlatform.shareQqSpace: //qq
				ssdk.ShareContent(PlatformType.QZone, content);
				break;
			case sharePlatform.shareQqFriends:
				ssdk.ShareContent(PlatformType.QQ ,content);
				break;
		}
	}
	
	/// <summary>
	/// The callbacks share one pattern: print on Success and on Cancel, with an empty Fail branch,
	/// so failures produce no output.
	/// </summary>
	void OnAuthResultHandler ( int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		switch(state) {
		case ResponseState.Success :
		{
			if (result != null && result .Count > 0)
				print ("authorize success !Platform :" + type +"result:" + MiniJSON.jsonEncode( result));
			else
				print ("authorize success !Platform :" + type);
		}
			break;
		case ResponseState.Fail :
		{
			
		}
			break;
		case ResponseState.Cancel :
		{
			print ("cancel !");
		}
			break;
		}
	}
	
	void OnGetUserInfoResultHandler ( int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		switch(state) {
		case ResponseState.Success :
		{
			print ("get user info result :");
			print (MiniJSON.jsonEncode(result));
			// Prints the stored QQ auth info whatever platform type the reply is for.
			print ("AuthInfo:" + MiniJSON.jsonEncode(ssdk.GetAuthInfo (PlatformType.QQ)));
			print ("Get userInfo success !Platform :" + type );
		}
			break;
		case ResponseState.Fail :
		{
			
		}
			break;
		case ResponseState.Cancel :
		{
			print ("cancel !");
		}
			break;
		}
	}
	
	void OnShareResultHandler ( int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		switch(state) {
		case ResponseState.Success :
		{
			print ("share successfully - share result :");
			print (MiniJSON.jsonEncode(result));
		}
			break;
		case ResponseState.Fail :
		{
			
		}
			break;
		case ResponseState.Cancel :
		{
			print ("cancel !");
		}
			break;
		}
	}
	
	void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		switch(state) {
		case ResponseState.Success :
		{
			print ("get friend list result :");
			print (MiniJSON.jsonEncode(result));
		}
			break;
		case ResponseState.Fail :
		{
			
		}
			break;
		case ResponseState.Cancel :
		{
			print ("cancel !");
		}
			break;
		}
	}
	
	void OnFollowFriendResultHandler ( int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		switch(state) {
		case ResponseState.Success :
		{
			print ("Follow friend successfully !");
		}
			break;
		case ResponseState.Fail :
		{
			
		}
			break;
		case ResponseState.Cancel :
		{
			print ("cancel !");
		}
			break;
		}
	}
}
