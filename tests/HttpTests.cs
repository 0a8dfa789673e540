/*
 * Each test sends a oneForm through HttpManager to a local TestServer, then pumps frames with
 * Frames.Until until a callback list fills, and checks what the server recorded and what the
 * listener received. TestServer reads each request body as a form, adds the HTTP method, numbers
 * requests in the order they arrive, and replies with JSON carrying that number, so a test can
 * tell which attempt produced the answer. HttpTests subscribes answered.Add to the static callback
 * event in its constructor and removes it in Dispose; otherwise one test's handler would keep
 * collecting forms during later tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;
using Xunit;

/// <summary>An HTTP server on 127.0.0.1 that records each request's fields and answers with its number.</summary>
sealed class TestServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly int delayFirstMs;
    /// <summary>
    /// FreeUrl runs once per instance, so each TestServer gets its own port.
    /// </summary>
    public readonly string Url = FreeUrl();
    /// <summary>
    /// Index order is arrival order, and request n's reply carries n. The answer tasks write to
    /// this list under a lock on the list itself.
    /// </summary>
    public readonly List<NameValueCollection> Seen = new List<NameValueCollection>();

    public TestServer(int delayFirstMs = 0)
    {
        this.delayFirstMs = delayFirstMs;
        listener.Prefixes.Add(Url);
        listener.Start();
        // The accept loop runs on a pool thread and passes each context to its own task. A delayed
        // first answer therefore does not hold up a second request. The loop has no exit condition
        // of its own.
        Task.Run(async () =>
        {
            while (true) { HttpListenerContext c = await listener.GetContextAsync(); _ = Task.Run(() => Answer(c)); }
        });
    }

    /// <summary>A URL on 127.0.0.1 with a port that nothing listens on.</summary>
    public static string FreeUrl()
    {
        // Port 0 lets the OS choose a free loopback port. The probe is stopped at once, so the
        // port is left either for HttpListener to bind or, in the refused-server tests, with
        // nothing listening.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    void Answer(HttpListenerContext c)
    {
        // A GET has an empty body, so this gives an empty collection; that is why "com" is null in
        // the download test.
        NameValueCollection fields = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
        fields["method"] = c.Request.HttpMethod;
        int n;
        // The count is read under the same lock as the Add, so it is this request's 1-based
        // number. Reading it outside the lock could give two concurrent requests the same number.
        lock (Seen) { Seen.Add(fields); n = Seen.Count; }
        // Only request 1 sleeps. With 4000 ms, a resend arrives during the sleep and is answered
        // at once as number 2.
        if (n == 1) Thread.Sleep(delayFirstMs);
        // For example, the second request gets {"status":1,"data":{"n":2}}.
        byte[] reply = Encoding.UTF8.GetBytes("{\"status\":1,\"data\":{\"n\":" + n + "}}");
        c.Response.OutputStream.Write(reply, 0, reply.Length);
        c.Response.Close();
    }

    public void Dispose()
    {
        listener.Close();
    }
}

public class HttpTests : SceneTest
{
    readonly List<oneForm> answered = new List<oneForm>();

    public HttpTests()
    {
        // Each test starts with a GameRunObj root, which the SceneTest base destroys afterwards.
        Make("GameRunObj").AddComponent<GameRunObj>();
        HttpManager.event_HttpCallback += answered.Add;
    }

    public override void Dispose()
    {
        HttpManager.event_HttpCallback -= answered.Add;
        base.Dispose();
    }

    [Fact]
    public void ASignedFormReachesTheServerAndItsReplyTheListener()
    {
        // These globals are what the server should see as uid, mach, area and token. Curr_Account
        // is cleared again at the end.
        Global_Variable.Curr_Account = new PlayerBaseInfo { uid = 77 };
        Global_Variable.Mach = 3;
        Global_Variable.GameArea = 5;
        Global_Variable.Token = 9;
        object caller = new object();
        using (TestServer server = new TestServer())
        {
            HttpManager.SendHttpMessage(new oneForm(1001, 2, caller, new[] { server.Url }));
            Frames.Until(() => answered.Count > 0);

            NameValueCollection f = server.Seen[0];
            Assert.Equal("POST", f["method"]);
            Assert.Equal(new[] { "1001", "2", "77", "3", "5", "9", PacketInfo.VersionCode },
                new[] { f["com"], f["task"], f["uid"], f["mach"], f["area"], f["token"], f["VersionCode"] });
            Assert.Equal(new[] { Global_Variable.Gameid, Global_Variable.GameSP, Global_Variable.Gameqd, Global_Variable.Apkid },
                new[] { f["gid"], f["sp"], f["qd"], f["apkid"] });
            // tnow must be a Unix time in seconds within the last 30 s, the same span Frames.Until
            // allows before timing out.
            Assert.InRange(long.Parse(f["tnow"]), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 30, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            // chk is recomputed from a fixed prefix, the area and the sent gid, sp, qd, apkid and
            // tnow, in that order. Changing any of these fields or their order breaks the match.
            Assert.Equal(MessageDate.JalrevexPwdMd5("100123" + "5" + f["gid"] + f["sp"] + f["qd"] + f["apkid"] + f["tnow"]), f["chk"]);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MessageDate.JalrevexPwdMd5("abc"));

            // The callback's form carries the caller object by reference.
            Assert.Same(caller, answered[0].private_object);
            HttpData data = new HttpData();
            data.Unserialized(MyJson.MyJson.Parse(answered[0].Return.text));
            Assert.Equal(1, data.status);
            // The "data" member comes back as raw JSON text, not as a parsed node.
            Assert.Equal("{\"n\":1}", data.data);
        }
        Global_Variable.Curr_Account = null;
    }

    [Fact]
    public void ARefusedServerGivesANullReturnAfterItsLastAttempt()
    {
        float start = Time.time;
        // This form takes 2 and 8 as its extra arguments; an address with no listener must end
        // with a null Return.
        HttpManager.SendHttpMessage(new oneForm(1, 1, null, new[] { TestServer.FreeUrl() }, 2, 8));
        Frames.Until(() => answered.Count > 0);
        Assert.Null(answered[0].Return);
        // Two attempts wait out one back-off of 2 s; the default four would wait 2 + 4 + 8 s.
        Assert.InRange(Time.time - start, 2f, 6f);

        // The last attempt allowed is awaited, not given up as soon as it is sent.
        using (TestServer server = new TestServer())
        {
            // With 1 as the first extra argument, the single attempt still delivers the server's
            // reply.
            HttpManager.SendHttpMessage(new oneForm(1, 1, null, new[] { server.Url }, 1, 8));
            Frames.Until(() => answered.Count > 1);
            Assert.EndsWith("\"n\":1}}", answered[1].Return.text);
        }
    }

    [Fact]
    public void AfterAFailingServerTheNextOneAnswers()
    {
        using (TestServer server = new TestServer())
        {
            // The first address refuses the connection, so the form moves on to the second.
            // Assert.Single shows that the working server was reached only once.
            HttpManager.SendHttpMessage(new oneForm(1, 1, null, new[] { TestServer.FreeUrl(), server.Url }));
            Frames.Until(() => answered.Count > 0);
            Assert.Equal("{\"status\":1,\"data\":{\"n\":1}}", answered[0].Return.text);
            Assert.Single(server.Seen);
        }
    }

    [Fact]
    public void ASlowServerSeesTheFormAgainWithTre()
    {
        using (TestServer server = new TestServer(4000))
        {
            // The server delays only the first request by 4 s, and this form takes 4 and 1 as
            // extra arguments.
            HttpManager.SendHttpMessage(new oneForm(1, 1, null, new[] { server.Url }, 4, 1));
            Frames.Until(() => answered.Count > 0);
            // Only the resend carries "tre", and its chk equals the first one. That tre is more
            // than 1 s after the first tnow shows it is stamped at resend time.
            Assert.Null(server.Seen[0]["tre"]);
            Assert.Equal(server.Seen[0]["chk"], server.Seen[1]["chk"]);
            Assert.True(long.Parse(server.Seen[1]["tre"]) - long.Parse(server.Seen[0]["tnow"]) > 1);
            // The reply passed on is n 2, the resend's answer, even though the first request is
            // still pending.
            Assert.EndsWith("\"n\":2}}", answered[0].Return.text);
        }
    }

    [Fact]
    public void ComZeroIsAPlainGetForTheDownloadListeners()
    {
        List<oneForm> downloads = new List<oneForm>();
        HttpManager.event_DownLoadCallback += downloads.Add;
        using (TestServer server = new TestServer())
        {
            // Com 0 sends a GET with no form fields. The reply goes to event_DownLoadCallback, not
            // to event_HttpCallback.
            HttpManager.SendHttpMessage(new oneForm(0, 0, null, new[] { server.Url }));
            Frames.Until(() => downloads.Count > 0);
            Assert.Equal("GET", server.Seen[0]["method"]);
            Assert.Null(server.Seen[0]["com"]);
            Assert.StartsWith("{\"status\":1", downloads[0].Return.text);
            Assert.Empty(answered);
        }
        HttpManager.event_DownLoadCallback -= downloads.Add;
    }
}
