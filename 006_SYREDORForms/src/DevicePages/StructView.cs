/*
 * Turns a StructBase record into name/value text rows by reflection. GetNames and GetValues both
 * filter through GetProperties, so their arrays line up index by index, and GetRows zips them
 * together. A type with no shown properties falls back to the words of GetValues, named by their
 * position. Format renders each value and recurses into nested structures and collections. IsEmpty
 * decides whether a record counts as empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using SYREDOR.Devices.Structures;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Показ структуры строками "название - значение": её открытые свойства (подпись из DisplayName),
    /// а если их нет - слова её образа.
    /// </summary>
    public static class StructView
    {
        /// <summary>
        /// Excluded from the shown properties and read by IsEmpty instead.
        /// </summary>
        private const string EMPTY_PROPERTY = "IsEmpty";

        /// <summary>
        /// Открытые читаемые свойства экземпляра без индексаторов, кроме скрытых (Browsable(false)) и IsEmpty
        /// </summary>
        public static PropertyInfo[] GetProperties(Type type)
        {
            // A property without a Browsable attribute is shown.
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != EMPTY_PROPERTY
                            && (p.GetCustomAttribute<BrowsableAttribute>()?.Browsable ?? true))
                .ToArray();
        }

        public static string[] GetNames(Type type)
        {
            PropertyInfo[] properties = GetProperties(type);
            if (properties.Length == 0)
            {
                // The fallback needs a public parameterless constructor; for example a new
                // instance with 3 words gives "Слово 0", "Слово 1" and "Слово 2".
                return Enumerable.Range(0, ((StructBase)Activator.CreateInstance(type)).GetValues().Length)
                    .Select(i => "Слово " + i).ToArray();
            }

            return properties.Select(p => p.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? p.Name).ToArray();
        }

        public static string[] GetValues(StructBase value)
        {
            PropertyInfo[] properties = GetProperties(value.GetType());
            if (properties.Length == 0)
            {
                // Each word is shown as a plain decimal number.
                return value.GetValues().Select(w => w.ToString()).ToArray();
            }

            return properties.Select(p => Format(GetValue(p, value))).ToArray();
        }

        public static IEnumerable<(string Name, string Value)> GetRows(StructBase value)
        {
            // Zip stops at the shorter array, so words beyond the count taken from a new instance
            // get no row.
            return GetNames(value.GetType()).Zip(GetValues(value), (n, v) => (n, v));
        }

        /// <summary>
        /// Пустая запись: её свойство IsEmpty, а если его нет - все слова образа нулевые
        /// </summary>
        public static bool IsEmpty(StructBase value)
        {
            PropertyInfo isEmpty = value.GetType().GetProperty(EMPTY_PROPERTY, BindingFlags.Instance | BindingFlags.Public);
            // IsEmpty is used only when it is a bool; otherwise the word check decides.
            if (isEmpty != null && isEmpty.PropertyType == typeof(bool))
            {
                return (bool)isEmpty.GetValue(value);
            }

            // A record with no words counts as empty, because All is true for an empty sequence.
            return value.GetValues().All(w => w == 0);
        }

        public static string Format(object value)
        {
            // Case order matters: string, bool[] and StructBase are matched before IEnumerable,
            // which would otherwise catch them.
            switch (value)
            {
                case null:
                    return string.Empty;
                case bool flag:
                    return flag ? "Да" : "Нет";
                case bool[] bits:
                    // For example {true, false, true} gives "1 0 1".
                    return string.Join(" ", bits.Select(b => b ? "1" : "0"));
                case StructBase structure:
                    // A nested structure gives its rows on one line, such as "A = 1; B = 2".
                    return string.Join("; ", GetRows(structure).Select(r => r.Name + " = " + r.Value));
                case string text:
                    return text;
                case IEnumerable items:
                    return string.Join("; ", items.Cast<object>().Select(Format));
                default:
                    return Convert.ToString(value);
            }
        }

        /// <summary>
        /// Ошибка свойства показывается в его ячейке, а не прерывает показ
        /// </summary>
        private static object GetValue(PropertyInfo property, object target)
        {
            try
            {
                return property.GetValue(target);
            }
            catch (TargetInvocationException e)
            {
                // A null inner message becomes an empty string in Format.
                return e.InnerException?.Message;
            }
        }
    }
}
