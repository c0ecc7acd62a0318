/*
 * Names one file inside an asset bundle and serializes both strings through ISerializable.
 */
using System.Runtime.Serialization;

namespace ElraVex
{
    public class TA_AssetBundlePath:ISerializable
    {
        public string  AssetBundleName;
        public string FilePath;

        public TA_AssetBundlePath(string inAssetBundleName,string inFilePath)
        {
            AssetBundleName = inAssetBundleName;
            FilePath = inFilePath;
        }

        /// <summary>
        /// Reads the same keys that GetObjectData writes; renaming a key on one side breaks loading
        /// of saved data.
        /// </summary>
        public TA_AssetBundlePath(SerializationInfo info, StreamingContext context)
        {
            AssetBundleName = (string)info.GetValue("AssetBundleName",typeof(string));
            FilePath = (string)info.GetValue("FilePath",typeof(string));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

           info.AddValue("AssetBundleName",AssetBundleName,typeof(string));
            info.AddValue("FilePath",FilePath,typeof(string));
        }

        public override string ToString()
        {
            // Gives two lines, bundle name first and then path, for logging.
            return "Bundle: " + AssetBundleName + "\nPath: " + FilePath;
        }
    }
}
