// Stand-in for the poker server: the console start. Runs the server on 127.0.0.1 (HTTP 5080, socket 5081,
// or env GAMESERVER_HTTP_PORT / GAMESERVER_SOCKET_PORT) with the data file named as the first argument,
// printing every line and request, until killed.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string dataFile = args.Length > 0 ? Path.GetFullPath(args[0]) : null;
            int httpPort = Port("GAMESERVER_HTTP_PORT", 5080);
            int socketPort = Port("GAMESERVER_SOCKET_PORT", 5081);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (var server = Server.Start(dataFile, httpPort, socketPort))
            {
                Console.WriteLine("GameServer: http on " + server.BaseUrl + ", socket on " + server.SocketEndpoint + ", data " + server.DataFile);
                stop.WaitOne();
            }
        }

        static int Port(string name, int defaultPort)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultPort : int.Parse(value);
        }
    }
}
