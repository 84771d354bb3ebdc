/*
 * Checks the game's HttpClient against a local HttpListener that records the last request and body
 * it received. Each test builds a client with HttpClient.create and hands it to Send, then checks
 * the (error, status, message) triple and what the server saw. The server stores the request
 * before closing the response, so once the client has its answer those fields describe that
 * request.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using net;
using UnityEngine;
using Xunit;

public class HttpTests
{
    // Answers from its own thread: "/missing" is 404, else 200 "ok".
    class Server : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        public readonly string url = "http://127.0.0.1:" + Tests.Game.FreePort() + "/";
        public HttpListenerRequest request;
        public string body;

        public Server()
        {
            _listener.Prefixes.Add(url);
            _listener.Start();
            new Thread(() => {
                try {
                    while (true) {
                        var ctx = _listener.GetContext();
                        // Body and request are stored before the response closes, so the client
                        // never gets a reply whose request is not yet recorded.
                        body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        request = ctx.Request;
                        ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
                        ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes("ok"));
                        ctx.Response.Close();
                    }
                } catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closing the listener makes the blocked GetContext throw, and the empty catch then ends
        /// the loop thread.
        /// </summary>
        public void Dispose() { _listener.Close(); }
    }

    // Sends on the game's TaskManager and runs frames until onResponse fires.
    static (int err, int code, string msg) Send(HttpClient client)
    {
        (int, int, string)? result = null;
        client.onResponse = (e, c, m) => result = (e, c, m);
        Tests.Game.Start();
        client.send();
        // Each pass runs one 1/30 s frame and sleeps 5 ms. After 10 seconds with no callback,
        // result is still null and Assert.NotNull fails instead of the test hanging.
        for (var end = DateTime.Now.AddSeconds(10); result == null && DateTime.Now < end; Thread.Sleep(5)) Host.Frame(1f / 30);
        Assert.NotNull(result);
        return result.Value;
    }

    [Fact]
    public void Get_sends_fields_as_query_and_headers()
    {
        using var server = new Server();
        var client = HttpClient.create(HttpClient.GET, server.url + "q");
        client.addField("a", "1");
        client.addField("b", "two");
        client.addHeader("X-Game", "mw");
        Assert.Equal((0, 200, "ok"), Send(client));
        Assert.Equal("GET", server.request.HttpMethod);
        Assert.Equal("?a=1&b=two", server.request.Url.Query);
        Assert.Equal("mw", server.request.Headers["X-Game"]);
    }

    [Fact]
    public void Post_sends_a_form_when_legacy_else_multipart_with_the_named_boundary()
    {
        using var server = new Server();
        // Passing true selects the urlencoded form, so the body is the fields joined as a=1&b=2.
        var legacy = HttpClient.create(HttpClient.POST, server.url, true);
        legacy.addField("a", "1");
        legacy.addField("b", "2");
        Assert.Equal((0, 200, "ok"), Send(legacy));
        Assert.StartsWith("application/x-www-form-urlencoded", server.request.ContentType);
        Assert.Equal("a=1&b=2", server.body);

        var multi = HttpClient.create(HttpClient.POST, server.url);
        multi.addField("a", "1");
        multi.addField("c", "");
        Assert.Equal((0, 200, "ok"), Send(multi));
        Assert.StartsWith("multipart/form-data", server.request.ContentType);
        var type = server.request.ContentType;
        // The boundary follows the 9 characters of "boundary=". Splitting on two dashes plus the
        // boundary gives four pieces for two fields: the empty preamble, field a, field c, and the
        // closing dashes with CRLF.
        var parts = server.body.Split("--" + type.Substring(type.IndexOf("boundary=") + 9));
        Assert.Equal(new[] { "", "--\r\n" }, new[] { parts[0], parts[3] });
        Assert.Matches("^\r\nContent-Disposition: form-data; name=\"a\"\r\n\r\n1\r\n$", parts[1]);
        // An empty field value arrives as the text null.
        Assert.Matches("name=\"c\"\r\n\r\nnull\r\n$", parts[2]);
    }

    [Fact]
    public void Http_and_network_errors_give_Error()
    {
        using var server = new Server();
        var (err, code, msg) = Send(HttpClient.create(HttpClient.GET, server.url + "missing"));
        Assert.Equal((1, 404), (err, code));
        Assert.Contains("404", msg);

        (err, code, msg) = Send(HttpClient.create(HttpClient.GET, "http://127.0.0.1:" + Tests.Game.FreePort() + "/"));
        // A fresh free port with nothing listening gives a network error: err 1, status 0 and a
        // non-empty message.
        Assert.Equal((1, 0), (err, code));
        Assert.NotEmpty(msg);
    }
}
