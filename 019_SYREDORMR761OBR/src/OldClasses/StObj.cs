/*
 * Reads and writes one register block of a device as a list of slots, and each slot is exchanged
 * as its own Modbus query named from the query prefix and the slot position. The load methods
 * register one query per slot and set the mode to reading. SaveStruckt splits the structure's
 * words across the slots, sends them and sets the mode to writing. Each completed exchange whose
 * name belongs to this object reaches _mb_CompleteExchange, which raises the per-slot read or
 * write events for the current mode. The constructor hooks those events to private handlers that
 * count slots and, after the last slot, raise one group event and reset the mode.
 */
using System;
using System.Collections.Generic;
using SYREDOR.Devices;
using SYREDOR.Devices.StructHelperClasses.Interfaces;
using SYREDOR.MBServer;
using Unicon.Common.Connection;

namespace SYREDOR.MR761Obr.OldClasses
{
    public class StObj : Device
    {
        /// <summary>
        /// Prefix of each slot query name; slot i is registered as this prefix plus "_" plus i.
        /// </summary>
        private string _queryName;
        /// <summary>
        /// Query names in slot order, built by the load methods; SaveStruckt and
        /// RemoveStrucktQuerys reuse them, so a load has to come first.
        /// </summary>
        private List<string> _slotNames;
        private byte _deviceNumber;
        /// <summary>
        /// Word offset in _values where the next read slot's data is copied; it goes back to 0
        /// after the last slot.
        /// </summary>
        private int _valuesIndex = 0;
        private ushort _startAddr;
        private ushort _endAddr;
        /// <summary>
        /// Count of slots finished in the current read or write round, also used as the position of
        /// the slot that the next completion is taken to belong to.
        /// </summary>
        private int _slotIndex = 0;
        private object _structObj;
        /// <summary>
        /// Buffer for the whole group; reads copy into it, so it needs room for the words of all
        /// slots before reading, while SaveStruckt replaces it with the structure's words.
        /// </summary>
        private ushort[] _values;
        private List<slot> _slots;
        /// <summary>
        /// These stay true until a slot fails in a round, and the handlers set them back to true
        /// when the round ends.
        /// </summary>
        private bool _allReadOk = true;
        private bool _allWriteOk = true;
        /// <summary>
        /// Selects which events a completed exchange raises: Read, Write, or none between rounds.
        /// </summary>
        private RW status = RW.NONE;

        public override Modbus MB
        {
            get { return mb; }
            // Only the new object is subscribed here; nothing is removed from an object set
            // earlier.
            set
            {
                mb = value;
                if (mb != null)
                {
                    mb.CompleteExchange += _mb_CompleteExchange;
                }
            }
        }

        public byte DeviceNum
        {
            set { _deviceNumber = value; }
        }

        // Начальный адрес чтения группы слотов
        public ushort StartAddr
        {
            get { return _startAddr; }
            set { _startAddr = value; }
        }

        // Конечный адрес чтения группы слотов
        public ushort EndAddr
        {
            get { return _endAddr; }
            set { _endAddr = value; }
        }

        public int SlotIndex
        {
            get { return _slotIndex; }
            set { _slotIndex = value; }
        }

        public object StructObj
        {
            get { return _structObj; }
            set { _structObj = value; }
        }

        public ushort[] Values
        {
            get { return _values; }
            set { _values = value; }
        }

        public List<slot> Slots
        {
            get { return _slots; }
            set { _slots = value; }
        }
        /// <summary>
        /// Чтение производится
        /// <see cref="StartAddr"/> - <see cref="EndAddr"></see>
        /// Можно расширить до любого массива. Обработчики событий вызываются, когда чтение всех слотов завершено
        /// </summary>
        /// <param name="queryName">Название запроса</param>
        /// <param name="mb">Обьект Modbus</param>
        public StObj(string queryName, Modbus mb)
        {
            _queryName = queryName;
            MB = mb;
            // These are subscribed in the constructor, before any outside code can subscribe, so
            // the slot counting runs ahead of outside subscribers of the per-slot events.
            ReadOk += StObj_ReadOk;
            ReadFail += StObj_ReadFail;
            WriteOk += StObj_WriteOk;
            WriteFail += StObj_WriteFail;
        }

