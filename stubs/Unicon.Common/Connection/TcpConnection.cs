// Stand-in for the outside library Unicon.Common (no registry serves it): opens the TCP socket to a device.
// SocketConnection connects (waiting at most the timeout) and then sets Complite; Socket is the connected
// socket, with its ReceiveTimeout set to the timeout, or null when the connection failed.
using System;
using System.Net.Sockets;
using Unicon.Common.Logging;

namespace Unicon.Common.Connection
{
    public class TcpConnection
    {
        private readonly string _ip;
        private readonly int _port;
        private readonly int _timeout;

        public TcpConnection(string ip, int port, int timeout)
        {
            this._ip = ip;
            this._port = port;
            this._timeout = timeout;
        }

        public bool Complite { get; private set; }
        public Socket Socket { get; private set; }

        public void SocketConnection()
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IAsyncResult connect = socket.BeginConnect(this._ip, this._port, null, null);
                if (connect.AsyncWaitHandle.WaitOne(this._timeout))
                {
                    socket.EndConnect(connect);
                    socket.ReceiveTimeout = this._timeout;
                    socket.SendTimeout = this._timeout;
                    this.Socket = socket;
                }
                else
                {
                    socket.Close();
                }
            }
            catch (Exception e)
            {
                Log.Write($"Нет соединения с {this._ip}:{this._port}: {e.Message}");
                socket.Close();
            }
            this.Complite = true;
        }
    }
}
