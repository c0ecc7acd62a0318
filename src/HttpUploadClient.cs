using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

/// <summary>
/// Blocking multipart/form-data upload: one file plus text fields, posted to parameter.Url.
/// </summary>
public static class HttpUploadClient
{
    static readonly HttpClient s_client = new HttpClient();

    /// <summary>
    /// Sends UploadStream as the file field FileNameKey (filename FileNameValue) and every
    /// PostParameters entry as a text field in parameter.Encoding, waits for the answer and returns
    /// its body, whatever the status code. A failed connection throws.
    /// </summary>
    public static string Execute(UploadParameterType parameter)
    {
        Encoding encoding = parameter.Encoding ?? Encoding.UTF8;
        using (var content = new MultipartFormDataContent())
        {
            if (parameter.PostParameters != null)
            {
                foreach (KeyValuePair<string, string> field in parameter.PostParameters)
                {
                    content.Add(new StringContent(field.Value ?? string.Empty, encoding), field.Key);
                }
            }

            var file = new StreamContent(parameter.UploadStream);
            file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Add(file, parameter.FileNameKey, parameter.FileNameValue);

            using (HttpResponseMessage response = s_client.PostAsync(parameter.Url, content).GetAwaiter().GetResult())
            {
                byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                return encoding.GetString(body);
            }
        }
    }
}
