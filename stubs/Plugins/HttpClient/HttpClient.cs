// Stand-in for the CI.HttpClient Unity plug-in (not served by a registry): hands requests on to System.Net.Http.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Net = System.Net.Http;

namespace CI.HttpClient
{
    public enum HttpCompletionOption
    {
        AllResponseContent,
        StreamResponseContent
    }

    /// <summary>
    /// Each call runs as a background task that the player loop waits for (EngineLoop.Track); the
    /// callbacks run on the main thread at the next frame (EngineLoop.Post), in the order the
    /// calls were made, whatever order the answers came in. A network error or a non-2xx status
    /// gives Data == null. The whole body always arrives in one callback with PercentageComplete
    /// 100, also for StreamResponseContent.
    /// </summary>
    public class HttpClient
    {
        /// <summary>
        /// Created by default here (the published plug-in leaves it null); setting null sends and
        /// keeps no cookies.
        /// </summary>
        public CookieContainer Cookies { get; set; } = new CookieContainer();

        public void GetString(Uri uri, Action<HttpResponseMessage<string>> responseCallback)
        {
            Send(Net.HttpMethod.Get, uri, null, responseCallback, null, DecodeText);
        }

        public void GetByteArray(Uri uri, HttpCompletionOption completionOption, Action<HttpResponseMessage<byte[]>> responseCallback)
        {
            Send(Net.HttpMethod.Get, uri, null, responseCallback, null, (body, charset) => body);
        }

        public void Post(Uri uri, IHttpContent content, HttpCompletionOption completionOption, Action<HttpResponseMessage<byte[]>> responseCallback, Action<UploadStatusMessage> uploadStatusCallback = null)
        {
            Send(Net.HttpMethod.Post, uri, content, responseCallback, uploadStatusCallback, (body, charset) => body);
        }

        private void Send<T>(Net.HttpMethod method, Uri uri, IHttpContent content, Action<HttpResponseMessage<T>> responseCallback, Action<UploadStatusMessage> uploadStatusCallback, Func<byte[], string, T> convert)
        {
            CookieContainer cookies = Cookies;
            Delivery delivery = new Delivery();
            lock (pending)
            {
                pending.Enqueue(delivery);
            }
            Task task = Task.Run(async () =>
            {
                HttpResponseMessage<T> message = new HttpResponseMessage<T>();
                try
                {
                    using (Net.HttpClientHandler handler = new Net.HttpClientHandler())
                    {
                        if (cookies != null)
                        {
                            handler.CookieContainer = cookies;
                        }
                        else
                        {
                            handler.UseCookies = false;
                        }
                        using (Net.HttpClient client = new Net.HttpClient(handler))
                        using (Net.HttpRequestMessage request = new Net.HttpRequestMessage(method, uri))
                        {
                            if (content != null)
                            {
                                request.Content = content.Build();
                            }
                            using (Net.HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                            {
                                if (uploadStatusCallback != null)
                                {
                                    UploadStatusMessage status = new UploadStatusMessage { PercentageComplete = 100 };
                                    delivery.Callbacks.Add(() => uploadStatusCallback(status));
                                }
                                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                                message.StatusCode = response.StatusCode;
                                message.OriginalResponse = new HttpResponseInfo(response);
                                message.PercentageComplete = 100;
                                if (response.IsSuccessStatusCode)
                                {
                                    message.Data = convert(body, response.Content.Headers.ContentType?.CharSet);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("HttpClient: " + method + " " + uri + " failed: " + e.Message);
                    message.OriginalResponse = new HttpResponseInfo(null);
                }
                if (responseCallback != null)
                {
                    delivery.Callbacks.Add(() => responseCallback(message));
                }
                delivery.Done = true;
                EngineLoop.Post(Deliver);
            });
            EngineLoop.Track(task);
        }

        /// <summary>One request's callbacks, filled by its task.</summary>
        private class Delivery
        {
            public readonly List<Action> Callbacks = new List<Action>();
            public volatile bool Done;
        }

        /// <summary>Requests in the order they were made; answers are delivered in that order.</summary>
        private static readonly Queue<Delivery> pending = new Queue<Delivery>();

        static HttpClient()
        {
            // An engine reset (between tests) drops the answers still owed.
            EngineLoop.Resetting += () =>
            {
                lock (pending)
                {
                    pending.Clear();
                }
            };
        }

        /// <summary>
        /// Runs on the main thread (posted by each finished request): delivers the finished
        /// requests at the head of the queue; a request still in flight holds back later ones
        /// until its own completion posts this again.
        /// </summary>
        private static void Deliver()
        {
            List<Delivery> ready = new List<Delivery>();
            lock (pending)
            {
                while (pending.Count > 0 && pending.Peek().Done)
                {
                    ready.Add(pending.Dequeue());
                }
            }
            foreach (Delivery delivery in ready)
            {
                foreach (Action callback in delivery.Callbacks)
                {
                    // As on Unity's main thread, an exception in a callback is logged and the loop goes on.
                    try
                    {
                        callback();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private static string DecodeText(byte[] body, string charset)
        {
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(charset))
            {
                try
                {
                    encoding = Encoding.GetEncoding(charset.Trim('"'));
                }
                catch (ArgumentException)
                {
                }
            }
            return encoding.GetString(body);
        }
    }
}
