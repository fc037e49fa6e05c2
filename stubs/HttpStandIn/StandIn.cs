// Stand-in for the partner HTTP services that cannot be had here (XiaoDu, TianMao, TCL, SkyWorth,
// FCS, TV, MelmeRix, the debug_log_report_url relay, missionsys_address; on port 7000, the local
// service of NewDataSQL). Their base URLs come from settings and point at it; it answers both
// 127.0.0.1 and localhost. It records every request (method, path+query, body) and
// answers 200 with JSON so the callers go on: a fresh token for token/login calls (TCL, XiaoDu:
// errno+data; FCS: success+data), a new job for an FCS job request, else a plain success body.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace HttpStandIn
{
    public class Request
    {
        public string Method;
        public string Path;
        public string Body;
        public override string ToString() { return Method + " " + Path + " " + Body; }
    }

    public class StandIn
    {
        static StandIn shared;
        /// <summary>One instance per process on port 18080, for tests that run side by side.</summary>
        public static StandIn Shared
        {
            get { lock (typeof(StandIn)) { return shared ?? (shared = new StandIn(18080)); } }
        }

        readonly HttpListener listener = new HttpListener();
        public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
        public event Action<Request> Received;

        public StandIn(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                try
                {
                    var r = new Request { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.PathAndQuery };
                    using (var reader = new StreamReader(ctx.Request.InputStream, ctx.Request.ContentEncoding ?? Encoding.UTF8))
                        r.Body = reader.ReadToEnd();
                    Requests.Enqueue(r);
                    var h = Received;
                    if (h != null) h(r);
                    byte[] answer = Encoding.UTF8.GetBytes(Answer(r.Path));
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.ContentLength64 = answer.Length;
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { } // a client that went away must not stop the stand-in
            }
        }

        static string Answer(string path)
        {
            string p = path.ToLowerInvariant();
            string id = Guid.NewGuid().ToString("N");
            if (p.Contains("token") || p.Contains("authenticate") || p.Contains("login") || p.Contains("oauth"))
            {
                long deadline = (long)(DateTime.UtcNow.AddHours(2) - new DateTime(1970, 1, 1)).TotalSeconds;
                return "{\"errno\":0,\"success\":1,\"code\":200,\"data\":{\"is_authenticated\":true,\"access_token\":\"" + id +
                    "\",\"refresh_token\":\"r" + id + "\",\"expires_in\":7200,\"deadline\":" + deadline + "}}";
            }
            if (p.Contains("job/request"))
                return "{\"success\":1,\"data\":[{\"job_no\":\"J" + id.Substring(0, 8) + "\",\"job_uuid\":\"" + id + "\"}]}";
            return "{\"errno\":0,\"success\":1,\"code\":200}";
        }

        /// <summary>Waits up to ms for a recorded request that matches, else null.</summary>
        public Request WaitFor(Func<Request, bool> match, int ms = 10000)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
            {
                var r = Requests.FirstOrDefault(match);
                if (r != null) return r;
            }
            return null;
        }

        public void Stop() { listener.Close(); }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            var s = new StandIn(args.Length > 0 ? int.Parse(args[0]) : 18080);
            s.Received += r => Console.WriteLine(r);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
