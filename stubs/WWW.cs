// Stand-in for Unity's WWW: a real HTTP GET or POST running in the background, polled from the main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false });
        byte[] _bytes = new byte[0];
        string _error;
        volatile bool _done;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            Task.Run(delegate { return Send(req); });
        }

        async Task Send(HttpRequestMessage req)
        {
            try
            {
                using HttpResponseMessage res = await _client.SendAsync(req);
                byte[] b = await res.Content.ReadAsByteArrayAsync();
                if (!res.IsSuccessStatusCode) _error = (int)res.StatusCode + " " + res.ReasonPhrase;
                _bytes = b;
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            _done = true;
        }

        public bool isDone { get { return _done; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
