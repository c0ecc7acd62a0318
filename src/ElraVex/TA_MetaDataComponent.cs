using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Carries a scene object's TA_MetaData; scene saving walks the objects that have one.
    /// </summary>
    public class TA_MetaDataComponent : MonoBehaviour
    {
        public TA_MetaData metaData = new TA_MetaData();

        /// <summary>
        /// Gives this object its own new metadata, so copies made with Instantiate do not share it.
        /// </summary>
        public void SetAssetBundleData(AssetType assetType, string name, string path)
        {
            metaData = new TA_MetaData();
            metaData.AssetType = assetType;
            metaData.AssetBundlePath = new TA_AssetBundlePath(name, path);
        }
    }
}
