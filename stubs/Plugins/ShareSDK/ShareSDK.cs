// Stand-in for the ShareSDK Unity plug-in (cn.sharesdk.unity3d; no sharing service here).
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        QZone = 6,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24
    }

    public enum ResponseState
    {
        Success = 1,
        Fail = 2,
        Cancel = 3
    }

    /// <summary>Answer of a request: its id, outcome, platform and result data.</summary>
    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    /// <summary>
    /// Plain stand-in: a share is logged and succeeds at the next frame (shareHandler gets
    /// Success and the shared content); no account is ever authorised, so the auth info is empty.
    /// </summary>
    public class ShareSDK : MonoBehaviour
    {
        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        private int lastRequestId;

        /// <summary>Returns the request id that the answer carries.</summary>
        public int ShareContent(PlatformType platform, ShareContent content)
        {
            int reqID = ++lastRequestId;
            Hashtable result = new Hashtable(content.Values);
            Debug.Log("ShareSDK: share to " + platform + ": " + MiniJSON.jsonEncode(result));
            EngineLoop.Post(() =>
            {
                if (this != null && shareHandler != null)
                {
                    shareHandler(reqID, ResponseState.Success, platform, result);
                }
            });
            return reqID;
        }

        public Hashtable GetAuthInfo(PlatformType platform)
        {
            return new Hashtable();
        }
    }

    /// <summary>The content of a share, kept as named values.</summary>
    public class ShareContent
    {
        internal readonly Hashtable Values = new Hashtable();

        public void SetText(string text)
        {
            Values["text"] = text;
        }

        public void SetImageUrl(string imageUrl)
        {
            Values["imageUrl"] = imageUrl;
        }

        public void SetTitle(string title)
        {
            Values["title"] = title;
        }

        public void SetTitleUrl(string titleUrl)
        {
            Values["titleUrl"] = titleUrl;
        }

        public void SetShareType(int shareType)
        {
            Values["type"] = shareType;
        }
    }
}
