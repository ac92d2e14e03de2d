/*
 * Maps a device structure to a flat array of 16-bit words and back by reflection over its [Layout]
 * fields. The field list of each type is built once and cached in Layouts. The constructor uses it
 * to create nested structures and arrays. InitStruct walks it through Load and ReadItem with one
 * shared offset, and GetValues walks it through Save and WriteItem, so reading and writing see the
 * same order and sizes. GetSize, GetStructInfo and GetSlots all come from the written image;
 * GetSlots splits an address range into pieces no longer than slotLen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using SYREDOR.Devices.StructHelperClasses;
using SYREDOR.Devices.StructHelperClasses.Interfaces;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Основа структур памяти устройства. Образ в словах строится из полей [Layout] типа объекта
    /// в порядке индексов: ushort и short - слово, int - два слова (младшее первым), вложенная структура -
    /// её образ, массив - Count элементов подряд. Поля Ignore занимают своё место в образе.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(RussianExpandableObjectConverter))]
    public class StructBase : IStruct, IStructInit
    {
        /// <summary>
        /// Keyed by runtime type, so every instance of a type shares one field list and reflection
        /// runs once per type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, LayoutField[]> Layouts = new ConcurrentDictionary<Type, LayoutField[]>();

        private static readonly ConcurrentDictionary<Type, Dictionary<int, PropertyInfo>> BindingProperties = new ConcurrentDictionary<Type, Dictionary<int, PropertyInfo>>();

        public StructBase()
        {
            // Derived field initializers have already run, so a field given a value by an
            // initializer is kept; only nested structures and arrays can be null here, because
            // value-type fields are boxed and never read as null.
            foreach (LayoutField field in GetLayout(this.GetType()))
            {
                if (field.Info.GetValue(this) == null)
                {
                    field.Info.SetValue(this, field.Create());
                }
            }
        }

        /// <summary>
        /// Свойства с [BindingProperty] в порядке их номеров; ключ - номер.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Dictionary<int, PropertyInfo> Properties => BindingProperties.GetOrAdd(this.GetType(), GetBindingProperties);

        public virtual void InitStruct(byte[] array)
        {
            // The offset is shared by the whole walk, nested structures included; missing trailing
            // words read as 0 (see Word), and surplus words are ignored.
            int offset = 0;
            this.Load(Common.TOWORDS(array, false), ref offset);
        }

        public virtual ushort[] GetValues()
        {
            List<ushort> words = new List<ushort>();
            this.Save(words);
            return words.ToArray();
        }

        /// <summary>
        /// The copy goes through the word image, so only [Layout] fields carry over. T needs a
        /// public parameterless constructor, and if T differs from this object's type, the same
        /// words are read under T's layout.
        /// </summary>
        public T Clone<T>() where T : StructBase
        {
            T clone = Activator.CreateInstance<T>();
            clone.InitStruct(Common.TOBYTES(this.GetValues(), false));
            return clone;
        }

        /// <summary>
        /// Размер образа в словах
        /// </summary>
        public int GetSize()
        {
            // Builds the whole image only to count it; a structure with no Layout fields has size
            // 0.
            return this.GetValues().Length;
        }

        public virtual StructInfo GetStructInfo(int slotLen)
        {
            StructInfo info = new StructInfo();
            // FullSize holds at most 65535 words. Example: an OscPage is 1024 words, so SlotsArray
            // is true for slotLen 64 and false for slotLen 2048.
            info.FullSize = (ushort)this.GetSize();
            info.SlotsArray = info.FullSize > slotLen;
            return info;
        }

        /// <summary>
        /// The result is either a single Device.slot spanning start to start + size, or an array of
        /// them, so callers must check which one they got.
        /// </summary>
        public virtual object GetSlots(ushort start, bool slotArray, int slotLen)
        {
            int size = this.GetSize();
            if (!slotArray)
            {
                return new Device.slot(start, (ushort)(start + size));
            }

            return SplitSlots(start, size, slotLen).ToArray();
        }

        internal static List<Device.slot> SplitSlots(ushort start, int size, int slotLen)
        {
            List<Device.slot> slots = new List<Device.slot>();
            // Example: start 0x1000, size 150, slotLen 64 gives (0x1000, 0x1040), (0x1040, 0x1080)
            // and (0x1080, 0x1096), the last slot holding the 22 remaining words; size 0 gives an
            // empty list.
            for (int done = 0; done < size; done += slotLen)
            {
                int len = Math.Min(slotLen, size - done);
                slots.Add(new Device.slot((ushort)(start + done), (ushort)(start + done + len)));
            }

            return slots;
        }

        private void Load(ushort[] words, ref int offset)
        {
            foreach (LayoutField field in GetLayout(this.GetType()))
            {
                // Arrays are filled in place, item by item, up to the existing array's own length;
                // nested-structure items already present are reloaded rather than replaced.
                if (field.Count > 0)
                {
                    // The ?? covers a field set to null after construction.
                    Array array = (Array)field.Info.GetValue(this) ?? (Array)field.Create();
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(ReadItem(words, ref offset, field.ItemType, array.GetValue(i)), i);
                    }
                    field.Info.SetValue(this, array);
                }
                else
                {
                    // Passing the current value lets a nested structure held by the field reload
                    // in place and keep its identity.
                    field.Info.SetValue(this, ReadItem(words, ref offset, field.ItemType, field.Info.GetValue(this)));
                }
            }
        }

        private void Save(List<ushort> words)
        {
            foreach (LayoutField field in GetLayout(this.GetType()))
            {
                object value = field.Info.GetValue(this);
                if (field.Count > 0)
                {
                    Array array = (Array)value;
                    // Exactly Count items are written whatever the array holds. A null or short
                    // array gives zero items (or a zero block of a nested structure's size), and
                    // extra items are dropped, so the image size stays fixed.
                    for (int i = 0; i < field.Count; i++)
                    {
                        WriteItem(words, field.ItemType, array != null && i < array.Length ? array.GetValue(i) : null);
                    }
                }
                else
                {
                    WriteItem(words, field.ItemType, value);
                }
            }
        }

        private static object ReadItem(ushort[] words, ref int offset, Type type, object current)
        {
            if (typeof(StructBase).IsAssignableFrom(type))
            {
                // The true argument allows a non-public parameterless constructor.
                StructBase item = (StructBase)current ?? (StructBase)Activator.CreateInstance(type, true);
                item.Load(words, ref offset);
                return item;
            }

            // The low word comes first: words 0x5678 and 0x1234 give 0x12345678 for int or uint.
            uint value = Word(words, offset++);
            if (SizeOf(type) == 2)
            {
                value |= (uint)Word(words, offset++) << 16;
                // unchecked keeps the bits, so 0xFFFFFFFF becomes -1 for int.
                return type == typeof(int) ? (object)unchecked((int)value) : value;
            }

            // For short, 0xFFFF becomes -1; ushort and other one-word types go through
            // Convert.ChangeType from the uint.
            return type == typeof(short) ? unchecked((short)value) : Convert.ChangeType(value, type);
        }

        private static void WriteItem(List<ushort> words, Type type, object value)
        {
            if (typeof(StructBase).IsAssignableFrom(type))
            {
                // A null nested structure still takes its full size in zero words, so the
                // following fields keep their offsets.
                words.AddRange(value != null ? ((StructBase)value).GetValues() : new ushort[SizeOf(type)]);
                return;
            }

            // Widening to long keeps the sign, and each cast keeps the low 16 bits, so short -1
            // writes 0xFFFF and int -1 writes 0xFFFF, 0xFFFF.
            long number = value == null ? 0 : Convert.ToInt64(value);
            words.Add(unchecked((ushort)number));
            if (SizeOf(type) == 2)
            {
                words.Add(unchecked((ushort)(number >> 16)));
            }
        }

        private static ushort Word(ushort[] words, int index)
        {
            // Reading past the end gives 0 instead of throwing, so short input leaves the trailing
            // fields zero.
            return index < words.Length ? words[index] : (ushort)0;
        }

        private static int SizeOf(Type type)
        {
            if (typeof(StructBase).IsAssignableFrom(type))
            {
                // A nested structure's size is the sum of its field sizes, taken from its own
                // cached layout.
                return GetLayout(type).Sum(f => f.Size);
            }

            // int and uint take two words; every other type counts as one.
            return type == typeof(int) || type == typeof(uint) ? 2 : 1;
        }

        /// <summary>
        /// Поля [Layout] самого производного типа, который их объявляет (поля базового класса,
        /// объявленные заново в наследнике, берутся из наследника).
        /// </summary>
        private static LayoutField[] GetLayout(Type type)
        {
            return Layouts.GetOrAdd(type, t =>
            {
                // Example: LogicProgramSignals and its base SomeStruct declare no Layout fields,
                // so the walk reaches StructBase and the layout is empty. Fields are ordered by
                // Index only, so indices 0 and 5 still sit in adjacent words.
                for (; t != null && t != typeof(StructBase); t = t.BaseType)
                {
                    LayoutField[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Select(f => new { Field = f, Layout = f.GetCustomAttribute<LayoutAttribute>() })
                        .Where(f => f.Layout != null)
                        .OrderBy(f => f.Layout.Index)
                        .Select(f => new LayoutField(f.Field, f.Layout))
                        .ToArray();
                    if (fields.Length != 0)
                    {
                        return fields;
                    }
                }

                return new LayoutField[0];
            });
        }

        private static Dictionary<int, PropertyInfo> GetBindingProperties(Type type)
        {
            SortedDictionary<int, PropertyInfo> properties = new SortedDictionary<int, PropertyInfo>();
            // Searching from the most derived type upward, the first public property found for a
            // number wins, so a derived class overrides a base property that has the same number.
            for (Type t = type; t != null && t != typeof(StructBase); t = t.BaseType)
            {
                foreach (PropertyInfo property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    BindingPropertyAttribute binding = property.GetCustomAttribute<BindingPropertyAttribute>();
                    if (binding != null && !properties.ContainsKey(binding.Index))
                    {
                        properties.Add(binding.Index, property);
                    }
                }
            }

            // Copied from the sorted dictionary, so entries are added in ascending number order.
            return properties.ToDictionary(p => p.Key, p => p.Value);
        }

        private class LayoutField
        {
            public LayoutField(FieldInfo info, LayoutAttribute layout)
            {
                this.Info = info;
                // The attribute's Count is used only for array fields. Size treats a non-array as
                // one item: a ushort[] with Count 1024 is 1024 words, and an int field is 2.
                this.Count = info.FieldType.IsArray ? layout.Count : 0;
                this.ItemType = info.FieldType.IsArray ? info.FieldType.GetElementType() : info.FieldType;
                this.Size = Math.Max(this.Count, 1) * SizeOf(this.ItemType);
            }

            public FieldInfo Info { get; }

            public Type ItemType { get; }

            public int Count { get; }

            public int Size { get; }

            public object Create()
            {
                bool isStruct = typeof(StructBase).IsAssignableFrom(this.ItemType);
                // A plain non-array field gets null; the constructor never needs this, since such
                // fields are never null.
                if (!this.Info.FieldType.IsArray)
                {
                    return isStruct ? Activator.CreateInstance(this.ItemType, true) : null;
                }

                // Plain-element arrays stay zero-filled; nested-structure arrays get a fresh
                // instance for each element, so Load and Save find no null items.
                Array array = Array.CreateInstance(this.ItemType, this.Count);
                for (int i = 0; isStruct && i < this.Count; i++)
                {
                    array.SetValue(Activator.CreateInstance(this.ItemType, true), i);
                }

                return array;
            }
        }
    }
}
