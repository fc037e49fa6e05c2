using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using CommonEntity;
using HttpStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of 002_CommonEntity against Redis and the HTTP stand-in (URLs from App.config).
    /// </summary>
    public class CommonEntityTests
    {
        /// <summary>
        /// StandIn.Shared is one listener per process, so requests of other tests are in its queue
        /// too and every match is keyed on a fresh id.
        /// </summary>
        readonly StandIn http = StandIn.Shared;
        const string Fcs = "http://127.0.0.1:18080/fcs";

        /// <summary>
        /// A GUID as 32 hex digits, used as a value no other test or run can share.
        /// </summary>
        static string Id() { return Guid.NewGuid().ToString("N"); }

        /// <summary>
        /// Reads until the value differs from default(T), at most 100 retries 100 ms apart (about
        /// 10 s), and returns the last read, default if it never changed; with a Func&lt;bool&gt;
        /// it waits for true.
        /// </summary>
        static T Poll<T>(Func<T> read)
        {
            T v = read();
            for (int i = 0; i < 100 && Equals(v, default(T)); i++) { Thread.Sleep(100); v = read(); }
            return v;
        }

        /// <summary>Runs act while subscribed to channel; returns all messages up to the first holding text.</summary>
        static string Published(string channel, string text, Action act)
        {
            var got = new BlockingCollection<string>();
            using (CSRedisCacheHelper.redis.Subscribe((channel, m => got.Add(m.Body))))
            {
                // Half a second for the subscription to take effect, since Redis pub/sub drops
                // messages published before a subscriber is listening.
                Thread.Sleep(500);
                act();
                // Messages are joined in arrival order; each wait for the next one lasts up to 5
                // s, so null means 5 s passed with nothing new before text turned up.
                string s, all = "";
                while (got.TryTake(out s, 5000)) if ((all += s).Contains(text)) return all;
            }
            return null;
        }

        /// <summary>A partner service on a free port, for answers the stand-in never gives: it records each request and answers answer(path).</summary>
        static HttpListener Partner(Func<string, string> answer, ConcurrentQueue<Request> got, out string url)
        {
            // Port 0 makes the OS choose a free port; the listener is stopped at once so
            // HttpListener can take that port.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
            tcp.Stop();
            var l = new HttpListener();
            l.Prefixes.Add(url);
            l.Start();
            new Thread(() =>
            {
                try
                {
                    // Serves one request at a time until the test closes l, when GetContext throws
                    // and the thread ends in the catch below.
                    for (var c = l.GetContext(); ; c = l.GetContext())
                    {
                        // The request is queued before answer runs, so answer already sees it in
                        // got, which FcsRejectedJobIsSentAgainAfterLogin relies on.
                        got.Enqueue(new Request { Path = c.Request.Url.PathAndQuery, Body = new StreamReader(c.Request.InputStream).ReadToEnd() });
                        // No status code is set, so each answer goes out as 200 with whatever text
                        // answer returns for the path.
                        byte[] b = Encoding.UTF8.GetBytes(answer(c.Request.Url.PathAndQuery));
                        c.Response.OutputStream.Write(b, 0, b.Length);
                        c.Response.Close();
                    }
                }
                catch (Exception) { } // closed by the test
            }) { IsBackground = true }.Start();
            return l;
        }

        [Fact]
        public void TclSceneTriggerFetchesTokenThenPosts()
        {
            CSRedisCacheHelper.Del_Partition(CacheKey.TCLToken, 1);
            string cuid = Id();
            TCLCommon.SendData("1001", "801", cuid, "bot", "SLEEP");
            Assert.NotNull(http.WaitFor(r => r.Path.StartsWith("/tcl/oauth/token"), 1));
            Assert.NotNull(http.WaitFor(r => r.Path == "/tcl/open/countercontrol/scene_trigger" && r.Body.Contains(cuid), 1));
            Assert.False(string.IsNullOrEmpty(CSRedisCacheHelper.Get_Partition<TCLToken>(CacheKey.TCLToken, 1).data.access_token));
        }

        [Fact]
        public void TclTokenErrorIsNotCachedSoTheNextSendFetchesAgain()
        {
            string url, old = TCLCommon.TCLLoginUrl;
            // This partner answers every path with errno 40001, so the login below fails.
            var tcl = Partner(p => "{\"errno\":40001,\"errmsg\":\"invalid app_secret\"}", new ConcurrentQueue<Request>(), out url);
            try
            {
                CSRedisCacheHelper.Del_Partition(CacheKey.TCLToken, 1);
                TCLCommon.TCLLoginUrl = url;
                TCLCommon.GetTCLTV_Token();
            }
            finally
            {
                TCLCommon.TCLLoginUrl = old;
                tcl.Close();
            }
            string cuid = Id();
            TCLCommon.SendData("1001", "801", cuid, "bot", "SLEEP");
            Assert.NotNull(http.WaitFor(r => r.Path == "/tcl/open/countercontrol/scene_trigger" && r.Body.Contains(cuid), 1));
        }

        [Fact]
        public void SkyWorthInvokePostsTheEvent()
        {
            string auth = Id();
            SkyWorth.Invoke("1003", "801", auth, 4);
            // Waits up to the default 10 s for the request carrying this auth value, then checks
            // its path and that event code 4 is in the form body.
            var r = http.WaitFor(x => x.Body.Contains(auth));
            Assert.Equal("/skyworth/api/skyworth", r.Path);
            Assert.Contains("event=4", r.Body);
        }

        [Fact]
        public void FcsLoginCachesTheToken()
        {
            CSRedisCacheHelper.Del_Partition(CacheKey.FCSToken, 1);
            string user = Id();
            RR.Login(Fcs, user, "pwd", "1001", "801");
            Assert.NotNull(http.WaitFor(r => r.Path.EndsWith("/api/security/authenticate") && r.Body.Contains(user), 1));
            Assert.False(string.IsNullOrEmpty(CSRedisCacheHelper.Get_Partition<FCS_ReturnInfo>(CacheKey.FCSToken, 1).data.access_token));
        }

        [Fact]
        public void FcsCleanJobIsRecordedThenCancelled()
        {
            // A cached token "t" is seeded, so the push has a token at hand.
            CSRedisCacheHelper.Set_Partition(CacheKey.FCSToken, new FCS_ReturnInfo { success = 1, data = new FCS_ReturnData { access_token = "t" } }, 1);
            string loc = Id(), host = Id();
            RR.FCS_PushData("item", loc, "prop", Fcs, "u", "p", "1001", "801", "", host);
            // Read straight after the call, so the trigger count for this new host in partition 2
            // must be written before FCS_PushData returns: first trigger, count 1.
            Assert.Equal(1, CSRedisCacheHelper.Get_Partition<int>(CacheKey.CleanFCS_TriggerCount + "_" + host, 2));
            string job = Poll(() => CSRedisCacheHelper.Get_Partition<string>(CacheKey.FCSRoom_Mapping_Order + "_" + loc, 3));
            Assert.NotNull(http.WaitFor(r => r.Path.EndsWith("/api-secure/job/request") && r.Body.Contains(loc), 1));
            Assert.NotNull(job);
            RR.FCS_CancelOrderJob(loc, "prop", Fcs, "u", "p", "1001", "801", job);
            // Cancelling posts to .../job/order/{job}/cancelled with the job read from Redis.
            Assert.NotNull(http.WaitFor(r => r.Path.EndsWith("/job/order/" + job + "/cancelled")));
        }

        [Fact]
        public void FcsJobAndCancelLogInThenSendWhenNoTokenIsCached()
        {
            string loc = Id(), job = Id();
            CSRedisCacheHelper.Del_Partition(CacheKey.FCSToken, 1);
            RR.FCS_PushData("item", loc, "prop", Fcs, "u", "p", "1001", "801");
            Assert.NotNull(http.WaitFor(r => r.Path.EndsWith("/api-secure/job/request") && r.Body.Contains(loc)));
            // The first call's login may have cached a token, so it is cleared again to make the
            // cancel start without one too.
            CSRedisCacheHelper.Del_Partition(CacheKey.FCSToken, 1);
            RR.FCS_CancelOrderJob(loc, "prop", Fcs, "u", "p", "1001", "801", job);
            Assert.NotNull(http.WaitFor(r => r.Path.EndsWith("/job/order/" + job + "/cancelled")));
        }

        [Fact]
        public void FcsRejectedJobIsSentAgainAfterLogin()
        {
            var got = new ConcurrentQueue<Request>();
            Func<int> jobs = () => got.Count(r => r.Path.EndsWith("/api-secure/job/request"));
            string url, loc = Id();
            // Trace: the first job request is queued, so jobs() is 1 and it gets "token expired";
            // the code logs in (token "new") and sends again, jobs() is 2 and the answer is a
            // success with empty data.
            var fcs = Partner(p => p.EndsWith("/authenticate") ? "{\"success\":1,\"data\":{\"access_token\":\"new\"}}"
                : jobs() == 1 ? "{\"error\":\"token expired\"}" : "{\"success\":1,\"data\":[]}", got, out url);
            try
            {
                CSRedisCacheHelper.Set_Partition(CacheKey.FCSToken, new FCS_ReturnInfo { success = 1, data = new FCS_ReturnData { access_token = "old" } }, 1);
                RR.FCS_PushData("item", loc, "prop", url, "u", "p", "1001", "801");
                // Waits up to about 10 s for the resent job request; got.Last() is then that
                // request, which must carry the location.
                Assert.True(Poll(() => jobs() == 2));
                Assert.Contains(loc, got.Last().Body);
            }
            finally
            {
                fcs.Close();
            }
        }

        [Fact]
        public void FcsGatewayErrorPageIsLoggedOnce()
        {
            var got = new ConcurrentQueue<Request>();
            var logs = new ConcurrentQueue<string>();
            string url, room = Id();
            // Every path gets an HTML 502 page instead of JSON.
            var fcs = Partner(p => "<html><body>502 Bad Gateway</body></html>", got, out url);
            try
            {
                CSRedisCacheHelper.Set_Partition(CacheKey.FCSToken, new FCS_ReturnInfo { success = 1, data = new FCS_ReturnData { access_token = "t" } }, 1);
                // Only messages mentioning this room are kept, so logs from other tests on the
                // same channel do not count.
                using (CSRedisCacheHelper.redis.Subscribe((CacheKey.InvokeHttpInterface, m => { if (m.Body.Contains(room)) logs.Enqueue(m.Body); })))
                {
                    Thread.Sleep(500);
                    // The fresh room id goes where other tests pass "801", so it appears in the
                    // logged request and answer.
                    RR.FCS_PushData("item", Id(), "prop", url, "u", "p", "1001", room);
                    Assert.True(Poll(() => logs.Count >= 2));
                    // One more second after the first two arrive, so that a third, duplicate log
                    // would be counted before the check.
                    Thread.Sleep(1000);
                }
                Assert.Equal(2, logs.Count); // the request and the one answer
                Assert.Contains("502 Bad Gateway", logs.Last());
            }
            finally
            {
                fcs.Close();
            }
        }

        [Fact]
        public void HiWeiLoginPostsTheUser()
        {
            HiWei.BaseUrl = "http://127.0.0.1:18080";
            new HiWei().Login();
            var r = http.WaitFor(x => x.Path == "/api/security/authenticate");
            // The body is checked as JSON text: an empty username and oauth_id 1.
            Assert.Contains("\"username\":\"\"", r.Body);
            Assert.Contains("\"oauth_id\":1", r.Body);
        }

        [Fact]
        public void GenericHostNumberPostsTheHotelToTheLocalService()
        {
            var local = new StandIn(7000);
            try
            {
                string hotel = Id();
                NewDataSQL.GenericHOSTNUMBER(hotel, "1001");
                var r = local.WaitFor(x => x.Body.Contains(hotel));
                Assert.Equal("/api/Values/GenericHOSTNUMBER", r.Path);
                Assert.Contains("HotelCode=1001", r.Body);
            }
            finally
            {
                local.Stop();
            }
        }

        [Fact]
        public void LogRelayPostsTopicAndPayload()
        {
            string topic = Id();
            LogRecorrd.WebAPI_DataSend(new { a = 1 }, topic);
            var r = http.WaitFor(x => x.Body.Contains(topic));
            // StartsWith, since the path may carry a query string after /debug_log_report.
            Assert.StartsWith("/debug_log_report", r.Path);
            Assert.Contains("payload=", r.Body);
        }

        [Fact]
        public void InvokeCountCountsPerHour()
        {
            string module = Id();
            DataTongJi.InvokeCount(module);
            DataTongJi.InvokeCount(module);
            var now = DateTime.Now;
            // The key is the module, then year-month-day unpadded, then # and the hour, so hour 9
            // of day 5 of month 3 ends in "-3-5#9"; two calls for a fresh module give 2.
            Assert.Equal(2, CSRedisCacheHelper.Get_Partition<long>($"{module}{now.Year}-{now.Month}-{now.Day}#{now.Hour}", 1));
        }

        [Fact]
        public void JwtIssuedTokenValidates()
        {
            // GetTokenData wraps a TokenData with an access and a refresh token in its data field.
            var tokens = (TokenData)SignKeyCommon.GetTokenData("alice").data;
            JWTData data; int code; string msg;
            Assert.True(SignKeyCommon.TokenValidate(tokens.accessToken, out data, out code, out msg));
            Assert.Equal("alice", data.username);
            Assert.Equal(200, code);
        }

        [Fact]
        public void JwtWronglySignedTokenIsIllegal()
        {
            var tokens = (TokenData)SignKeyCommon.GetTokenData("alice").data;
            // Keeps the access token's header and payload (up to its last '.') but takes the
            // refresh token's signature (from its last '.'), so the signature no longer matches
            // and super_token_error is expected.
            string token = tokens.accessToken.Substring(0, tokens.accessToken.LastIndexOf('.')) + tokens.refreshToken.Substring(tokens.refreshToken.LastIndexOf('.'));
            JWTData data; int code; string msg;
            Assert.False(SignKeyCommon.TokenValidate(token, out data, out code, out msg));
            Assert.Equal((int)EnumInfo.super_token_error, code);
        }

        [Fact]
        public void ForkPublishReachesSubscribers()
        {
            string ep = Id();
            // A fresh EndPoint lets Published stop at this publish and return non-null.
            Assert.NotNull(Published("redis-forksystemdata", ep, () => Fork_Function.PublishData(new ForkSystem { EndPoint = ep })));
        }

        [Fact]
        public void StepMonitorPublishesOnlyWhenMonitoring()
        {
            // The call for off (monitoring false) runs first, so any message it caused would
            // arrive before id's and be part of msg; its absence shows nothing was published for
            // it.
            string id = Id(), off = Id();
            string msg = Published("redis-roomstatus-monitor", id, () =>
            {
                StepTongJi.SendInfo(1, "x", off, false);
                StepTongJi.SendInfo(2, "x", id, true);
            });
            Assert.NotNull(msg);
            Assert.DoesNotContain(off, msg);
        }
    }
}
