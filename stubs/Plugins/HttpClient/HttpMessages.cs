// Stand-in for the CI.HttpClient plug-in's response and progress messages (not served by a registry).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Net = System.Net.Http;

namespace CI.HttpClient
{
    public class HttpResponseMessage<T>
    {
        /// <summary>The body; null after a network error or a non-2xx status.</summary>
        public T Data { get; set; }

        public int PercentageComplete { get; set; }

        /// <summary>0 when no answer arrived.</summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>Never null: after a network error its headers are empty.</summary>
        public HttpResponseInfo OriginalResponse { get; set; }
    }

    public class UploadStatusMessage
    {
        public int PercentageComplete { get; set; }
    }

    /// <summary>
    /// The answer as received: status and headers (the plug-in hands out the platform's web
    /// response here, whose Headers.Get(name) the callers use).
    /// </summary>
    public class HttpResponseInfo
    {
        public HttpStatusCode StatusCode { get; private set; }

        public ResponseHeaders Headers { get; private set; }

        internal HttpResponseInfo(Net.HttpResponseMessage response)
        {
            Headers = new ResponseHeaders();
            if (response == null)
            {
                return;
            }
            StatusCode = response.StatusCode;
            Headers.AddAll(response.Headers);
            Headers.AddAll(response.Content.Headers);
        }
    }

    public class ResponseHeaders
    {
        private readonly Dictionary<string, List<string>> values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The header's values joined with ","; "" (never null) when the server did not send it.
        /// </summary>
        public string Get(string name)
        {
            List<string> list;
            return values.TryGetValue(name, out list) ? string.Join(",", list) : string.Empty;
        }

        internal void AddAll(IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers)
        {
            foreach (KeyValuePair<string, IEnumerable<string>> header in headers)
            {
                List<string> list;
                if (!values.TryGetValue(header.Key, out list))
                {
                    list = new List<string>();
                    values[header.Key] = list;
                }
                list.AddRange(header.Value.ToList());
            }
        }
    }
}
