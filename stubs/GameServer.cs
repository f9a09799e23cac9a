// Stand-in for the game server and its image host: records each POST and answers {}, serves GET files from a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class GameServer
{
    public class Request
    {
        public string _path;
        public string _body;
    }

    readonly HttpListener _listener = new HttpListener();
    readonly string _folder;
    readonly List<Request> _posts = new List<Request>();

    public GameServer(string url, string folder)
    {
        _listener.Prefixes.Add(url);
        _folder = folder;
    }

    // A snapshot of the POSTs received so far.
    public List<Request> Posts
    {
        get { lock (_posts) return new List<Request>(_posts); }
    }

    public void Start()
    {
        _listener.Start();
        Task.Run(Serve);
    }

    public void Stop()
    {
        if (_listener.IsListening) _listener.Stop();
    }

    async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext c;
            try { c = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(delegate { Answer(c); });
        }
    }

    void Answer(HttpListenerContext c)
    {
        string path = Uri.UnescapeDataString(c.Request.Url.AbsolutePath.TrimStart('/'));
        byte[] body = new byte[0];
        if (c.Request.HttpMethod == "POST")
        {
            using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                lock (_posts) _posts.Add(new Request { _path = path, _body = r.ReadToEnd() });
            body = Encoding.UTF8.GetBytes("{}");
            c.Response.ContentType = "application/json";
        }
        else
        {
            string file = Path.Combine(_folder, path);
            if (File.Exists(file)) body = File.ReadAllBytes(file);
            else c.Response.StatusCode = 404;
        }
        c.Response.ContentLength64 = body.Length;
        c.Response.OutputStream.Write(body, 0, body.Length);
        c.Response.Close();
    }
}
