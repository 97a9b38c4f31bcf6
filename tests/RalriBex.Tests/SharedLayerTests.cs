/*
 * Checks that a web call to a port with nothing listening returns null and writes an error line to
 * the log file. The static constructor points RALRIBEX_DATA at a temporary folder before any test
 * in the class runs, so Log reads the same file the app writes to.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using RalriBex.WebCall;
using Xunit;

namespace RalriBex.Tests
{
    public class SharedLayerTests
    {
        static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ralribex-tests");

        static SharedLayerTests()
        {
            Environment.SetEnvironmentVariable("RALRIBEX_DATA", DataFolder);
        }

        static string Log() => File.ReadAllText(Path.Combine(DataFolder, "log.txt"));

        [Fact]
        public async System.Threading.Tasks.Task A_web_call_with_no_server_gives_null_and_is_logged()
        {
            // Port 0 lets the OS pick a free port, and stopping the listener at once leaves that
            // port closed, so the call to it is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("RALRIBEX_BASEURL", "http://" + IPAddress.Loopback + ":" + port);
            try
            {
                Assert.Null(await WebServiceCall.GetDataFromAPI("GetGameList", new { }));
                Assert.Contains("Error WebServiceCall-GetDataFromAPI GetGameList", Log());
            }
            finally
            {
                // Clearing the base URL keeps later tests from calling the closed port.
                Environment.SetEnvironmentVariable("RALRIBEX_BASEURL", null);
            }
        }
    }
}
