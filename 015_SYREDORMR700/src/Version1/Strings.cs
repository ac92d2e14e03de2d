using System.Collections.Generic;
using System.ComponentModel;

namespace SYREDOR.MR700.Version1
{
    /// <summary>
    /// Коэффициент уставки. Each value is the one its name states; K_Undefine is the "25 кА" case
    /// that Measuring resolves itself.
    /// </summary>
    public enum ConstraintKoefficient
    {
        K_25600 = 25600,
        K_4000 = 4000,
        K_4001 = 4001,
        K_Undefine = 501
    }

    /// <summary>
    /// Signal lists of the property grid. The first commit shows none of their texts, only the
    /// names; they follow the pattern of the family's МР600 lists ("Нет", pairs of inverted and
    /// direct signals, "XXXXX" last): 16 discrete inputs (the alarm record holds two input bytes)
    /// and 8 logic signals.
    /// </summary>
    public static class Strings
    {
        private static List<string> Pairs(params string[] names)
        {
            var list = new List<string> { "Нет" };
            foreach (string name in names)
            {
                list.Add(name + " Инв.");
                list.Add(name);
            }
            list.Add("XXXXX");
            return list;
        }

        private static string[] Numbered(string prefix, int count)
        {
            var names = new string[count];
            for (int i = 0; i < count; i++) names[i] = prefix + (i + 1);
            return names;
        }

        public static List<string> Logic => Pairs(Numbered("Д", 16));

        public static List<string> All => Pairs(new List<string>(Numbered("Д", 16)) { "Неисправность", "Сигнализация", "Авария" }.ToArray());

        public static List<string> ModesLight => new List<string> { "Выведено", "Введено", "XXXXX" };

        public static List<string> LZS1_17 => new List<string> { "Выведено", "Введено", "XXXXX" };

        public static List<string> ModesExternal => new List<string> { "Выведено", "Введено", "Сигнализация", "Отключение", "XXXXX" };
    }

    public class ListTypeConverter : StringConverter
    {
        private readonly IList<string> _values;

        protected ListTypeConverter(IList<string> values)
        {
            this._values = values;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection((System.Collections.ICollection)this._values);
    }

    public class LogicTypeConverter : ListTypeConverter { public LogicTypeConverter() : base(Strings.Logic) { } }

    public class ModeLightTypeConverter : ListTypeConverter { public ModeLightTypeConverter() : base(Strings.ModesLight) { } }

    public class ModeTypeConverter : ListTypeConverter { public ModeTypeConverter() : base(Strings.ModesExternal) { } }

    public class AllSignalsTypeConverter : ListTypeConverter { public AllSignalsTypeConverter() : base(Strings.All) { } }

    public class BlinkerTypeConverter : ListTypeConverter { public BlinkerTypeConverter() : base(new[] { "Повторитель", "Блинкер" }) { } }
}
