/*
 * Holds the settings for one file upload: URL, form field and file name, encoding, data stream and
 * extra post fields. The constructor defaults the field name to "userfile", the encoding to UTF-8
 * and the parameters to an empty dictionary.
 */
using System.Text;
using System.Collections.Generic;
using System.IO;

public class UploadParameterType
{
    public string Url { get; set; }
    public string FileNameKey { get; set; }
    public string FileNameValue { get; set; }
    public Encoding Encoding { get; set; }
    public Stream UploadStream { get; set; }

    public IDictionary<string, string> PostParameters { get; set; }

    public UploadParameterType()
    {
        FileNameKey = "userfile";
        Encoding = Encoding.UTF8;
        PostParameters = new Dictionary<string, string>();
    }
}
