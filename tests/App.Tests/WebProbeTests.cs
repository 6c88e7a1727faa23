/*
 * Checks that BindURL blocks until the answer arrives. With the response delayed 500 ms, the call
 * must take at least 450 ms, and the site must see exactly one GET.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using App.Monitoring;
using Xunit;

namespace App.Tests
{
    // The probe's web site, served on this machine: an HttpListener that the default proxy points at.
    public sealed class LocalSite : System.IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public int Requests;
        public string Method;

        public LocalSite(int delay = 0)
        {
            // Port 0 lets the system pick a free port, which is then released for the
            // HttpListener.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The + wildcard matches any host, so proxied requests naming another site still reach
            // the listener.
            listener.Prefixes.Add("http://+:" + port + "/");
            listener.Start();
            // This is a static setting, so every WebRequest in the process goes through this site
            // until it is replaced.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    // GetContext throws once Dispose closes the listener, and that ends the loop.
                    try { c = listener.GetContext(); } catch { return; }
                    Method = c.Request.HttpMethod;
                    // Interlocked is used because the test thread reads the count while this loop
                    // writes it.
                    Interlocked.Increment(ref Requests);
                    Thread.Sleep(delay);
                    c.Response.Close();
                }
            });
        }

        public void Dispose() { listener.Close(); }
    }

    public class WebProbeTests
    {
        [Fact]
        public void BindUrlGetsTheAddressAndWaitsForTheAnswer()
        {
            using (var site = new LocalSite(500))
            {
                var watch = Stopwatch.StartNew();
                WebProbe.BindURL();
                Assert.True(watch.ElapsedMilliseconds >= 450);
                Assert.Equal(1, site.Requests);
                Assert.Equal("GET", site.Method);
            }
        }
    }
}
