using System.Collections;
using UnityEngine;


namespace ElraVex
{
    class TA_ResourceManager : TA_Singleton<TA_ResourceManager>
    {
        public delegate void AssetBundleCallBack(string path, string name, AssetType type, AssetBundle ab);

        TA_ResouceDataArray m_resArray;

        public TA_ResouceDataArray ResourceArray
        {
            get
            {
                // Lazy: the first read loads the table if Init has not already done so.
                if (m_resArray != null)
                {
                    return m_resArray;
                }
                return LoadResArray();
            }
        }
        protected override void Init()
        {
            if (m_resArray == null)
            {
                LoadResArray();
            }
        }

        private TA_ResouceDataArray LoadResArray()
        {
            string assetPath = "ResourceData";
            TextAsset tx = Resources.Load<TextAsset>(assetPath);

            string json = tx.text;
            // JsonUtility cannot parse a top-level array, so the array text is wrapped: [{...}]
            // becomes {"resArray":[{...}]} so that it maps onto a member named resArray.
            string fromJsonArray = "{\"resArray\":" + json + "}";
            m_resArray = JsonUtility.FromJson<TA_ResouceDataArray>(fromJsonArray);
            return m_resArray;
        }


        #region 加载实体模型，但是未加工

        public void LoadFromStreamingAssetsPathAsync(string assetbundle, string assetName, AssetBundleCallBack callback)
        {

            // A null bundle name returns without ever calling the callback.
            if (assetbundle == null)
            {
                return;
            }
            // Bundle names are lowercased before the StreamingAssets URL is built.
            assetbundle = assetbundle.ToLower();
            string finalPath = "file://" + PathConfig.StreamingAssets + "/" + assetbundle;
            LoadAssetbundleAsync(finalPath, assetName, AssetType.Streaming, callback);
        }
        public void LoadFromRawPath(string path, System.Action<WWW> callback)
        {
            path = "file://" + path;
            TA_ProjectManager.Instance.StartCoroutine(LoadFromWWWCoroutine(path, callback));
        }
        private void LoadAssetbundleAsync(string finalPath, string assetName, AssetType type, AssetBundleCallBack callback)
        {
            TA_ProjectManager.Instance.StartCoroutine(LoadFromWWWCoroutine(finalPath, assetName, type, callback));
        }
        private IEnumerator LoadFromWWWCoroutine(string path, string name, AssetType type, AssetBundleCallBack callback)
        {
            WWW www = new WWW(path);
            yield return www;
            // Errors are logged, but the callback still runs and receives whatever assetBundle the
            // request holds.
            if (www.error != null)
            {
                Debug.LogError(www.error);
                Debug.LogError(string.Format("请求{0}时发生错误", name));
            }
            callback(path, name, type, www.assetBundle);
            www.Dispose();
            www = null;
        }
        private IEnumerator LoadFromWWWCoroutine(string path, System.Action<WWW> callback)
        {
            WWW www = new WWW(path);
            yield return www;
            // The request is disposed right after the callback returns, so a callback must read
            // its texture or data synchronously, as the icon loading in TA_ModelResourceManager
            // does.
            callback(www);
            www.Dispose();
            www = null;
        }

        public Object Load(AssetBundle assetbundle, string assetName, System.Type resType)
        {
            return assetbundle.LoadAsset(assetName, resType);
        }

        #endregion

    }
}
