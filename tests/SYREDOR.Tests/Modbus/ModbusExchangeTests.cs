/*
 * Exercises the Modbus client end to end against a local Slave over a real loopback socket, in
 * both ModbusTcp and ModbusOnTcp framing. Each test instance starts its own Slave, opens clients
 * through Connect and runs queries through Exchange, which blocks until the query completes and
 * the queue drains. Dispose closes every client that Connect opened before the Slave itself goes
 * away. A few tests use a hand-built socket peer or a throwing handler to reach the failure paths.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;
using Xunit;

namespace SYREDOR.Tests.ModbusExchange
{
    /// <summary>A real Modbus (010) talking to the device stand-in over a socket on 127.0.0.1.</summary>
    public class ModbusExchangeTests : IDisposable
    {
        private const byte UNIT = 1;
        private readonly Slave _slave = new Slave(new Memory(), 0, UNIT);
        /// <summary>
        /// Every client opened here is closed in Dispose, so a test's exchange thread does not
        /// outlive its Slave.
        /// </summary>
        private readonly List<MBServer.Modbus> _opened = new List<MBServer.Modbus>();

        public ModbusExchangeTests()
        {
            this._slave.Start();
        }

        public void Dispose()
        {
            // Clients are closed first, while the Slave still answers, so no pending query fails
            // against a stopped server.
            this._opened.ForEach(StandInLink.Close);
            this._slave.Dispose();
        }

        private MBServer.Modbus Connect(ModbusType type, int timeout = 1000)
        {
            TcpConnection tcp = new TcpConnection("127.0.0.1", this._slave.Port, timeout);
            tcp.SocketConnection();
            MBServer.Modbus mb = new MBServer.Modbus();
            mb.SetNetworkConnection(tcp.Socket, type);
            this._opened.Add(mb);
            return mb;
        }

        /// <summary>Builds the query as Device.CreateQuery does, queues it and waits for CompleteExchange.</summary>
        private static Query Exchange(MBServer.Modbus mb, byte func, ushort start, ushort[] words, List<string> errors = null, byte unit = UNIT)
        {
            Query query = new Query
            {
                name = $"test{func}_{start}", device = unit, func = func, priority = 10,
                dataStart = start, writeBuffer = words, globalSize = words.Length
            };
            ManualResetEventSlim done = new ManualResetEventSlim();
            // Handlers stay attached for the client's lifetime, so on a reused client earlier ones
            // keep firing; the identity check lets only this call's query release the wait.
            mb.CompleteExchange += (sender, q) => { if (q == query) done.Set(); };
            mb.FailExchange += (sender, q, err) => errors?.Add(err);
            mb.AddQuery(query);
            Assert.True(done.Wait(5000));
            // The worker ends (after any reconnect) once the queue is empty.
            SpinWait.SpinUntil(() => mb.IsQueryListEmpty, 5000);
            return query;
        }

        [Theory]
        [InlineData(ModbusType.ModbusTcp)]
        [InlineData(ModbusType.ModbusOnTcp)]
        public void ReadsWords(ModbusType type)
        {
            new ushort[] { 0x1234, 0xABCD, 7 }.CopyTo(this._slave.Memory.Words, 0x500);
            // The word count comes from the length of writeBuffer, here three words starting at
            // 0x500.
            Query query = Exchange(this.Connect(type), 4, 0x500, new ushort[3]);
            Assert.Equal(0, query.fail);
            Assert.Equal(new ushort[] { 0x1234, 0xABCD, 7 }, Common.TOWORDS(query.readBuffer));
        }

        [Theory]
        [InlineData(ModbusType.ModbusTcp)]
        [InlineData(ModbusType.ModbusOnTcp)]
        public void WritesWordsAndReadsThemBack(ModbusType type)
        {
            MBServer.Modbus mb = this.Connect(type);
            Assert.Equal(0, Exchange(mb, 16, 0x100, new ushort[] { 1, 2, 0xFFFF }).fail);
            Assert.Equal(0, Exchange(mb, 6, 0x103, new ushort[] { 0x55AA }).fail);
            Query read = Exchange(mb, 3, 0x100, new ushort[4]);
            // Words written with functions 16 and 6 come back in one function-3 read, so all three
            // functions reach the same word memory.
            Assert.Equal(new ushort[] { 1, 2, 0xFFFF, 0x55AA }, Common.TOWORDS(read.readBuffer));
        }

        [Theory]
        [InlineData(ModbusType.ModbusTcp)]
        [InlineData(ModbusType.ModbusOnTcp)]
        public void SetsAndReadsBits(ModbusType type)
        {
            MBServer.Modbus mb = this.Connect(type);
            // A bit address maps to word address/16, bit address%16: 0x2005 is word 0x200, bit 5.
            // Writing 255 sets a bit and 0 clears it, so after set 3, set 5, clear 3 only bit 5
            // remains.
            Exchange(mb, 5, 0x2003, new ushort[] { 255 });
            Exchange(mb, 5, 0x2005, new ushort[] { 255 });
            Exchange(mb, 5, 0x2003, new ushort[1]);
            Assert.Equal(1 << 5, this._slave.Memory.Words[0x200]);
            // A bit read of a one-word slot covers its 16 bits; bit n lands in bit n of the word.
            Query read = Exchange(mb, 1, 0x2000, new ushort[1]);
            Assert.Equal(new ushort[] { 1 << 5 }, Common.TOWORDS(read.readBuffer));
        }

        [Fact]
        public void ExceptionAnswerFailsWithItsError()
        {
            List<string> errors = new List<string>();
            // Two words from 0xFFFF run past the 16-bit address range; the test expects an
            // exception answer carrying code 2.
            Query query = Exchange(this.Connect(ModbusType.ModbusTcp), 3, 0xFFFF, new ushort[2], errors);
            Assert.True(query.error);
            Assert.Equal(1, query.fail);
            Assert.Contains("ошибку 2", errors[errors.Count - 1]);
        }

        [Fact]
        public void FailsWhenNothingAnswers()
        {
            List<string> errors = new List<string>();
            // The query goes to unit 2 while the Slave was built for unit 1, so the test expects
            // no answer; the 300 ms timeout keeps the wait short.
            Query query = Exchange(this.Connect(ModbusType.ModbusOnTcp, 300), 4, 0, new ushort[1], errors, unit: 2);
            Assert.True(query.error);
            Assert.Equal(1, query.fail);
            Assert.NotEmpty(errors);
            Assert.Empty(query.readBuffer);
        }

        [Fact]
        public void RtuOverTcpReplyWithABadCrcFails()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A device whose reply is damaged on the way: the two CRC bytes arrive as zeros.
            Task device = Task.Run(() =>
            {
                using (Socket socket = listener.AcceptSocket())
                {
                    socket.Receive(new byte[256]);
                    socket.Send(new byte[] { UNIT, 4, 2, 0x12, 0x34, 0, 0 });
                    // Keeping the socket open means the failure comes from the damaged CRC, not
                    // from a closed connection.
                    Thread.Sleep(1000);
                }
            });
            TcpConnection tcp = new TcpConnection("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 300);
            tcp.SocketConnection();
            MBServer.Modbus mb = new MBServer.Modbus();
            mb.SetNetworkConnection(tcp.Socket, ModbusType.ModbusOnTcp);
            this._opened.Add(mb);

            Query query = Exchange(mb, 4, 0, new ushort[1]);
            device.Wait(5000);
            listener.Stop();

            Assert.True(query.error);
        }

        [Fact]
        public void QueueRunsOnAfterAHandlerThrows()
        {
            MBServer.Modbus mb = this.Connect(ModbusType.ModbusTcp);
            mb.CompleteExchange += (sender, q) =>
            {
                if (q.name == "throws") throw new InvalidOperationException();
            };
            mb.AddQuery(new Query { name = "throws", device = UNIT, func = 4, priority = 10, dataStart = 0x500, writeBuffer = new ushort[1], globalSize = 1 });

            // This query completes only if the worker survives the exception thrown by the handler
            // for the first one.
            Assert.Equal(0, Exchange(mb, 4, 0x500, new ushort[1]).fail);
        }

        [Fact]
        public void Crc16OfAKnownFrame()
        {
            // Checks CalcCrcFast over a six-byte request frame against a fixed expected value.
            Assert.Equal(0xC5CD, CRC16.CalcCrcFast(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A }, 6));
        }
    }
}
