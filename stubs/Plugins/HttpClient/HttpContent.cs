// Stand-in for the CI.HttpClient plug-in's request bodies (not served by a registry).
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using Net = System.Net.Http;

namespace CI.HttpClient
{
    public interface IHttpContent
    {
        /// <summary>The System.Net.Http body that is sent.</summary>
        internal Net.HttpContent Build();
    }

    /// <summary>application/x-www-form-urlencoded pairs, in the given order.</summary>
    public class FormUrlEncodedContent : IHttpContent
    {
        private readonly List<KeyValuePair<string, string>> pairs;

        public FormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            pairs = nameValueCollection.ToList();
        }

        Net.HttpContent IHttpContent.Build()
        {
            return new Net.FormUrlEncodedContent(pairs);
        }
    }

    public class ByteArrayContent : IHttpContent
    {
        private readonly byte[] content;
        private readonly string mediaType;

        public ByteArrayContent(byte[] content, string mediaType)
        {
            this.content = content;
            this.mediaType = mediaType;
        }

        Net.HttpContent IHttpContent.Build()
        {
            Net.ByteArrayContent body = new Net.ByteArrayContent(content);
            body.Headers.ContentType = new MediaTypeHeaderValue(mediaType);
            return body;
        }
    }

    /// <summary>multipart/mixed body made of the added parts.</summary>
    public class MultipartContent : IHttpContent
    {
        private readonly List<IHttpContent> parts = new List<IHttpContent>();

        public void Add(IHttpContent content)
        {
            parts.Add(content);
        }

        Net.HttpContent IHttpContent.Build()
        {
            Net.MultipartContent body = new Net.MultipartContent("mixed");
            foreach (IHttpContent part in parts)
            {
                body.Add(part.Build());
            }
            return body;
        }
    }
}
