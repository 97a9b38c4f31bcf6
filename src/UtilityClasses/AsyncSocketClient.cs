/*
 * Wraps one TcpClient at a time. ConnectAsync opens it from ModCommon.SocketEndpoint and starts a
 * background read loop; Send writes raw text through an auto-flushing UTF-8 writer; Close drops
 * the client. The read loop posts each line it receives, and the final disconnect, to the main
 * thread. The disconnect is raised only if the loop's client is still the current one, so after
 * Close or a reconnect the old socket's end is not reported.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>
    /// The game socket: tab-separated fields, one command per "\n"-ended line. Lines the server sends
    /// are handed to LineReceived on the main thread.
    /// </summary>
    public class AsyncSocketClient
    {
        TcpClient client;
        StreamWriter writer;

        public event Action<string> LineReceived;
        public event Action Disconnected;

        public ICommand SendCommand { get; }

        public bool IsConnected => client != null && client.Connected;

        public AsyncSocketClient()
        {
            SendCommand = new Command<string>(Send);
        }

        public async Task ConnectAsync()
        {
            if (IsConnected)
                return;
            // The endpoint must be "host:port". A missing colon or a non-numeric port throws, and
            // the exception reaches the caller of ConnectAsync.
            string[] endpoint = ModCommon.SocketEndpoint.Split(':');
            client = new TcpClient();
            await client.ConnectAsync(endpoint[0], int.Parse(endpoint[1]));
            var stream = client.GetStream();
            // UTF8Encoding(false) writes no byte-order mark, and AutoFlush puts each Write on the
            // wire at once.
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            // The loop is deliberately not awaited, so ConnectAsync returns as soon as the
            // connection is open; the loop catches its own exceptions.
            _ = ReadLoop(client, new StreamReader(stream, Encoding.UTF8));
        }

        async Task ReadLoop(TcpClient owner, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    // The line is copied on each pass because line is declared outside the loop.
                    // Without the copy, a queued callback could see a later line.
                    string received = line;
                    Device.BeginInvokeOnMainThread(() => LineReceived?.Invoke(received));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("AsyncSocketClient ReadLoop " + ex.Message);
            }
            if (owner == client)
                Device.BeginInvokeOnMainThread(() => Disconnected?.Invoke());
        }

        /// <summary>Sends the text as it is; the callers end each command with "\n".</summary>
        public void Send(string command)
        {
            try
            {
                // Before the first ConnectAsync the writer is null. The resulting exception, like
                // any write failure after the socket drops, is only logged.
                writer.Write(command);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("AsyncSocketClient Send " + command.Trim() + " " + ex.Message);
            }
        }

        public void Close()
        {
            // The field is cleared before the old client closes, so when that socket's read loop
            // ends it fails its owner check.
            var closing = client;
            client = null;
            closing?.Close();
        }
    }
}
