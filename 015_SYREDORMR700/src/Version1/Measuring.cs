using System;
using Unicon.Common.Connection;
using System.Windows.Forms;

namespace SYREDOR.MR700.Version1
{
    public class Measuring
    {
        /// <summary>
        /// Коэффициент для Ib и Ic в версии 1.11
        /// </summary>
        static bool _setConsGA = false;
        /// <summary>
        /// Возвращает ток
        /// </summary>
        /// <param name="value">значение слота</param>
        /// <param name="KoeffNPTT">Кожффициент Nptt</param>
        /// <param name="phaseTok">значение Фазный или 3I0</param>
        public static double GetI(ushort value, ushort KoeffNPTT, bool phaseTok)
        {
            // Phase current uses a full scale of 40, and 3I0 uses 5. For example, 0x8000 with a
            // phase current and KoeffNPTT 100 gives 40*0.5*100 = 2000.
            int maxI = (phaseTok) ? 40 : 5;
            return maxI * value / (double)0x10000 * KoeffNPTT;
        }
        /// <summary>
        /// Получение мощностей
        /// </summary>
        /// <param name="value">значение слота</param>
        /// <param name="KoeffTTTN">Сommon multiplier</param>
        /// <param name="phaseTok">значение Фазный или 3I0</param>
        public static double GetP(ushort value, ushort KoeffTTTN, bool phaseTok)
        {
            // KoeffTTTN is not used. The result is only the fraction of full scale, for example
            // 0x4000 with phaseTok gives 10.
            int maxP = (phaseTok) ? 40 : 5;
            return maxP * value / (double)0x10000; // коэфф кратн не учитывается
        }
        /// <summary>
        /// Уставки
        /// </summary>
        /// <param name="value">значение слота</param>
        /// <param name="koeff">Коэффициент умножения уставки</param>
        public static double GetConstraintOnly(ushort value, ConstraintKoefficient koeff)
        {
            // value/0xFFFF of koeff, divided by 100, rounded to 2 places. For example, 0xFFFF with
            // koeff 25600 gives 256.
            double res = (double)value * (int)koeff / 0xffff / 100;
            return Math.Round(res, 2);
        }
        /// <summary>
        /// Определяет напряжение
        /// </summary>
        /// <param name="value">значение слота</param>
        /// <param name="Koeff">Коэффициент TN</param>
        public static double GetU(ushort value, double Koeff)
        {
            // The value is treated as 8.8 fixed point, so 0x0180 with Koeff 1 gives 1.5.
            return (value / (double)256 * Koeff);
        }
        /// <summary>
        /// Определяет частоту
        /// </summary>
        /// <param name="value">значение слота</param>
        public static double GetF(ushort value)
        {
            // 8.8 fixed point, for example 0x3200 gives 50.0.
            return (value / (double)256);
        }
        /// <summary>
        /// определяет время (Сигнализация и Реле)
        /// </summary>
        /// <param name="value">значение слота</param>
        public static ulong GetTime(ushort value)
        {
            // Bit 15 selects the unit. Below 0x8000 the value counts in steps of 10, so 0x0064
            // gives 1000. From 0x8000 up it counts in steps of 100, so 0x8005 gives 500.
            return (value < 0x8000) ? value * 10ul : (value - 0x8000ul) * 100ul;
        }
        /// <summary>
        /// Dots become commas and every other non-digit is dropped. For example, "v1.12" gives
        /// "1,12", and an empty or all-letter string gives "".
        /// </summary>
        public static string ConvertVersion(string value)
        {
            string res = "";
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '.')
                {
                    res += ",";
                    continue;
                }
                if (Char.IsNumber(value[i]))
                    res += value[i]; 
            }
            return res;
        }
        /// <summary>
        /// Коэффициент для Ib и Ic в версии 1.11
        /// </summary>
        public static bool SetConsGA
        {
            set { _setConsGA = value; }
            get { return _setConsGA; }
        }
        /// <summary>
        /// определяет уставки для версии 1.12
        /// </summary>
        /// <param name="value">значение слота</param>
        /// <param name="koeff">Значение коэффициента</param>
        /// <param name="version">Версия</param>
        public static double GetConstraint(ushort value, ConstraintKoefficient koeff, string version)
        {
            double res = 0;
            // The recursive call below passes "123" with K_25600, so it always lands in the scaled
            // branch of this block and never recurses further.
            if (version=="123")
            {
                if (ConstraintKoefficient.K_Undefine == koeff) //для 25 кА
                {
                    res = GetConstraint(value, ConstraintKoefficient.K_25600, "123"); // Cчитаем по коэф 25.6 кА
                    // With K_25600, bit 15 alone converts to about 128 (0x8000*25600/65535/100).
                    // Subtracting 128 removes that flag and leaves the kA part, which is then
                    // turned into amperes.
                    if (Common.HIBYTE(value) >= 128)              // если старший байт >= 128 => используем другой алгоритм
                    {
                        res -= 128;
                        // Values above 1 keep one decimal place and smaller values keep two,
                        // before the result is multiplied by 1000.
                        res = (res > 1) ? Math.Round(res * 10, 2) / 10 : Math.Floor(res * 100 + 0.5) / 100;
                        res *= 1000;                                 // преобразовываем из кА в А
                    }
                }
                else
                {
                    // This branch returns the unrounded scaled value with 7 digits. The other
                    // branch rounds to a whole number before dividing by 100.
                    if (_setConsGA)
                    {
                        double val = (double)value * (int)koeff/65535;
                        return Math.Round((double)val, 7)/100;
                    }
                    else
                    {
                        double val = (double)value * (int)koeff / 65535;
                        res = (double)((double)Math.Round(val, 0, MidpointRounding.ToEven) / 100.0);
                    }
                }
                return res;
            }
            else
            {
                // заглушка для версии 1.0.1.1
                string v = "0";
                try
                {
                    v = version;
                }
                catch (Exception e)
                {
                }
                // An empty version is replaced by "1,12" here. The comparison below still checks
                // the original argument, so an empty version takes the 1.11 path.
                if (v == "")
                {
                    v = ConvertVersion("1.12");
                }
                if (ConstraintKoefficient.K_Undefine == koeff) //для 25 кА
                {
                    try
                    {
                        if (Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture) > 1.11 && version != "")
                        {
                            // The recursive call uses K_25600 and ends in the plain branch further
                            // down, which rounds the scaled value to a whole number and divides it
                            // by 100.
                            res = GetConstraint(value, ConstraintKoefficient.K_25600, "1.12"); // Cчитаем по коэф 25.6 кА
                            if (Common.HIBYTE(value) >= 128)              // если старший байт >= 128 => используем другой алгоритм
                            {
                                res -= 128;
                                // This is the same step as in the "123" branch, but here values
                                // above 1 are rounded half up to one decimal place.
                                res = (res > 1) ? Math.Floor(res * 10 + 0.5) / 10 : Math.Floor(res * 100 + 0.5) / 100;
                                res *= 1000;                                 // преобразовываем из кА в А
                            }
                        }
                        else
                        {
                            res = GetConstraint(value, ConstraintKoefficient.K_25600, "1.11");
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
                else
                {
                    double val = (double)value * (int)koeff / 0xffff;
                    res = (double)((double)Math.Round(val, 0, MidpointRounding.ToEven) / 100.0);
                }
                return res;
            }
        }
        /// <summary>
        /// Сохраняет уставки для версии 1.12
        /// </summary>
        /// <param name="value">значение слота</param>
        /// <param name="koeff">Значение коэффициента</param>
        /// <param name="version">Версия</param>
        public static ushort SetConstraint(double value, ConstraintKoefficient koeff, string version)
        {
            string v = "0";
            try 
            {
                v = ConvertVersion(version); 
            }
            catch (Exception e)
            {
            }
            if (v == "")
            {
                v = ConvertVersion("1.12");
            }
            ushort res = 0;
            if (ConstraintKoefficient.K_Undefine == koeff)
            {
                try
                {
                    double version_num = Convert.ToDouble(v.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                    if (version_num > 1.11)
                    {
                        // Values of 128 and above are taken as amperes. They are scaled to kA and
                        // flagged with bit 15, which reverses the decoding in GetConstraint.
                        if (value >= 128)                       // значения больше 128 кА (для тока = 3900 кА)
                        {
                            // For example, 2000 gives 2 kA, which is (ushort)(2*65535*100/25600) =
                            // 511, plus 0x8000, giving 0x81FF.
                            res = SetConstraint(value / 1000, ConstraintKoefficient.K_25600);
                            res += 0x8000;
                        }
                        else
                        {
                            res = SetConstraint(value, ConstraintKoefficient.K_25600);  // проверяем по коэф. 25.6 кА                  
                        }
                    }
                    else
                    {
                        res = SetConstraint(value, ConstraintKoefficient.K_25600);
                    }
                }
                catch (Exception) { }
            }
            else
            {
                // The ushort cast truncates. Results above 65535 do not fit in a ushort.
                res = (ushort)((value * 0xffff * 100) / (int)koeff);
            }
            return res;
        }
        /// <summary>
        /// Сохраняет уставки для версий 1.12 и выше
        /// </summary>
        /// <param name="value">значение слота</param>
        /// <param name="koeff">Значение коэффициента</param>
        public static ushort SetConstraint(double value, ConstraintKoefficient koeff)
        {
            ushort res = 0;
            if (ConstraintKoefficient.K_Undefine == koeff)
            {
                if (value >= 128)                       // значения больше 128 кА (для тока = 3900 кА)
                {
                    res = SetConstraint(value / 1000, ConstraintKoefficient.K_25600);
                    res += 0x8000;
                }
                else
                {
                    res = SetConstraint(value, ConstraintKoefficient.K_25600);  // проверяем по коэф. 25.6 кА                  
                }
            }
            else
            {
                res = (ushort)((value * 0xffff * 100) / (int)koeff);
            }
            return res;
        }
        /// <summary>
        /// Сохраняет время (Сигнализация и Реле)
        /// </summary>
        /// <param name="value">значение слота</param>
        public static ushort SetTime(ulong value)
        {
            // This is the inverse of GetTime. Below 327680 the value is stored in steps of 10, so
            // 3000 gives 300. Above that it is stored in steps of 100 with bit 15 set, so 400000
            // gives 0x8000+4000. Values above 3276700 no longer fit in the ushort.
            return (ushort)((value < 0x8000 * 10ul) ? value / 10ul : value / 100ul + 0x8000ul);
        }
    }
}