        public event Handler ReadOk;
        public event Handler ReadFail;
        public event Handler WriteOk;
        public event Handler WriteFail;
        public event Handler AllReadOk;
        public event Action AllReadFail;
        public event Action AllWriteOk;
        public event Action AllWriteFail;

        #region [Функции записи]

        /// <summary>
        /// Marks the round as failed and counts the slot; after the last slot it resets the counter
        /// and flag and raises AllWriteFail.
        /// </summary>
        private void StObj_WriteFail(object sender)
        {
            _allWriteOk = false;
            _slotIndex++;
            if (_slotIndex < _slots.Count) return;
            _slotIndex = 0;
            _allWriteOk = true;
            AllWriteFail?.Invoke();
            status = RW.NONE;
        }

        /// <summary>
        /// Counts the slot; after the last one AllWriteOk is raised only if no slot failed in the
        /// round, otherwise AllWriteFail, and the flag is saved and reset before either event is
        /// raised.
        /// </summary>
        private void StObj_WriteOk(object sender)
        {
            SlotIndex++;
            if (SlotIndex >= Slots.Count)
            {
                SlotIndex = 0;
                bool allWriteOk = _allWriteOk;
                _allWriteOk = true;
                if (allWriteOk)
                {
                    if (AllWriteOk != null) AllWriteOk();
                }
                else
                {
                    if (AllWriteFail != null) AllWriteFail();
                }
                status = RW.NONE;
            }
        }

        #endregion [Функции записи]

        #region [Функции чтения]

        private void StObj_ReadFail(object sender)
        {
            _allReadOk = false;
            // The failed slot keeps its place in _values, so the next slot lands at its own offset.
            _valuesIndex += _slots[_slotIndex].Size;
            _slotIndex++;
            // After the last slot the counters and the flag go back to their start and AllReadFail
            // is raised once for the whole group.
            if (_slotIndex < _slots.Count) return;
            _slotIndex = 0;
            _valuesIndex = 0;
            _allReadOk = true;
            AllReadFail?.Invoke();
            status = RW.NONE;
        }

        private void StObj_ReadOk(object sender)
        {
            // The data of the slot at the counted position goes to the current offset; with slots
            // of 4 and 9 words, the first lands at 0..3 and the second at 4..12.
            Array.ConstrainedCopy(_slots[_slotIndex].Value, 0, _values, _valuesIndex, _slots[_slotIndex].Value.Length);
            if (_slotIndex < _slots.Count)
            {
                _valuesIndex += _slots[_slotIndex].Value.Length;
            }
            _slotIndex++;
            // Once every slot is counted, both counters go back to 0 before the structure and the
            // group events are served.
            if (_slotIndex < _slots.Count) return;
            _slotIndex = 0;
            _valuesIndex = 0;
            if (_structObj != null)
            {
                ((IStructInit) _structObj).InitStruct(Common.TOBYTES(_values, false));
            }

            // The round can end in this handler only if its last slot succeeded; if an earlier
            // slot failed, the flag sends it to AllReadFail here.
            if (_allReadOk)
            {
                if (AllReadOk != null)
                {
                    AllReadOk(this);
                }
                status = RW.NONE;
            }
            else
            {
                if (AllReadFail != null)
                {
                    AllReadFail();
                }
                _allReadOk = true;
                status = RW.NONE;
            }
        }

        #endregion [Функции чтения]

