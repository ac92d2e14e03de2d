/*
 * Binds a structure of type T to a range of device addresses, splits it into slots, and reads or
 * writes those slots through the device's Modbus queue. Load and Save subscribe to the Modbus
 * CompleteExchange event and record each slot's query name in _queries. OnCompleteExchange maps
 * each finished query back to its slot by device and name, then passes it to OnRead or OnWrite.
 * Each slot raises its own per-slot event and can set a sticky failure flag. The last slot's
 * completion raises the All... event, and a successful read joins the slot words into Values and
 * rebuilds Value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SYREDOR.Devices.StructHelperClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.Devices.MemoryEntityClasses
{
    /// <summary>
    /// Структура T, привязанная к адресу устройства: читается и пишется слотами через Modbus устройства.
    /// События ReadOk/ReadFail/WriteOk/WriteFail приходят на каждый слот, All... - после последнего слота.
    /// </summary>
    public class MemoryEntity<T> where T : StructBase
    {
        private readonly string _name;

        private readonly Device _device;

        private readonly int _slotLen;

        private ushort _startAddress;

        private Modbus _mb;

        /// <summary>
        /// Set by any failed read slot in the current round and cleared when the last slot reports,
        /// so one bad slot makes the whole round end in AllReadFail.
        /// </summary>
        private bool _readFailed;

        private bool _writeFailed;

        /// <summary>
        /// Checked after every fully assembled read; when it returns true the cyclic queries are
        /// removed.
        /// </summary>
        private Func<T, bool> _stopCondition;

        /// <summary>
        /// Запросы в очереди Modbus: имя -> (номер слота, запись)
        /// </summary>
        private readonly Dictionary<string, Tuple<int, bool>> _queries = new Dictionary<string, Tuple<int, bool>>();

        /// <summary>
        /// Makes each one-shot query name unique; it is incremented with Interlocked, so calls made
        /// at the same time still get different numbers.
        /// </summary>
        private int _sequence;

        public MemoryEntity(string name, Device device, ushort start, int slotLen = 64)
        {
            this._name = name;
            this._device = device;
            this._slotLen = slotLen;
            // Value must exist before StartAddress is set, because the setter asks it for its size
            // and its slots.
            this.Value = Activator.CreateInstance<T>();
            this.StartAddress = start;
        }

        public event Handler ReadOk;

        public event Handler ReadFail;

        public event Handler WriteOk;

        public event Handler WriteFail;

        public event Handler AllReadOk;

        public event Handler AllReadFail;

        public event Handler AllWriteOk;

        public event Handler AllWriteFail;

        public T Value { get; set; }

        /// <summary>
        /// Слова всех слотов подряд, как прочитаны последними
        /// </summary>
        public ushort[] Values { get; set; }

        public List<Device.slot> Slots { get; set; }

        public string DeviceVersion => this._device.DeviceVersion;

        /// <summary>
        /// Начальный адрес; при смене слоты строятся заново по размеру структуры.
        /// </summary>
        public ushort StartAddress
        {
            get { return this._startAddress; }
            set
            {
                this._startAddress = value;
                StructInfo info = this.Value.GetStructInfo(this._slotLen);
                // Values starts as zeros of the full size; a later read reuses this array when the
                // slot sizes add up to the same length.
                this.Values = new ushort[info.FullSize];
                this.Slots = new List<Device.slot>();
                if (info.FullSize == 0)
                {
                    // A structure of size zero keeps an empty slot list, which Load and Save
                    // report as immediate success.
                    return;
                }

                // GetSlots returns either one slot or an array, depending on SlotsArray, so both
                // shapes are added to the same list.
                object slots = this.Value.GetSlots(value, info.SlotsArray, this._slotLen);
                if (slots is Device.slot[] array)
                {
                    this.Slots.AddRange(array);
                }
                else
                {
                    this.Slots.Add((Device.slot)slots);
                }
            }
        }

        public void LoadStruct()
        {
            this.Load((s, name) => this._device.LoadSlot(this._device.DeviceNumber, s, name, this._device), false);
        }

        public void LoadStruct(TimeSpan span)
        {
            this.Load((s, name) => this._device.LoadSlot(this._device.DeviceNumber, s, name, this._device, span), false);
        }

        public void LoadStructCycle(TimeSpan span = default(TimeSpan))
        {
            // cycle is true, so the query names carry no sequence number and stay in _queries
            // after each exchange.
            this.Load((s, name) => this._device.LoadSlotCycle(this._device.DeviceNumber, s, name, span, 10, this._device), true);
        }

        /// <summary>
        /// Читает структуру циклически, пока после чтения не выполнится условие stop.
        /// </summary>
        public void LoadStructCycleWhile(Func<T, bool> stop)
        {
            // The condition is stored before queuing, so it is already in place when the first
            // round completes.
            this._stopCondition = stop;
            this.LoadStructCycle();
        }

        public void SaveStruct(TimeSpan span = default(TimeSpan))
        {
            this.Save((s, name) => this._device.SaveSlot(this._device.DeviceNumber, s, name, this._device, span));
        }

        public void SaveStruct6()
        {
            this.Save((s, name) => this._device.SaveSlot6(this._device.DeviceNumber, s, name, this._device));
        }

        public void SaveStruct5()
        {
            this.Save((s, name) => this._device.SaveSlot5(this._device.DeviceNumber, s, name, this._device));
        }

        public void RemoveStructQueries()
        {
            this._stopCondition = null;
            List<string> names;
            // Names are copied and cleared under the lock and removed from Modbus outside it, so
            // the exchange handler, which also locks _queries, is not held up by the queue calls.
            lock (this._queries)
            {
                names = new List<string>(this._queries.Keys);
                this._queries.Clear();
            }
            foreach (string name in names)
            {
                this._device.MB?.RemoveQuery(name);
            }
            // The failure flags are reset so that a later round does not inherit a failure from a
            // cancelled one.
            this._readFailed = false;
            this._writeFailed = false;
        }

        private void Load(Action<Device.slot, string> load, bool cycle)
        {
            // A structure of no words has nothing to read: it is read at once
            if (this.Slots.Count == 0)
            {
                this.AllReadOk?.Invoke(this);
                return;
            }
            this.Subscribe();
            this.Queue(load, false, cycle);
        }

        /// <summary>
        /// Ставит запрос на каждый слот. Имя несёт номер устройства, а разовый запрос - ещё и свой номер:
        /// Modbus не ставит в очередь запрос, имя которого уже в очереди (в том числе только что выполненный).
        /// </summary>
        private void Queue(Action<Device.slot, string> queue, bool write, bool cycle)
        {
            // For example, name "Cfg", device 3, slot 1, and the second one-shot write give "Cfg
            // №3 [1] запись (2)"; a cyclic read of the same slot is just "Cfg №3 [1]".
            string suffix = (write ? " запись" : string.Empty) + (cycle ? string.Empty : " (" + Interlocked.Increment(ref this._sequence) + ")");
            for (int i = 0; i < this.Slots.Count; i++)
            {
                string name = this._name + " №" + this._device.DeviceNumber + " [" + i + "]" + suffix;
                lock (this._queries)
                {
                    // The name is registered before the query is queued, so a completion raised at
                    // once still finds it; a repeated name overwrites its earlier entry.
                    this._queries[name] = Tuple.Create(i, write);
                }
                queue(this.Slots[i], name);
            }
        }

        private void Save(Action<Device.slot, string> save)
        {
            if (this.Slots.Count == 0)
            {
                this.AllWriteOk?.Invoke(this);
                return;
            }
            this.Subscribe();
            ushort[] values = this.Value.GetValues();
            int offset = 0;
            foreach (Device.slot s in this.Slots)
            {
                // Copies the structure's words into the slot buffers in order. With 100 words and
                // two 64-word slots, the first slot gets 64 words and the second gets 36, and its
                // last 28 words keep their old content; extra structure words are ignored.
                Array.Copy(values, Math.Min(offset, values.Length), s.Value, 0, Math.Max(0, Math.Min(s.Value.Length, values.Length - offset)));
                offset += s.Value.Length;
            }

            this.Queue(save, true, false);
        }

        /// <summary>
        /// Подписывается на обмен текущего Modbus устройства (он может смениться после создания).
        /// </summary>
        private void Subscribe()
        {
            Modbus mb = this._device.MB;
            if (mb == this._mb)
            {
                return;
            }

            if (this._mb != null)
            {
                // Detaching from the previous Modbus keeps its exchanges from still reaching this
                // entity after the device's connection changed.
                this._mb.CompleteExchange -= this.OnCompleteExchange;
            }
            this._mb = mb;
            if (mb != null)
            {
                mb.CompleteExchange += this.OnCompleteExchange;
            }
        }

        private void OnCompleteExchange(object sender, Query query)
        {
            // Запрос несёт устройство (журнал обмена пишет его номер, порт и подпись); свои запросы сущность узнаёт по имени
            if (query.deviceObj != this._device)
            {
                return;
            }

            Tuple<int, bool> slot;
            lock (this._queries)
            {
                if (!this._queries.TryGetValue(query.name, out slot))
                {
                    return;
                }
                // One-shot queries are forgotten once they complete; cyclic ones stay so that each
                // repetition still matches.
                if (!query.bCycle)
                {
                    this._queries.Remove(query.name);
                }
            }

            // A slot index past the current list, as after StartAddress rebuilt fewer slots, is
            // ignored.
            if (slot.Item1 >= this.Slots.Count)
            {
                return;
            }
            if (slot.Item2)
            {
                this.OnWrite(query, slot.Item1);
            }
            else
            {
                this.OnRead(query, slot.Item1);
            }
        }

        private void OnRead(Query query, int index)
        {
            if (query.fail == 0)
            {
                // Each slot keeps its words until the last slot completes and they are joined.
                this.Slots[index].Value = Common.TOWORDS(query.readBuffer, true);
                this.Slots[index].Loaded = true;
                this.ReadOk?.Invoke(this);
            }
            else
            {
                this._readFailed = true;
                this.ReadFail?.Invoke(this);
            }

            // Запросы слотов выполняются по порядку, поэтому последний слот завершает чтение.
            if (index != this.Slots.Count - 1)
            {
                return;
            }

            if (this._readFailed)
            {
                this._readFailed = false;
                this.AllReadFail?.Invoke(this);
                return;
            }

            int size = 0;
            this.Slots.ForEach(s => size += s.Value.Length);
            // The Values array is reused when the total size matches, otherwise a new one is made.
            // For example, slots of 64 and 36 words give 100 words, copied at offsets 0 and 64.
            ushort[] values = this.Values != null && this.Values.Length == size ? this.Values : new ushort[size];
            int offset = 0;
            foreach (Device.slot s in this.Slots)
            {
                Array.Copy(s.Value, 0, values, offset, s.Value.Length);
                offset += s.Value.Length;
            }
            this.Values = values;
            // The structure is rebuilt from the joined words, converted back to bytes.
            this.Value.InitStruct(Common.TOBYTES(values, false));
            this.AllReadOk?.Invoke(this);
            // The stop condition is checked after AllReadOk, so subscribers see the final value
            // before the cyclic queries are removed.
            if (this._stopCondition != null && this._stopCondition(this.Value))
            {
                this.RemoveStructQueries();
            }
        }

        private void OnWrite(Query query, int index)
        {
            if (query.fail == 0)
            {
                this.WriteOk?.Invoke(this);
            }
            else
            {
                this._writeFailed = true;
                this.WriteFail?.Invoke(this);
            }

            if (index != this.Slots.Count - 1)
            {
                return;
            }

            // Writes use the same sticky flag as reads: any failed slot in the round ends it with
            // AllWriteFail, and the flag is cleared for the next round.
            if (this._writeFailed)
            {
                this._writeFailed = false;
                this.AllWriteFail?.Invoke(this);
            }
            else
            {
                this.AllWriteOk?.Invoke(this);
            }
        }
    }
}
