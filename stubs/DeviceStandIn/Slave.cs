// Stand-in for the real device: a Modbus slave on 127.0.0.1 that answers from its Memory, both Modbus TCP
// (MBAP header) and RTU frames with CRC16 sent over a TCP socket. The kind is found from the first frame
// of a connection and kept for that connection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIn
{
    public sealed class Slave : IDisposable
    {
        private const int UNKNOWN = 0, RTU = 1, TCP = 2;
        private const int QUIET_US = 200000;
        private readonly TcpListener _listener;
        private readonly byte? _unit;
        private readonly List<Socket> _clients = new List<Socket>();

        /// <param name="port">0 takes a free port, see Port after Start.</param>
        /// <param name="unit">Answer only this unit id; null answers any.</param>
        public Slave(Memory memory, int port = 0, byte? unit = null)
        {
            this.Memory = memory;
            this._unit = unit;
            this._listener = new TcpListener(IPAddress.Loopback, port);
        }

        public Memory Memory { get; }

        /// <summary>The file service behind the registers of FileService; null when none.</summary>
        public FileService Files { get; set; }

        public int Port => ((IPEndPoint)this._listener.LocalEndpoint).Port;

        public void Start()
        {
            this._listener.Start();
            new Thread(this.Accept) { IsBackground = true, Name = "StandInAccept" }.Start();
        }

        public void Dispose()
        {
            this._listener.Stop();
            lock (this._clients)
            {
                foreach (Socket client in this._clients)
                {
                    client.Close();
                }
                this._clients.Clear();
            }
        }

        private void Accept()
        {
            while (true)
            {
                try
                {
                    Socket client = this._listener.AcceptSocket();
                    lock (this._clients)
                    {
                        this._clients.Add(client);
                    }
                    new Thread(() => this.Serve(client)) { IsBackground = true, Name = "StandInClient" }.Start();
                }
                catch (Exception)
                {
                    // The listener was stopped (Dispose) or the process is ending.
                    return;
                }
            }
        }

        private void Serve(Socket client)
        {
            List<byte> buffer = new List<byte>();
            byte[] chunk = new byte[4096];
            int mode = UNKNOWN;
            try
            {
                while (true)
                {
                    bool ready = client.Poll(QUIET_US, SelectMode.SelectRead);
                    if (ready)
                    {
                        int n = client.Receive(chunk);
                        if (n == 0)
                        {
                            return;
                        }
                        buffer.AddRange(chunk.Take(n));
                    }
                    // After a pause with no data, whatever cannot be read as a frame is dropped.
                    int used;
                    while (buffer.Count > 0 && (used = this.Take(buffer.ToArray(), ref mode, !ready, out byte[] reply)) > 0)
                    {
                        buffer.RemoveRange(0, used);
                        if (reply != null)
                        {
                            client.Send(reply);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                client.Close();
                lock (this._clients)
                {
                    this._clients.Remove(client);
                }
            }
        }

        /// <summary>Takes one frame from the front of b and returns the number of bytes used (0: wait for more).</summary>
        private int Take(byte[] b, ref int mode, bool quiet, out byte[] reply)
        {
            reply = null;
            if (mode != TCP)
            {
                int len = RtuLength(b);
                if (len == 0 && quiet && b.Length >= 4)
                {
                    // An unknown function: the frame is all that came before the pause.
                    len = b.Length;
                }
                if (len > 0 && b.Length >= len && Crc(b, len - 2) == (b[len - 2] | b[len - 1] << 8))
                {
                    mode = RTU;
                    byte[] pdu = this.Answer(b[0], b.Skip(1).Take(len - 3).ToArray());
                    if (pdu != null)
                    {
                        reply = new byte[pdu.Length + 3];
                        reply[0] = b[0];
                        pdu.CopyTo(reply, 1);
                        ushort crc = Crc(reply, reply.Length - 2);
                        reply[reply.Length - 2] = (byte)crc;
                        reply[reply.Length - 1] = (byte)(crc >> 8);
                    }
                    return len;
                }
            }
            if (mode != RTU && b.Length >= 8 && b[2] == 0 && b[3] == 0 && (b[4] << 8 | b[5]) >= 2)
            {
                int len = 6 + (b[4] << 8 | b[5]);
                if (b.Length >= len)
                {
                    mode = TCP;
                    byte[] pdu = this.Answer(b[6], b.Skip(7).Take(len - 7).ToArray());
                    if (pdu != null)
                    {
                        reply = new byte[pdu.Length + 7];
                        reply[0] = b[0];
                        reply[1] = b[1];
                        reply[4] = (byte)((pdu.Length + 1) >> 8);
                        reply[5] = (byte)(pdu.Length + 1);
                        reply[6] = b[6];
                        pdu.CopyTo(reply, 7);
                    }
                    return len;
                }
            }
            return quiet ? b.Length : 0;
        }

        /// <summary>The length of an RTU request by its function: 0 for an unknown function, -1 while too short to tell.</summary>
        private static int RtuLength(byte[] b)
        {
            if (b.Length < 2)
            {
                return -1;
            }
            switch (b[1])
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 18:
                    return 8;
                case 16:
                    return b.Length < 7 ? -1 : 9 + b[6];
                default:
                    return 0;
            }
        }

        /// <summary>The answer PDU for a request PDU, or null when the unit is not ours.</summary>
        private byte[] Answer(byte unit, byte[] pdu)
        {
            if (this._unit.HasValue && unit != this._unit.Value)
            {
                return null;
            }
            byte func = pdu[0];
            if (func != 1 && func != 2 && func != 3 && func != 4 && func != 5 && func != 6 && func != 16 && func != 18)
            {
                return Error(func, 1);
            }
            if (pdu.Length < 5)
            {
                return Error(func, 3);
            }
            int address = pdu[1] << 8 | pdu[2];
            int count = pdu[3] << 8 | pdu[4];
            ushort[] words = this.Memory.Words;
            lock (this.Memory)
            {
                switch (func)
                {
                    case 1:
                    case 2:
                    {
                        if (count < 1 || count > 2000)
                        {
                            return Error(func, 3);
                        }
                        if (address + count > Memory.Size)
                        {
                            return Error(func, 2);
                        }
                        byte[] answer = new byte[2 + (count + 7) / 8];
                        answer[0] = func;
                        answer[1] = (byte)((count + 7) / 8);
                        for (int i = 0; i < count; i++)
                        {
                            if (this.Memory.GetBit(address + i))
                            {
                                answer[2 + i / 8] |= (byte)(1 << (i % 8));
                            }
                        }
                        return answer;
                    }
                    case 3:
                    case 4:
                    case 18:
                    {
                        if (count < 1 || count > 125)
                        {
                            return Error(func, 3);
                        }
                        if (address + count > Memory.Size)
                        {
                            return Error(func, 2);
                        }
                        byte[] answer = new byte[2 + 2 * count];
                        answer[0] = func;
                        answer[1] = (byte)(2 * count);
                        for (int i = 0; i < count; i++)
                        {
                            answer[2 + 2 * i] = (byte)(words[address + i] >> 8);
                            answer[3 + 2 * i] = (byte)words[address + i];
                        }
                        return answer;
                    }
                    case 5:
                        // The count field holds the coil value: 0xFF00 sets the bit, 0 clears it.
                        this.Memory.SetBit(address, count != 0);
                        // Any other nonzero value also sets the bit and is echoed back, whereas
                        // the Modbus standard answers coil values other than 0xFF00 and 0 with
                        // exception code 3.
                        return pdu.Take(5).ToArray();
                    case 6:
                        words[address] = (ushort)count;
                        this.Files?.Written(this.Memory, address, 1);
                        return pdu.Take(5).ToArray();
                    default:
                    {
                        if (count < 1 || count > 123 || pdu.Length < 6 || pdu[5] != 2 * count || pdu.Length < 6 + 2 * count)
                        {
                            return Error(func, 3);
                        }
                        if (address + count > Memory.Size)
                        {
                            return Error(func, 2);
                        }
                        for (int i = 0; i < count; i++)
                        {
                            words[address + i] = (ushort)(pdu[6 + 2 * i] << 8 | pdu[7 + 2 * i]);
                        }
                        this.Files?.Written(this.Memory, address, count);
                        return pdu.Take(5).ToArray();
                    }
                }
            }
        }

        private static byte[] Error(byte func, byte code)
        {
            return new[] { (byte)(func | 0x80), code };
        }

        /// <summary>Modbus CRC16 (polynomial 0xA001, start 0xFFFF); sent low byte first.</summary>
        public static ushort Crc(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)(crc >> 1 ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
