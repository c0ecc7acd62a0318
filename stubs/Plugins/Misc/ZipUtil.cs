// Stand-in for the asset-store ZipUtil helper, on DotNetZip (Ionic.Zip).
using System.IO;
using Ionic.Zip;

public static class ZipUtil
{
    /// <summary>
    /// Writes zipFileName (its folder is created), replacing any old file. Each file goes to the
    /// archive's root; a folder's contents go to the root with their sub-folders.
    /// </summary>
    public static void Zip(string zipFileName, params string[] files)
    {
        string folder = Path.GetDirectoryName(Path.GetFullPath(zipFileName));
        Directory.CreateDirectory(folder);
        if (File.Exists(zipFileName))
        {
            File.Delete(zipFileName);
        }
        using (ZipFile zip = new ZipFile())
        {
            foreach (string path in files)
            {
                if (Directory.Exists(path))
                {
                    zip.AddDirectory(path, string.Empty);
                }
                else
                {
                    zip.AddFile(path, string.Empty);
                }
            }
            zip.Save(zipFileName);
        }
    }
}
