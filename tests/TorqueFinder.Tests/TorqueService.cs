/*
 * The constructor blocks until the service answers or its retries run out. Dispose kills the child
 * process, so each test holds one in a using block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace TorqueFinder.Tests
{
    /// <summary>
    /// The torque data service stand-in, started on a free loopback port for one test.
    /// </summary>
    sealed class TorqueService : IDisposable
    {
        readonly Process process;

        public TorqueService()
        {
            // Binding port 0 lets the system choose a free port, which is read and then released
            // for the service to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var address = "http://127.0.0.1:" + port;
            var start = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "TorqueService.dll"));
            start.ArgumentList.Add("--urls");
            start.ArgumentList.Add(address);
            process = Process.Start(start);
            // The child's output is read asynchronously by an empty handler, so it never stalls on
            // a full pipe.
            process.OutputDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            ApiUrl = address + "/api/";
            using (var client = new HttpClient())
            {
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        // A date far past any release asks for the short No Update Needed reply.
                        // Until the server listens, the request throws AggregateException and is
                        // retried every 100 ms, up to 100 times.
                        client.GetStringAsync(ApiUrl + "reference/torques?date=2999-01-01").Wait();
                        return;
                    }
                    catch (AggregateException)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }

        public string ApiUrl { get; private set; }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }
}
