/*
 * Parses the identification reply that a device returns into a name, a version string and a
 * configuration ("plant") string such as T16N0D64R43. It then derives channel counts and feature
 * flags from those fields and picks a matching device type from the loaded type list. InitVersion
 * decodes the raw buffer as ASCII and splits it into tokens, then chooses which token positions to
 * read according to the first tokens and the token count. PsevdoPlant and CorrectPlant convert
 * between the stored plant and an alias form for MR902 from 2.10 and for arc-sensor devices.
 * GetDeviceType reads Name and VersionDouble, so InitVersion, or setting those properties, has to
 * come first. InitConnectionPort reads a separate buffer to set the port.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using SYREDOR.ConfigEditor.XmlFile;
using Unicon.Common.Connection;

namespace SYREDOR.Devices
{
    /// <summary>
    /// Holds no cached results: every derived property recomputes from Name, Version and Plant on
    /// each read, so reassigning Plant changes the counts, flags and alias at once.
    /// </summary>
    public class DeviceInfo
    {
        #region [Properties]

        public string Name { get; set; } = String.Empty;

        public string Version { get; set; } = String.Empty;

        /// <summary>
        /// Recomputed through Common.VersionConverter on every read; all the per-model thresholds
        /// below (3.09, 1.14, 2.10 and so on) compare against this value, not against the Version
        /// text.
        /// </summary>
        public double VersionDouble
        {
            get { return Common.VersionConverter(Version); }
        }

        /// <summary>
        /// Expected to hold letters T, N, D and R, each followed by digits; the count properties
        /// read the number after each letter, e.g. "T16N0D64R43" gives 16, 0, 64 and 43.
        /// </summary>
        public string Plant { get; set; } = String.Empty;

        /// <summary>
        /// Null unless the device is an MR902 from version 2.10 or ArcSensor is set; for MR902 the
        /// result can also be an empty string (see GetMr902PsevdoPlant).
        /// </summary>
        public string PsevdoPlant
        {
            get { return GetPsevdoPlant(); }
        }

        public bool ArcSensor { get; set; } = false;

        /// <summary>
        /// True only when both the D and R numbers are non-zero, so a plant like "N5", or an empty
        /// plant, counts as having no plant.
        /// </summary>
        public bool HasPlant
        {
            get
            {
                return (this.DiskretsCount != 0 && this.RelaysCount != 0);
            }
        }

        public bool HaveGraphicEditor { get; set; } = false;

        public bool HasSignatures
        {
            get { return GetHasSignatures(); }
        }

        public int Zcount { get; set; } = 0;

        public int CurrentsCount
        {
            get { return (this.GetCountFromString("T")); }
        }

        public int VoltagesCount
        {
            get { return (this.GetCountFromString("N")); }
        }

        public int DiskretsCount
        {
            get { return (this.GetCountFromString("D")); }
        }

        public int RelaysCount
        {
            get { return (this.GetCountFromString("R")); }
        }

        /// <summary>
        /// Based only on the parity of the R number; an empty plant gives 0 relays, and 0 % 2 is 0,
        /// so it reads as true.
        /// </summary>
        public bool IsTwoIp
        {
            get { return this.RelaysCount % 2 == 0; }
        }

        /// <summary>
        /// Ordinal, case-sensitive prefix test on Name.
        /// </summary>
        public bool IsMr
        {
            get { return this.Name.StartsWith("MR"); }
        }

        /// <summary>
        /// Азотный терминал
        /// </summary>
        [XmlIgnore]
        public bool IsAz { get; private set; }

        /// <summary>
        /// Public field, USB until InitConnectionPort overwrites it; that method also falls back to
        /// USB on unknown or unreadable input.
        /// </summary>
        public ConnectionPortEnum ConnectionPort = ConnectionPortEnum.USB;
        #endregion


        #region [Methods]
        /// <summary>
        /// Определяет, есть ли в УСТРОЙСТВЕ в логике сигнал "Неисправность Ч/Б"
        /// </summary>
        private bool GetHasSignatures()
        {
            // Reads Name and VersionDouble once, then tests exact names against a per-model
            // minimum version: MR771 at 1.13 gives false, at 1.14 gives true; any name not listed
            // gives false.
            string name = this.Name;
            double version = this.VersionDouble;
            return ((name == "MR761" && version >= 3.09)
                || (name == "MR762" && version >= 3.09)
                || (name == "MR771" && version >= 1.14)
                || (name == "MR741" && version >= 3.09)
                || (name == "MR801" && version >= 3.05)
                || (name == "MR761OBR" && version >= 3.09)
                || (name == "MR801LDP" && version >= 1.00)
                );
        }

        /// <summary>
        /// Возвращает псевдоним схемы
        /// </summary>
        private string GetPsevdoPlant()
        {
            string name = this.Name;
            double version = this.VersionDouble;
            bool arcSensor = this.ArcSensor;
            // The MR902 test is checked before the arc-sensor flag, and CorrectPlant uses the same
            // order, so an MR902 with ArcSensor set still gets the MR902 alias and its reverse.
            return (name == "MR902" && version >= 2.10) ? GetMr902PsevdoPlant() : arcSensor ? GetArcSensorPsevdoPlant() : null;
        }

        /// <summary>
        /// Возвращает псевдоним схемы для МР902
        /// </summary>
        private string GetMr902PsevdoPlant()
        {
            // Maps five full plant strings to short A-codes; "T16N0D24R19" maps to an empty
            // string, which stays distinct from null returned for an unknown plant.
            switch (this.Plant)
            {
                case "T16N0D64R43":
                    return "A1";
                case "T24N0D40R35":
                    return "A2";
                case "T24N0D24R51":
                    return "A3";
                case "T24N0D32R43":
                    return "A4";
                case "T12N4D64R43":
                    return "A8";
                case "T16N0D24R19":
                    return "";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Возвращает схему для МР902
        /// </summary>
        private string GetMr902Plant()
        {
            // Reverse of GetMr902PsevdoPlant; both "M3" and an empty string map back to
            // "T16N0D24R19".
            switch (this.Plant)
            {
                case "A1":
                    return "T16N0D64R43";
                case "A2":
                    return "T24N0D40R35";
                case "A3":
                    return "T24N0D24R51";
                case "A4":
                    return "T24N0D32R43";
                case "A8":
                    return "T12N4D64R43";
                case "M3":
                case "":
                    return "T16N0D24R19";
                default:
                    // Anything that is not a known code, including a plant that is already a full
                    // string, is returned unchanged, so calling CorrectPlant again on such a value
                    // leaves it as it is.
                    return this.Plant;
            }
        }

        /// <summary>
        /// Возвращает псевдоним схемы для устройств с датчиком дуги
        /// </summary>
        private string GetArcSensorPsevdoPlant()
        {
            // Needs both 'D' and 'R' in Plant, with D before R; otherwise Substring or int.Parse
            // throws. Example: "T6N4D42R35" gives d=4, r=7, digits "42", value 34, result
            // "T6N4D34(O3)R35".
            int d = this.Plant.IndexOf('D');
            int r = this.Plant.IndexOf('R');
            int value = int.Parse(this.Plant.Substring(d + 1, r - d - 1));
            value = value - 8;
            var psevdo = this.Plant.Substring(0, d) + "D" + value + "(O3)" + this.Plant.Substring(r, this.Plant.Length - r);
            return psevdo;
        }

        /// <summary>
        /// Reverse of GetArcSensorPsevdoPlant: "T6N4D34(O3)R35" becomes "T6N4D34R35", then 34 + 8 =
        /// 42 gives "T6N4D42R35".
        /// </summary>
        private string GetArcSensorPlant()
        {
            // Drops the "(O3)" tag that GetArcSensorPsevdoPlant adds, then reads the D count between
            // 'D' and 'R'.
            if (Plant.Contains("(O3)")) Plant = Plant.Replace("(O3)", "");
            // The Replace above writes back into the Plant property itself, so the tag is already
            // gone before CorrectPlant stores this method's result.
            int index = int.Parse(this.Plant.Substring(this.Plant.IndexOf('D') + 1, this.Plant.IndexOf('R') - this.Plant.IndexOf('D') - 1));

            var psevdo = this.Plant.Substring(0, this.Plant.IndexOf('D'));
            var r = this.Plant.Substring(this.Plant.IndexOf('R'), this.Plant.Length - this.Plant.IndexOf('R'));
            // Adds back the 8 inputs that GetArcSensorPsevdoPlant subtracts for display.
            index = index + 8;
            return psevdo + "D" + index + r;
        }

        /// <summary>
        /// Возвращает кол-во точек для указанного параметра
        /// </summary>
        /// <param name="paramName"></param>
        /// <returns></returns>
        private int GetCountFromString(string paramName)
        {
            // A null plant gives 0 for every count instead of throwing.
            if (this.Plant == null)
            {
                return 0;
            }
            string result = String.Empty;
            // Only the first occurrence of the letter is used. Example: "T12N4D26R19" with "D"
            // finds index 5, reads '2' and '6', stops at 'R' and returns 26. If the letter is
            // missing, IndexOf gives -1 and the loop is skipped.
            int temp = this.Plant.IndexOf(paramName, StringComparison.InvariantCulture);
            // The upper bound stops the scan when the letter is the last character, so "T12D"
            // returns 0 for "D" instead of reading past the end.
            while (temp >= 0 && temp < this.Plant.Length - 1)
            {
                // Pre-increment moves past the letter before reading, so the letter itself is
                // never added to the digits.
                char val = this.Plant[++temp];
                if (Char.IsDigit(val))
                {
                    result += val;
                }
                else
                {
                    break;
                }
            }
            // No digits after the letter, e.g. "DR5" for "D", gives an empty result and therefore
            // 0.
            return string.IsNullOrEmpty(result) ? 0 : int.Parse(result);
        }

        /// <summary>
        /// Оптимизирует строку, указывающую конфигурацию устройства. Например, убирает лишние символы, добавленные при чтении плохой линии и пр.
        /// </summary>
        private string OptimizeDeviceConfigString(string value)
        {
            // Ti stops at the first 'T'; if there is none it ends at value.Length and retString
            // becomes empty.
            string retString = string.Empty;
            int Ti = 0;
            //Находим начало конфигурации
            for (; Ti < value.Length; Ti++)
            {
                if (value[Ti] == 'T')
                    break;
            }
            //Выкидываем первые Ti символов
            retString = new string(value.Skip(Ti).ToArray());

            // Switches on the original value, still carrying its prefix, not on retString.
            switch (value)
            {
                case "$HT0N0D74R35-0":
                case "$HT0N0D74R35_0":
                case "$HT6N3D42R35-0":
                case "$HT9N8D58R51_0":
                case "$HT12N4D26R19-0":
                case "$HT12N5D58R51_0":
                case "$HT12N6D58R51_0":
                case "$HT0N0D114R59_0":
                case "$HT0N0D106R67_0":
                    // Drops the two-character suffix "-0" or "_0" from the listed strings:
                    // "$HT6N3D42R35-0" becomes "T6N3D42R35-0" after the skip, then "T6N3D42R35".
                    retString = retString.Remove(retString.Length - 2);
                    break;
            }

            // Дополнительная очистка в строке конфигурации удаление после "_"
            return string.IsNullOrEmpty(retString) ? retString : retString.Split('_')[0];
        }

        /// <summary>
        /// Исправляет конфигурацию устройства
        /// </summary>
        public void CorrectPlant()
        {
            // Inverse of PsevdoPlant: turns an MR902 A-code or an arc-sensor alias back into the
            // full plant. For any other name with ArcSensor false, Plant is kept as it is.
            string name = this.Name;
            double version = this.VersionDouble;
            bool arcSensor = this.ArcSensor;
            this.Plant = (name == "MR902" && version >= 2.10) ? GetMr902Plant() : arcSensor ? GetArcSensorPlant() : this.Plant;
        }

        /// <summary>
        /// Инициализирует данные о версии устройства. 
        /// </summary>
        /// <param name="buffer">Буфер, прочитанный из ОЗУ по определенному адресу.</param>
        public void InitVersion(ushort[] buffer)
        {
            // Converts the register words to bytes through Common.TOBYTES with its flag set, then
            // uses the byte overload, so both overloads share one parser.
            byte[] byteBuf = Common.TOBYTES(buffer, true);
            this.InitVersion(byteBuf);
        }
        /// <summary>
        /// Инициализирует данные о версии устройства. 
        /// </summary>
        /// <param name="byteBuf">Буфер, прочитанный из ОЗУ по определенному адресу.</param>
        public void InitVersion(byte[] byteBuf)
        {
            // ASCII decoding gives one char per byte, which is why charBuf is sized to
            // byteBuf.Length and later fixed offsets (16, 30, 64) count bytes of the reply.
            Decoder dec = Encoding.ASCII.GetDecoder();
            char[] charBuf = new char[byteBuf.Length];
            try
            {
                int used, charsUsed;
                bool completed;
                dec.Convert(byteBuf, 0, byteBuf.Length, charBuf, 0, byteBuf.Length, true, out used, out charsUsed, out completed);
            }
            catch (ArgumentNullException)
            {
                throw new ApplicationException("Передан нулевой буфер");
            }

            string[] parts;
            try
            {
                // Reads the first 64 characters when the buffer has them, otherwise the first 30.
                // A buffer under 30 characters makes new string throw ArgumentOutOfRangeException,
                // and the catch retries with 16. Spaces and NULs both split, and empty entries are
                // dropped, so padding never yields tokens.
                if (charBuf.Length >= 64)
                {
                    parts = new string(charBuf, 0, 64).Split(new[] { ' ', '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    parts = new string(charBuf, 0, 30).Split(new[] { ' ', '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }

            }
            catch (ArgumentOutOfRangeException)
            {
                parts = new string(charBuf, 0, 16).Split(new[] { ' ', '\0' }, StringSplitOptions.RemoveEmptyEntries);
            }

            // These prefix checks run before the family switch below. That switch uses the
            // unmodified parts[0] and can assign Name and Version again.
            if (parts[0].Contains("2PRO"))
            {
                this.Name = parts[0].Replace("?", "M");
                this.Version = parts[4];
            }
            if (parts[0].Contains("3PRO"))
            {
                this.Name = parts[0].Replace("???", "MPZ");
                this.Version = parts[4];
            }

            if (parts[0].StartsWith("MPZ"))
            {
                this.Name = parts[0];
                this.Version = parts[4];
            }

            // This checks parts[1], parts[3] and parts[4] only when the reply has that many
            // tokens.
            if ((parts.Length > 3 && parts[1] == "801" && parts[3] == "CAZ") || (parts.Length > 4 && parts[4] == "CAZ"))
            {
                IsAz = true;
                this.Name = parts[0] + parts[1];
                var r1= new Regex(@"T\d+N\d+D\d+R\d+");
                this.Plant = r1.Match(parts.Length == 8 ? parts[7] : parts.Last()).Value;
                // Version is token 6 when the reply has exactly ten tokens, otherwise token 5.
                this.Version = parts.Length == 10 ? parts[6] : parts[5];
            }

            // Picks the parsing rules by the first token; every case that does not match falls
            // through to default, which keys on the second token and the token count.
            switch (parts[0])
            {
                #region [РЕТОМ]

                case "KL4_3I":
                case "KL":
                case "MLK":
                    // Re-reads the raw characters as three 16-character blocks split only on
                    // spaces, so NULs stay inside tokens and positions differ from parts. This
                    // needs at least 48 decoded characters.
                    string[] firstBuf = new string(charBuf, 0, 16).Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    string[] secondBuf = new string(charBuf, 16, 16).Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    string[] thirdBuf = new string(charBuf, 32, 16).Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    List<string> tempList = new List<string>(firstBuf.Length + secondBuf.Length + thirdBuf.Length);
                    foreach (string strTemp in firstBuf)
                    {
                        tempList.Add(strTemp);
                    }
                    foreach (string strTemp in secondBuf)
                    {
                        tempList.Add(strTemp);
                    }
                    foreach (string strTemp in thirdBuf)
                    {
                        tempList.Add(strTemp);
                    }

                    var deviceInfo = tempList;
                    switch (parts[0])
                    {
                        case "MLK":
                            // Token 9 minus its first character is a single letter that selects
                            // the version label; an unlisted letter leaves Version as it was.
                            var str = deviceInfo[9];
                            str = str.Remove(0, 1);
                            switch (str)
                            {
                                case "A":
                                    this.Version = "МЛК10";
                                    break;
                                case "B":
                                    this.Version = "МЛК11";
                                    break;
                                case "C":
                                    this.Version = "МЛК12";
                                    break;
                                case "D":
                                    this.Version = "МЛК13";
                                    break;
                            }
                            break;
                        case "KL":
                            var str1 = deviceInfo[9];
                            str1 = str1.Remove(0, 1);
                            switch (str1)
                            {
                                case "A":
                                    this.Version = "КЛ27";
                                    break;
                            }
                            break;
                        default:
                            // Any other first token in this group (here KL4_3I) gets a label built
                            // from token 3.
                            this.Version = "МЛК МИИ "+ deviceInfo[3]; 
                            break;
                    }
                    // For all three names in this group, Plant is token 3 and Name is token 0 of
                    // the re-split list.
                    this.Plant = deviceInfo[3];
                    this.Name = deviceInfo[0];
                    break;

                #endregion [РЕТОМ]

                #region [МР5]

                case "MTZ610.5":
                    this.Name = parts[0];
                    this.Version = parts[4];
                    break;
                case "LM65":
                    this.Name = parts[0];
                    this.Version = parts[3];
                    break;
                // Accepted only with exactly six tokens; any other count is handled by the default
                // branch.
                case "K-RZA":
                    if (parts.Length == 6)
                    {
                        this.Name = "Контроль РЗА";
                        this.Version = parts[5];
                    }
                    else
                    {
                        goto default;
                    }
                    break;

                #endregion [МР5]

                #region [МР500]

                // MR5XX
                case "MR":
                    //MR541
                    if (parts[1] == "5" && parts.Length > 6)
                    {
                        this.Name = parts[0] + parts[1];
                        this.Version = parts[6];
                        break;
                    }

                    //MR801
                    if (parts[1] == "801")
                    {
                        this.Name = parts[0] + parts[1];
                        // The "N" plant built here is temporary: it is overwritten at the end of
                        // this branch with the cleaned last token.
                        bool b = Int32.TryParse(parts[3], out int temp);
                        this.Plant = "N" + (b ? temp.ToString() : string.Empty);
                        try
                        {
                            var str = parts[2];
                            var strBuilder = new StringBuilder(str);
                            // A second token longer than one character puts the version at token
                            // 4. Otherwise token 5 is used when it starts with a digit. Missing or
                            // empty tokens throw, and the catch repeats the choice with a length
                            // guard.
                            if (strBuilder.Length > 1)
                            {
                                this.Version = parts[4];
                            }
                            else
                            {
                                this.Version =Char.IsDigit(parts[5][0]) ? parts[5] : parts[4];
                            }
                        }
                        catch (Exception)
                        {
                            this.Version = parts.Length > 5 && Char.IsDigit(parts[5][0]) ? parts[5] : parts[4];
                        }

                        this.Plant = OptimizeDeviceConfigString(parts.Last());
                        break;
                    }
                    //MR761
                    if (parts[1] == "761" && parts.Length < 8)
                    {
                        this.Name = parts[0] + parts[1];
                        try
                        {
                            var str = parts[2];
                            var strBuilder = new StringBuilder(str);
                            var r = new Regex(@"T\d+N\d+D\d+R\d+");
                            this.Plant = r.Match(parts[6]).Value;
                            if (strBuilder.Length > 1)
                            {
                                this.Version = parts[4];
                            }
                            else
                            {
                                this.Version = Char.IsDigit(parts[5][0]) ? parts[5] : parts[4];
                            }
                        }
                        catch (Exception)
                        {
                            if (parts.Length < 6)
                            {
                                this.Version = parts[4];
                            }
                            else
                            {
                                this.Version = Char.IsDigit(parts[5][0]) ? parts[5] : parts[4];
                            }
                        }
                        break;
                    }

                    //MR761OBR
                    if (parts[1] == "761OBR")
                    {
                        this.Name = parts[0] + parts[1];
                        // Plant stays just "N" when token 3 is not an integer; that case reads the
                        // version from token 4, otherwise token 5 if it starts with a digit.
                        bool b = Int32.TryParse(parts[3], out int temp);
                        this.Plant = "N" + (b ? temp.ToString() : string.Empty);

                        if (this.Plant == "N")
                        {
                            this.Version = parts[4];
                        }
                        else
                        {
                            this.Version = Char.IsDigit(parts[5][0]) ? parts[5] : parts[4];
                        }



                        // Ten tokens put the configuration at token 8. Otherwise the last token is
                        // cleaned, and if nothing is left (no 'T' in it), token 7 is tried.
                        if (parts.Length == 10)
                        {
                            this.Plant = OptimizeDeviceConfigString(parts[8]);
                        }
                        else
                        {
                            this.Plant = OptimizeDeviceConfigString(parts.Last());
                            if (Plant == string.Empty && parts.Length>7)
                            {
                                this.Plant = OptimizeDeviceConfigString(parts[7]);
                            }
                        }
                        break;
                    }
                    // Other second tokens after "MR" continue in the generic default rules.
                    goto default;
                default:
                    // MR901/MR902 rules are tried in order. Five tokens mean token 2 may hold an
                    // A-code that CorrectPlant expands; CorrectPlant only changes it for MR902
                    // from 2.10. Token 5 or 6 starting with "3" marks the newer MR901 layout. Any
                    // exception falls back to the A-code reading.
                    if (parts[1] == "901" ||parts[1]=="902")
                    {
                        try
                        {
                            this.Name = parts[0] + parts[1];
                            if (parts.Length == 5)
                            {
                                this.Version = parts[4];
                                this.Plant = (parts[2].StartsWith("A") ? parts[2] : string.Empty);
                                this.CorrectPlant();
                            }
                            else if (parts.Length < 8 && (parts[5].StartsWith("3") || parts[6].StartsWith("3")) && parts[1] != "902")
                            {
                                Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                                this.Version = parts.Length > 8 ? parts[6] : parts[5];
                                this.Plant = plantRegex.Match(parts.Length == 8 ? parts[7] : parts.Last()).Value;
                            }
                            else if ((parts[5].StartsWith("3") || parts[6].StartsWith("3")) && parts[1] != "902")
                            {
                                Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                                this.Plant = plantRegex.Match(parts.Length == 8 ? parts[7] : parts.Last()).Value;
                                this.Version = parts.Length > 8 ? parts[6] : parts[5];
                                // This plant, or a '?' in token 3, forces the version back to
                                // token 5. Plant is then replaced by the cleaned last token
                                // whatever the regex found.
                                if (this.Plant == "T16N0D24R19" || parts[3].Contains('?'))
                                    this.Version = parts[5];
                                this.Plant = OptimizeDeviceConfigString(parts.Last());
                            }
                            else if (parts[2].Contains("?"))
                            {
                                Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                                this.Version = parts[4];
                                this.Plant = plantRegex.Match(parts.Length == 8 ? parts[7] : parts.Last()).Value;
                            }
                            else
                            {
                                Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                                this.Plant = plantRegex.Match(parts.Length == 8 ? parts[7] : parts.Last()).Value;
                                // Skips a literal "VERSION" token so the number after it is taken.
                                this.Version = parts[5] == "VERSION" ? parts[6] : parts[5];
                                // No configuration match means the plant is read as an A-code from
                                // token 2 and expanded by CorrectPlant.
                                if (this.Plant == string.Empty)
                                {
                                    this.Version = parts.Length > 6 ? parts[6] : parts[5];
                                    this.Plant = (parts[2].StartsWith("A") ? parts[2] : string.Empty);
                                    this.CorrectPlant();
                                }
                            }
                        }
                        catch (Exception)
                        {
                            this.Version = parts.Length > 6 ? parts[6] : parts[5];
                            this.Plant = (parts[2].StartsWith("A") ? parts[2] : string.Empty);
                            this.CorrectPlant();
                        }
                    }
                    else if (parts[0] == "TEZ")
                    {
                        try
                        {
                            this.Name = "ТЭЗ-24";
                            // Only an exact "1.4" in token 5 gives the newer label. With fewer
                            // than six tokens the catch builds the name, plant and version from
                            // tokens 0 to 4 instead.
                            this.Version = parts[5] == "1.4" ? "1.4 и выше" : "до 1.4";
                        }
                        catch (Exception)
                        {
                            this.Name = parts[0] + parts[1];
                            this.Plant = parts[3];
                            this.Version = parts[4];
                        }
                    }
                    else if (parts[0] == "MR" && parts[1] == "771" && parts[2].EndsWith("?") && parts.Length == 7)
                    {
                        this.Name = parts[0] + parts[1];
                        this.Version = parts[4];
                        Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                        this.Plant = plantRegex.Match(parts[6]).Value;
                    }
                    else if (parts[0] == "MR" && parts[1] == "771" && parts[2].EndsWith("?") && parts.Length == 5)
                    {
                        this.Name = parts[0] + parts[1];
                        this.Version = parts[4];
                        this.Plant = string.Empty;
                    }
                    else if (parts.Length == 5)
                    {
                        this.Name = parts[0] + parts[1];
                        this.Plant = parts[3];
                        // If token 4 contains any letter, its last character is dropped, e.g.
                        // "2.05A" becomes "2.05".
                        this.Version = parts[4].Any(Char.IsLetter) ? parts[4].Remove(parts[4].Length - 1) : parts[4];
                    }
                    else if (parts.Length >= 8 && (parts[5] == "A" || parts[5] == "B"))
                    {
                        this.Name = parts[0] + parts[1];
                        Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                        // With eight or more tokens, both branches read token 7.
                        if (parts.Length > 8)
                        {
                            this.Plant = plantRegex.Match(parts[7]).Value;
                        }
                        else
                        {
                            this.Plant = plantRegex.Match(parts.Length == 8 ? parts[7] : parts.Last()).Value;
                        }
                        this.Version = parts[4];
                    }
                    else if (parts.Length >= 8)
                    {
                        this.Name = parts[0] + parts[1];
                        // Keeps the last token that parses as an invariant-culture number, so a
                        // later numeric token wins over an earlier one even if it is not the
                        // version.
                        foreach (string str in parts.Where(p => double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
                        {
                            this.Version = str;
                        }

                        Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                        // Uses the first token starting with "$H". If no token does, indexing the
                        // empty list throws and InitVersion exits with that exception.
                        this.Plant = plantRegex.Match(parts.Where(p => p.StartsWith("$H")).ToList()[0]).Value;

                        switch (this.Name)
                        {

                            case "MR801LDP":
                                // Only for MR801LDP: Zcount comes from the first token starting
                                // with a lowercase "l", passed to Common.GetDigit.
                                this.Zcount = Common.GetDigit(parts.Where(p => p.StartsWith("l")).ToList()[0]);
                                break;
                        }
                    }
                    else if (parts.Length == 7 && parts[1] == "761")
                    {
                        this.Name = parts[0] + parts[1];
                        Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                        this.Plant = plantRegex.Match(parts[6]).Value;
                        this.Version = parts[4];
                    }
                    else if (parts.Length == 7 && parts[1] == "762")
                    {
                        this.Name = parts[0] + parts[1];
                        Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                        this.Plant = plantRegex.Match(parts[6]).Value;
                        this.Version = parts[4];
                    }
                    else if (parts.Length == 7 && parts[1] == "763")
                    {
                        this.Name = parts[0] + parts[1];
                        Regex plantRegex = new Regex(@"T\d+N\d+D\d+R\d+");
                        this.Plant = plantRegex.Match(parts[6]).Value;
                        this.Version = parts[4];
                    }
                    else if (parts.Length > 5 && parts.Length < 8)
                    {
                        this.Name = parts[0] + parts[1];
                        this.Plant = string.Empty;
                        this.Version = parts[5] == "VERSION" ? parts[6] : parts[5];
                    }
                    else // default read
                    {
                        // Last resort: Name is token 0, Plant token 1 and Version token 3, with no
                        // joining of tokens.
                        this.Name = parts[0];
                        this.Version = parts[3];
                        this.Plant = parts[1];
                    }
                    break;
                    #endregion [МР500]
            }

            // After parsing, MR761/MR762 with 18, 34 or 66 D inputs get ArcSensor set and 8 added
            // to the D count in the stored plant, e.g. "T8N4D34R35" becomes "T8N4D42R35";
            // PsevdoPlant later subtracts the 8 again for display.
            if (this.GetArcSensor())
            {
                this.ArcSensor = true;
                this.Plant = this.Plant.Replace(string.Format("D{0}", this.DiskretsCount), string.Format("D{0}", this.DiskretsCount + 8));
            }
        }

        /// <summary>
        /// Инициализирует данные о подключаемом порте устройства.
        /// </summary>
        /// <param name="buffer">Буфер, прочитанный из ОЗУ по определенному адресу.</param>
        public void InitConnectionPort(ushort[] buffer)
        {
            // Same word-to-byte conversion as InitVersion, delegating to the byte overload.
            byte[] byteBuf = Common.TOBYTES(buffer, true);
            this.InitConnectionPort(byteBuf);
        }

        /// <summary>
        /// Инициализирует данные о подключаемом порте устройства.
        /// </summary>
        /// <param name="byteBuf">Буфер, прочитанный из ОЗУ по определенному адресу.</param>
        public void InitConnectionPort(byte[] byteBuf)
        {
            Decoder dec = Encoding.ASCII.GetDecoder();
            char[] charBuf = new char[byteBuf.Length];
            try
            {
                dec.Convert(byteBuf, 0, byteBuf.Length, charBuf, 0, byteBuf.Length, true, out _, out _, out _);
            }
            catch (ArgumentNullException)
            {
                throw new ApplicationException("Передан нулевой буфер");
            }


            try
            {
                // Splits the whole buffer, not a fixed prefix, and takes only the digits of token
                // 1: a token "X2" gives 2, which selects RS485.
                string[] parts = new string(charBuf).Split(new[] { ' ', '\0' }, StringSplitOptions.RemoveEmptyEntries);
                ConnectionPortEnum conEnum;
                // An unknown number goes to USB. A missing token 1 or a token with no digits
                // (Convert.ToInt32 of an empty string throws) also ends in USB through the catch.
                switch (Convert.ToInt32(new string(parts[1].Where(Char.IsDigit).ToArray())))
                {
                    case (int)ConnectionPortEnum.TCPIP:
                        conEnum = ConnectionPortEnum.TCPIP;
                        break;
                    case (int)ConnectionPortEnum.USB:
                        conEnum = ConnectionPortEnum.USB;
                        break;
                    case (int)ConnectionPortEnum.RS485:
                        conEnum = ConnectionPortEnum.RS485;
                        break;
                    default:
                        conEnum = ConnectionPortEnum.USB;
                        break;
                }

                this.ConnectionPort = conEnum;

            }
            catch (Exception)
            {
                this.ConnectionPort = ConnectionPortEnum.USB;
            }
        }

        public Type GetDeviceType()
        {
            // Name is upper-cased before matching. Types are looked up by substring of their type
            // name, so the first entry in DllLoader.DeviceTypes whose name contains the text wins,
            // and null comes back if none does.
            switch (this.Name.ToUpper())
            {
                // Обработка MR741 по версиям
                case "MR741":
                    // Each model's two comparisons cover every version on either side of its
                    // threshold, so the break after them is only reached when VersionDouble
                    // compares false both ways.
                    if (this.VersionDouble >= 3.09)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MRUniversal")); //3.09
                    if (this.VersionDouble < 3.09)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("TZL")); // Все до 3.09
                    break;

                // Обработка MR761 по версиям
                case "MR761":
                    if (this.VersionDouble >= 3.09)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MRUniversal")); //3.09
                    if (this.VersionDouble < 3.09)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR761")); // Все до 3.09
                    break;
                // Обработка MR761OBR по версиям
                case "MR761OBR":
                    if (this.VersionDouble >= 3.10)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MRUniversal")); //3.10
                    if (this.VersionDouble < 3.10)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr761ObrDevice")); // Все до 3.10
                    break;

                // Обработка MR762 по версиям
                case "MR762":
                    if (this.VersionDouble >= 3.09)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MRUniversal")); //3.09
                    if (this.VersionDouble < 3.09)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr762Device")); // Все до 3.09
                    break;

                // Обработка MR771 по версиям
                case "MR771":
                    if (this.VersionDouble >= 1.14)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MRUniversal")); //1.14
                    if (this.VersionDouble < 1.14)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr771")); // Все до 1.14
                    break;

                // Обработка MR801 по версиям
                case "MR801":
                    if (this.VersionDouble >= 3.0)
                        return DllLoader.DeviceTypes.Find(x => x.Name == "Mr7"); //ОБЩИЙ ДЛЯ LDP и DVG
                    if (this.VersionDouble < 3.0)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("UDZT")); // Все до 3.0
                    break;
                // Обработка MR901 по версиям
                case "MR901":
                    if (this.VersionDouble >= 3.0)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR901New")); //3
                    if (this.VersionDouble < 3.0)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr901Device")); // Все до 3
                    break;
                case "MR902":
                    if (this.VersionDouble >= 3.0)
                        return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr902New")); //3
                    if (this.VersionDouble < 3.0)
                        return DllLoader.DeviceTypes.Find(x => x.Name == "Mr902"); // Все до 3
                    break;
                case "MR100":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr100Device"));
                case "MR300":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR300"));
                case "MR301":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR301"));
                case "MR500":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR500"));
                // MTZ610.5 resolves to the same type as MR500, and MPZ-03 to the same type as MR5.
                case "MTZ610.5":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR500"));
                case "MR550":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr550Device"));
                case "MR600":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR600"));
                case "MR700":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR700"));
                case "MR730":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR730"));
                case "MR731":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr731Device"));
                case "MR750":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr750Device"));
                case "MR763":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr763Device"));
                case "MR801LDP":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr7LDP"));
                case "MR801DVG":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR801dvg"));
                case "MR851":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("Mr851Device"));
                case "MPZ-03":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR5Device"));
                case "MR5":
                    return DllLoader.DeviceTypes.Find(x => x.Name.Contains("MR5Device"));
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Case-sensitive name match; only MR761 and MR762 with 18, 34 or 66 D inputs count as
        /// having an arc sensor. InitVersion calls this before adding the 8 inputs, since after the
        /// change the count no longer matches.
        /// </summary>
        public bool GetArcSensor()
        {
            switch (this.Name)
            {
                case "MR761":
                    return this.DiskretsCount == 18 || this.DiskretsCount == 34 || this.DiskretsCount == 66;
                case "MR762":
                    return this.DiskretsCount == 18 || this.DiskretsCount == 34 || this.DiskretsCount == 66;
                default:
                    return false;
            }
        }
        #endregion

        /// <summary>
        /// The numeric values are compared with the digits that InitConnectionPort reads from the
        /// reply, so changing them changes how replies map to ports.
        /// </summary>
        public enum ConnectionPortEnum
        {
            TCPIP = 0,
            USB = 1,
            RS485 = 2
        }

        /// <summary>
        /// Joins the fields with spaces; a null PsevdoPlant adds nothing, leaving two adjacent
        /// spaces.
        /// </summary>
        public override string ToString() => Name + " " + Version + " " + Plant + " " + PsevdoPlant + " " +(ArcSensor ? "с датчиком дуги" : "без датчика дуги" ) + " " + (HaveGraphicEditor ? "с граф.редактором" : "без граф.редактора");
    }
}
