/*
 * Connects to a game server over TCP, sends text commands and splits the incoming byte stream into
 * separate commands. The constructor connects synchronously and picks the terminator from
 * isGameTable. If the connection succeeds, it starts ReceiveLoop on the thread pool, so
 * OnCommandReceived is raised on a background thread. Send, also exposed as SendCommand, writes
 * the text in UTF-8. The loop ends when the server closes, a read fails or Close is called. It
 * then clears Connected and raises OnDisconnected, but only if ObjSocket is still the socket it
 * was reading.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    public delegate void SocketCommandReceived(string command);
    public delegate void SocketStateChanged();

    /// <summary>
    /// A TCP client for the game server's text sockets. Each command that arrives is raised by
    /// OnCommandReceived without its terminator: "!" at a game table, "\n" in the lobby.
    /// </summary>
    public class AsyncSocketClient
    {
        public Socket ObjSocket;
        public bool Connected;
        public ICommand SendCommand { get; }
        public event SocketCommandReceived OnCommandReceived;
        public event SocketStateChanged OnConnected;
        public event SocketStateChanged OnDisconnected;
        /// <summary>
        /// Set once, in the constructor. Incoming text is split at this character, and the
        /// character is dropped from each command.
        /// </summary>
        readonly char Terminator;
        /// <summary>
        /// Keeps any text after the last terminator until the rest of that command arrives.
        /// </summary>
        readonly StringBuilder Received = new StringBuilder();

        public AsyncSocketClient(IPAddress address, int port, bool isGameTable)
        {
            Terminator = isGameTable ? '!' : '\n';
            SendCommand = new Command<string>(Send);
            try
            {
                ObjSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                ObjSocket.Connect(address, port);
                Connected = true;
                OnConnected?.Invoke();
                Task.Run(ReceiveLoop);
            }
            catch (Exception ex)
            {
                // A socket that never connected is dropped: ObjSocket stays null until a new client.
                ObjSocket?.Close();
                ObjSocket = null;
                Connected = false;
                ModCommon.TraceLog("Error AsyncSocketClient-Connect " + ex.Message);
            }
        }

        void Send(string command)
        {
            try
            {
                var socket = ObjSocket;
                // Nothing is sent when there is no connected socket, and no terminator is added
                // here.
                if (socket != null && socket.Connected)
                    socket.Send(Encoding.UTF8.GetBytes(command));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient-Send " + ex.Message);
            }
        }

        async Task ReceiveLoop()
        {
            var socket = ObjSocket;
            var buffer = new byte[8192];
            try
            {
                while (true)
                {
                    int count = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None);
                    // A count of 0 means the server closed the stream, and that ends the loop.
                    if (count <= 0)
                        break;
                    Received.Append(Encoding.UTF8.GetString(buffer, 0, count));
                    string text = Received.ToString();
                    int end;
                    // Raises every complete command in the buffer, in order. "A!B!C" raises A and
                    // B and keeps "C" for the next read, while "!!" raises nothing because empty
                    // commands are skipped.
                    while ((end = text.IndexOf(Terminator)) >= 0)
                    {
                        string command = text.Substring(0, end);
                        text = text.Substring(end + 1);
                        if (command.Length > 0)
                            OnCommandReceived?.Invoke(command);
                    }
                    Received.Clear().Append(text);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient-Receive " + ex.Message);
            }
            // Shut, the socket no longer reports Connected, so the table's five-second check sees the loss.
            try
            {
                if (socket.Connected)
                    socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient-Shutdown " + ex.Message);
            }
            if (socket == ObjSocket)
            {
                Connected = false;
                OnDisconnected?.Invoke();
            }
        }

        /// <summary>
        /// Closing the socket makes the pending read fail, and the loop then runs its shutdown and
        /// disconnect steps.
        /// </summary>
        public void Close()
        {
            try
            {
                ObjSocket?.Close();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient-Close " + ex.Message);
            }
        }
    }
}
