// Stand-in for the outside library Unicon.Common (no registry serves it): Modbus RTU on a serial port through
// System.IO.Ports. Port number N is the port named by the setting "Unicon.PortN" (default "COMN"), at the
// speed of "Unicon.PortN.BaudRate" (default 115200), waiting "Unicon.PortN.Timeout" ms (default 1000) for
// each byte of an answer; see Configuration.Settings.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Unicon.Common.Configuration;
using Unicon.Common.Connection.Exceptions;
using Unicon.Common.Connection.Queries;
using Unicon.Common.Logging;

namespace Unicon.Common.Connection
{
    public class RtuConnection : IRTUConnection
    {
        private readonly SerialPort _port = new SerialPort();
        private readonly object _sync = new object();

        public RtuConnection(int portNum)
        {
            this.PortNum = portNum;
            this.ApplySettings();
        }

        public bool Invalid { get; set; }
        public bool Opened => this._port.IsOpen;
        public int PortNum { get; }
        public uint BaudeRate => (uint)this._port.BaudRate;
        public string PortName => this._port.PortName;

        /// <summary>Milliseconds to wait for each byte of an answer.</summary>
        public int Timeout
        {
            get { return this._port.ReadTimeout; }
            set { this._port.ReadTimeout = value; }
        }

        /// <summary>Reads the port name, speed and timeout from the settings again (the port must be closed to rename it).</summary>
        public void ApplySettings()
        {
            string prefix = "Unicon.Port" + this.PortNum;
            if (!this._port.IsOpen)
            {
                this._port.PortName = Settings.Get(prefix, "COM" + this.PortNum);
            }
            this._port.BaudRate = int.Parse(Settings.Get(prefix + ".BaudRate", "115200"));
            this._port.ReadTimeout = int.Parse(Settings.Get(prefix + ".Timeout", "1000"));
            this._port.WriteTimeout = this._port.ReadTimeout;
        }

        public void Open()
        {
            try
            {
                this._port.Open();
            }
            catch (Exception e)
            {
                Log.Write($"Порт {this._port.PortName} не открыт: {e.Message}");
                throw new InvalidPortException($"Невозможно открыть порт {this._port.PortName}", e);
            }
        }

        public void Close()
        {
            this._port.Close();
        }

        public void PurgeCOM()
        {
            this._port.DiscardInBuffer();
            this._port.DiscardOutBuffer();
        }

        public void ProcessQuery(Query query, out byte[] answer)
        {
            lock (this._sync)
            {
                byte[] request = query.ToBytes();
                this._port.DiscardInBuffer();
                this._port.Write(request, 0, request.Length);
                List<byte> data = new List<byte>();
                int expected = query.AnswerLength;
                try
                {
                    while (data.Count < expected)
                    {
                        data.Add((byte)this._port.ReadByte());
                        // An exception answer is address, function | 0x80, code and CRC.
                        if (data.Count == 2 && (data[1] & 0x80) != 0)
                        {
                            expected = 5;
                        }
                    }
                }
                catch (TimeoutException)
                {
                }
                answer = data.Count == 0 ? null : data.ToArray();
            }
        }
    }

    public static class RtuConnectionResolver
    {
        private static readonly Dictionary<int, RtuConnection> Connections = new Dictionary<int, RtuConnection>();

        internal static IEnumerable<RtuConnection> Existing
        {
            get { lock (Connections) return new List<RtuConnection>(Connections.Values); }
        }

        /// <summary>
        /// The one connection of serial port number portNum (devices on one port share it). It is not
        /// opened here; a port that cannot open fails in Open, not here.
        /// </summary>
        public static IRTUConnection CreateRtuConnectionByPortNum(int portNum)
        {
            if (portNum < 0)
            {
                throw new InvalidPortException("Недопустимый номер порта " + portNum);
            }
            lock (Connections)
            {
                if (!Connections.TryGetValue(portNum, out RtuConnection connection))
                {
                    connection = new RtuConnection(portNum);
                    Connections.Add(portNum, connection);
                }
                return connection;
            }
        }
    }
}