        /// <summary>
        /// Registers one read query per slot through LoadSlot and switches the mode to reading, so
        /// completions go to the read handlers.
        /// </summary>
        public void LoadStruckt(object deviceObj)
        {
            status = RW.Read;
            _slotNames = new List<string>();
            for (int i = 0; i < _slots.Count; i++)
            {
                _slotNames.Add(_queryName + "_" + i);
                LoadSlot(_deviceNumber, _slots[i], _queryName + "_" + i, deviceObj);
            }
        }
        public void LoadStrucktCicle(object deviceObj)
        {
            status = RW.Read;
            _slotNames = new List<string>();
            for (int i = 0; i < _slots.Count; i++)
            {
                _slotNames.Add(_queryName + "_" + i);
                // new TimeSpan(10) is ten ticks, which is one microsecond.
                LoadSlotCycle(_deviceNumber, _slots[i], _queryName + "_" + i, new TimeSpan(10), 10, deviceObj);
            }
        }

        /// <summary>
        /// Does nothing before a load has created the names; otherwise it removes queries by name
        /// for as many slots as _slots holds now.
        /// </summary>
        public void RemoveStrucktQuerys()
        {
            if (_slotNames == null) return;
            for (int i = 0; i < _slots.Count; i++)
            {
                MB.RemoveQuery(_slotNames[i]);
            }
        }

        public void SaveStruckt()
        {
            status = RW.Write;
            // The structure has to be set and implement IStructInit; its words become the buffer
            // and are cut into consecutive slot-sized pieces, each slot taking the words after
            // those of the slots before it.
            _values = ((IStructInit)_structObj).GetValues();
            int startIndex = 0;
            for (int i = 0; i < _slots.Count; i++)
            {
                Array.ConstrainedCopy(_values, startIndex, _slots[i].Value, 0, _slots[i].Value.Length);
                startIndex += _slots[i].Value.Length;
            }

            // Uses the names from the last load, so a load has to have run with the same slots.
            for (int i = 0; i < _slots.Count; i++)
            {
                SaveSlot(_deviceNumber, _slots[i], _slotNames[i], null, new TimeSpan());
            }
        }

        /// <summary>
        /// Обновляет значения startAddr, endAddr, slot и запросы к ним
        /// </summary>
        public bool RefreshQuerysSlot(ushort startAddr)
        {
            bool returnBool = false;
            // The sum is computed as int, so it cannot wrap; the largest accepted start is 65526,
            // giving an end of 65534.
            if (startAddr + 8 < 65535)
            {
                // The group is replaced by one slot from startAddr to startAddr + 8, so a start of
                // 100 gives 100..108.
                _slots = new List<slot>();
                _startAddr = startAddr;
                _endAddr = (ushort)(_startAddr + 8);
                slot slot = new slot(_startAddr, _endAddr);
                _slots.Add(slot);
                // This runs after _slots is replaced, so removal goes over the new slot count, one
                // name, from the names of the last load; the cyclic load then makes the names
                // again with the same prefix.
                RemoveStrucktQuerys();
                LoadStrucktCicle(this);
                returnBool = true;
            }
            return returnBool;
        }

        private void _mb_CompleteExchange(object sender, Unicon.Common.Connection.Queries.Query query)
        {
            // Only queries named by this object's last load are handled here, and every exchange
            // still reaches the base handler at the end.
            if (_slotNames != null && _slotNames.Contains(query.name))
            {
                if (status == RW.Read)
                {
                    // The slot is found by the query's name, while the read handlers place data by
                    // their own counter.
                    slot slot = _slots[_slotNames.IndexOf(query.name)];
                    Raise(query, ReadOk, ReadFail, ref slot);
                }
                else if (status == RW.Write)
                {
                    // Any nonzero fail value counts as a failed write.
                    if (query.fail != 0)
                    {
                        if (WriteFail != null)
                        {
                            WriteFail(this);
                        }
                    }
                    else
                    {
                        if (WriteOk != null)
                        {
                            WriteOk(this);
                        }
                    }
                }
            }
            base.mb_CompleteExchange(sender, query);
        }
    }
}
