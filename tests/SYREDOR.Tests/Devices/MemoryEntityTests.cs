using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.Devices
{
    /// <summary>
    /// Three words in layout order: a one-word code, then an int over two words, low word first, as
    /// the nested test shows with 0x5678, 0x1234 read as 0x12345678.
    /// </summary>
    public class RecordStruct : StructBase
    {
        [Layout(0)] private ushort _code;
        [Layout(1)] private int _value;

        public ushort Code { get => this._code; set => this._code = value; }

        public int Value { get => this._value; set => this._value = value; }
    }

    /// <summary>16 words: 1 + record 3 + array 3 + reserve 2 + two records 6 + 1.</summary>
    public class NestedStruct : StructBase
    {
        [Layout(0)] private ushort _first;
        [Layout(1)] private RecordStruct _record;
        [Layout(2, Count = 3)] private ushort[] _array;
        [Layout(3, Count = 2, Ignore = true)] private ushort[] _reserve;
        [Layout(4, Count = 2)] private RecordStruct[] _records;
        [Layout(5)] private short _last;

        public ushort First => this._first;

        public RecordStruct Record => this._record;

        public ushort[] Array => this._array;

        public RecordStruct[] Records => this._records;

        public short Last { get => this._last; set => this._last = value; }
    }

    /// <summary>More words than one Modbus read may carry (125).</summary>
    public class LongStruct : StructBase
    {
        /// <summary>
        /// 130 words is more than one read can return, so reading it depends on how the entity
        /// splits it.
        /// </summary>
        [Layout(0, Count = 130)] private ushort[] _words;
    }

    /// <summary>A Device and its Modbus talking to the device stand-in on 127.0.0.1.</summary>
    public class MemoryEntityTests : IDisposable
    {
        private readonly Slave _slave = new Slave(new Memory(), 0, 1);
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Device _device;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test has its own slave, link and
        /// device number 1.
        /// </summary>
        public MemoryEntityTests()
        {
            StandInLink.Connect(this._slave, this._mb);
            this._device = new Device(this._mb) { DeviceNumber = 1 };
        }

        /// <summary>
        /// The link is closed first, while the slave it talks to still exists.
        /// </summary>
        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        /// <summary>
        /// The completion handler is subscribed before the operation starts, so a completion raised
        /// at once is not missed. Nothing completing within 10 seconds fails the test instead of
        /// hanging it.
        /// </summary>
        private static void Wait(Action<Handler> subscribe, Action start)
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            subscribe(o => done.Set());
            start();
            Assert.True(done.Wait(10000));
        }

        [Fact]
        public void QueriesOfAStructureAreLoggedWithTheDevicesNumber()
        {
            // Reads the Logger's private static buffer by reflection and clears it, so only lines
            // from this test are searched.
            List<string> log = (List<string>)typeof(Logger).GetField("_buffer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            log.Clear();
            this._mb.Logging = true;
            MemoryEntity<RecordStruct> record = new MemoryEntity<RecordStruct>("Запись", this._device, 0x100);

            Wait(h => record.AllReadOk += h, record.LoadStruct);
            this._mb.Logging = false;

            // A reply line must carry the device number 1 set in the constructor.
            Assert.Contains(log.ToArray(), line => line.StartsWith("Ответ\tНомер устройства:1 "));
        }

        [Fact]
        public void ReadsNestedStructureInSlotsAndWritesItBack()
        {
            // Sixteen words in NestedStruct's order: first; the record's code and its int as low
            // then high word; three array words; two reserve words; two records of three words
            // each; and the last short. The last word, 0xFFFE, reads back as -2.
            ushort[] image = { 1, 2, 0x5678, 0x1234, 3, 4, 5, 0xAAAA, 0xBBBB, 6, 7, 0, 8, 9, 0, 0xFFFE };
            image.CopyTo(this._slave.Memory.Words, 0x1000);
            // Sixteen words at up to five per slot need four slots.
            MemoryEntity<NestedStruct> entity = new MemoryEntity<NestedStruct>("Тест", this._device, 0x1000, 5);
            Assert.Equal(4, entity.Slots.Count);

            Wait(h => entity.AllReadOk += h, entity.LoadStruct);
            NestedStruct value = entity.Value;
            Assert.Equal(1, value.First);
            Assert.Equal(2, value.Record.Code);
            Assert.Equal(0x12345678, value.Record.Value);
            Assert.Equal(new ushort[] { 3, 4, 5 }, value.Array);
            Assert.Equal(6, value.Records[0].Code);
            Assert.Equal(7, value.Records[0].Value);
            Assert.Equal(9, value.Records[1].Value);
            Assert.Equal(-2, value.Last);

            // Value -1 is written as two 0xFFFF words at offsets 2 and 3. Records[1].Code lands at
            // offset 12 and Last at offset 15; the offsets are 1 + 3 + 3 + 2 + 3 = 12 and 12 + 3 =
            // 15.
            value.Record.Value = -1;
            value.Records[1].Code = 0x42;
            value.Last = 100;
            // Offset 7 is the first reserve word. Zeroing it in the slave means the 0xAAAA
            // asserted after the write can only have come from the entity.
            this._slave.Memory.Words[0x1007] = 0;
            Wait(h => entity.AllWriteOk += h, () => entity.SaveStruct());
            // The reserve block keeps its room and its words as read; later fields stay in place.
            Assert.Equal(new ushort[] { 1, 2, 0xFFFF, 0xFFFF, 3, 4, 5, 0xAAAA, 0xBBBB, 6, 7, 0, 0x42, 9, 0, 100 },
                this._slave.Memory.Words.Skip(0x1000).Take(16).ToArray());
        }

        [Fact]
        public void FailedReadRaisesAllReadFail()
        {
            // 130 words with a slot size of 1024 ask for more than one Modbus read can carry. The
            // test expects AllReadFail and never AllReadOk.
            MemoryEntity<LongStruct> entity = new MemoryEntity<LongStruct>("Длинная", this._device, 0x2000, 1024);
            bool ok = false;
            entity.AllReadOk += o => ok = true;
            Wait(h => entity.AllReadFail += h, entity.LoadStruct);
            Assert.False(ok);
        }

        [Fact]
        public void RecordIsReadAgainFromItsOwnReadHandler()
        {
            // A journal reads record after record through one entity, each read started by the last.
            MemoryEntity<OneWordStruct> entity = new MemoryEntity<OneWordStruct>("Запись журнала", this._device, 0x20, 64);
            int reads = 0;
            ManualResetEventSlim done = new ManualResetEventSlim();
            entity.AllReadOk += o =>
            {
                // The handler raises the slave's word before starting the next read. A final value
                // of 2 after three reads shows each read fetched the word anew.
                this._slave.Memory.Words[0x20]++;
                if (++reads < 3)
                {
                    entity.LoadStruct();
                }
                else
                {
                    done.Set();
                }
            };
            entity.LoadStruct();
            Assert.True(done.Wait(10000));
            Assert.Equal(2, entity.Value.Word);
        }

        [Fact]
        public void HandlerForTheSameActionUnsubscribes()
        {
            int calls = 0;
            Action count = () => calls++;
            MemoryEntity<OneWordStruct> entity = new MemoryEntity<OneWordStruct>("Слово", this._device, 0x10, 64);
            // Two calls build two handler objects for one Action. The test expects removing the
            // second to take off the first, so calls stays 0 after a completed read.
            entity.AllReadOk += HandlerHelper.CreateReadArrayHandler(count);
            entity.AllReadOk -= HandlerHelper.CreateReadArrayHandler(count);
            // Wait subscribes its own handler after the removal, so the read still completes and
            // the test does not time out.
            Wait(h => entity.AllReadOk += h, entity.LoadStruct);
            Assert.Equal(0, calls);
        }
    }
}
