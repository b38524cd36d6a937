/*
 * Checks the hits GoogleAnalyticsAPI sends by pointing WebRequest's default proxy at a local
 * HttpListener. The listener then receives the request aimed at the Google Analytics collect URL.
 * ReceiveHit runs one tracking call, checks the request line and content type, and decodes the
 * form body. Each test then compares the Measurement Protocol fields.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Web;
using Xunit;

namespace CSharpUtility
{
    public class GoogleAnalyticsAPITests
    {
        private static NameValueCollection ReceiveHit(Action track)
        {
            // Binding port 0 lets the OS pick a free port, which is read and released so the
            // HttpListener can take it.
            var freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            var port = ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://*:{port}/");
            listener.Start();
            try
            {
                // Through a proxy the request line carries the absolute target URL, so RawUrl
                // below holds the full collect address rather than just /collect.
                WebRequest.DefaultWebProxy = new WebProxy($"http://127.0.0.1:{port}");
                track();
                // The context is awaited only after track returns, so the test passes only if
                // track does not wait for the response; the started listener holds the request
                // until then.
                var received = listener.GetContextAsync();
                Assert.True(received.Wait(TimeSpan.FromSeconds(30)), "no hit arrived");
                var request = received.Result.Request;
                Assert.Equal("POST", request.HttpMethod);
                Assert.Equal("http://www.google-analytics.com/collect", request.RawUrl);
                Assert.Equal("application/x-www-form-urlencoded", request.ContentType);
                string body;
                using (var reader = new StreamReader(request.InputStream))
                    body = reader.ReadToEnd();
                // Closing the response completes the client's request.
                received.Result.Response.Close();
                return HttpUtility.ParseQueryString(body);
            }
            finally
            {
                // Runs even when an assertion throws, so the port is freed for the next test.
                listener.Close();
            }
        }

        [Fact]
        public void TrackEventPostsEventHitWithValue()
        {
            // The spaces and & in the label check that the body is URL-encoded: a raw & would
            // split the field and el would decode as "Turn VE ON ".
            var hit = ReceiveHit(() => GoogleAnalyticsAPI.TrackEvent("client-1", "Mode", "Switch", "Turn VE ON & more", 5));
            Assert.Equal("event", hit["t"]);
            Assert.Equal("client-1", hit["cid"]);
            Assert.Equal("Mode", hit["ec"]);
            Assert.Equal("Switch", hit["ea"]);
            Assert.Equal("Turn VE ON & more", hit["el"]);
            Assert.Equal("5", hit["ev"]);
        }

        [Fact]
        public void TrackPageviewPostsPageviewHitWithoutValue()
        {
            var hit = ReceiveHit(() => GoogleAnalyticsAPI.TrackPageview("client-2", "Page", "Open", "Home"));
            Assert.Equal("pageview", hit["t"]);
            Assert.Equal("client-2", hit["cid"]);
            Assert.Equal("Page", hit["ec"]);
            Assert.Equal("Open", hit["ea"]);
            Assert.Equal("Home", hit["el"]);
            // NameValueCollection returns null for a missing key, so this asserts no ev field was
            // sent at all.
            Assert.Null(hit["ev"]);
        }
    }
}
