/*
 * Exposes the MR700 device's settings as properties over word buffers (slots) for the property
 * grid and XML serialization. Each property reads or writes a fixed word of one slot's Value
 * array. Some words are turned into text through the Version1.Strings lists, others into times or
 * setpoints through Version1.Measuring, and some are passed through raw. Load* methods ask the
 * base Device to fill slots, under keys built from the slot name and DeviceNumber. Save* methods
 * first copy the collection objects' ToUshort output into the slot buffers and then call SaveSlot,
 * so the collections, not the buffers, decide what a save sends.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Forms.Old;
using SYREDOR.Interfaces;
using Unicon.Common.Connection;

namespace SYREDOR.MR700
{
    public partial class MR700 : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region Автоматика
        /// <summary>
        /// Word 9 of the automatics page holds a position in the Logic list. The getter turns it
        /// into that list's text and the setter stores the list position of the chosen text. Words
        /// 10, 11, 12 and 14 below follow the same pattern.
        /// </summary>
        [XmlElement(ElementName = "Блокировка_АВР")]
        [DisplayName("Блокировка АВР")]
        [Description("Номер входа блокировки АВР")]
        [Category("Автоматика")]
        [TypeConverter(typeof(Version1.LogicTypeConverter))]
        public string AVR_Blocking
        {
            get
            {
                ushort ind = (this._automaticsPage.Value[9]);
                // Clamping keeps the indexer in range: with a list of N entries, any stored value
                // of N or more reads as entry N-1, so a word the list does not cover shows the
                // last entry instead of throwing.
                if (ind >= Version1.Strings.Logic.Count) ind = (ushort)(Version1.Strings.Logic.Count - 1);
                return Version1.Strings.Logic[ind];
            }
            set
            {
                // IndexOf returns -1 for text that is not in the list; cast to ushort that is
                // 65535, which the getter above clamps to the last entry.
                this._automaticsPage.Value[9] = (ushort)Version1.Strings.Logic.IndexOf(value);
            }
        }

        /// <summary>
        /// Word 10 is decoded with the same Logic lookup and clamp as word 9.
        /// </summary>
        [XmlElement(ElementName = "Сброс_блокировки_АВР")]
        [DisplayName("Сброс АВР")]
        [Description("Сброс блокировки АВР")]
        [Category("Автоматика")]
        [TypeConverter(typeof(Version1.LogicTypeConverter))]
        public string AVR_Reset
        {
            get
            {
                ushort ind = (this._automaticsPage.Value[10]);
                if (ind >= Version1.Strings.Logic.Count) ind = (ushort)(Version1.Strings.Logic.Count - 1);
                return Version1.Strings.Logic[ind];
            }
            set
            {
                this._automaticsPage.Value[10] = (ushort)Version1.Strings.Logic.IndexOf(value);
            }
        }

        /// <summary>
        /// Word 11, same Logic lookup and clamp; no Description attribute, so the grid shows only
        /// the display name.
        /// </summary>
        [XmlElement(ElementName = "Запуск_АВР")]
        [DisplayName("Запуск АВР")]
        [Category("Автоматика")]
        [TypeConverter(typeof(Version1.LogicTypeConverter))]
        public string AVR_Start
        {
            get
            {
                ushort ind = (this._automaticsPage.Value[11]);
                if (ind >= Version1.Strings.Logic.Count) ind = (ushort)(Version1.Strings.Logic.Count - 1);
                return Version1.Strings.Logic[ind];
            }
            set
            {
                this._automaticsPage.Value[11] = (ushort)Version1.Strings.Logic.IndexOf(value);
            }
        }

        /// <summary>
        /// Word 12, same Logic lookup and clamp as the other input selections.
        /// </summary>
        [XmlElement(ElementName = "Срабатывание_АВР")]
        [DisplayName("Срабатывание АВР")]
        [Category("Автоматика")]
        [TypeConverter(typeof(Version1.LogicTypeConverter))]
        public string AVR_Abrasion
        {
            get
            {
                ushort ind = (this._automaticsPage.Value[12]);
                if (ind >= Version1.Strings.Logic.Count) ind = (ushort)(Version1.Strings.Logic.Count - 1);
                return Version1.Strings.Logic[ind];
            }
            set
            {
                this._automaticsPage.Value[12] = (ushort)Version1.Strings.Logic.IndexOf(value);
            }
        }

        /// <summary>
        /// Word 13 is an encoded time: Measuring.GetTime decodes it to a ulong and SetTime encodes
        /// it back, and the scale lives only in Measuring. Words 15 and 16 use the same pair.
        /// </summary>
        [XmlElement(ElementName = "Время_срабатывания_АВР")]
        [DisplayName("Время cрабатывания АВР")]
        [Category("Автоматика")]
        public ulong AVR_Time_Abrasion
        {
            get
            {
                return Version1.Measuring.GetTime(this._automaticsPage.Value[13]);
            }
            set
            {
                this._automaticsPage.Value[13] = Version1.Measuring.SetTime(value);
            }
        }

        /// <summary>
        /// Word 14, same Logic lookup and clamp.
        /// </summary>
        [XmlElement(ElementName = "Возврат_АВР")]
        [DisplayName("Возврат АВР")]
        [Category("Автоматика")]
        [TypeConverter(typeof(Version1.LogicTypeConverter))]
        public string AVR_Return
        {
            get
            {
                ushort ind = (this._automaticsPage.Value[14]);
                if (ind >= Version1.Strings.Logic.Count) ind = (ushort)(Version1.Strings.Logic.Count - 1);
                return Version1.Strings.Logic[ind];
            }
            set
            {
                this._automaticsPage.Value[14] = (ushort)Version1.Strings.Logic.IndexOf(value);
            }
        }

        /// <summary>
        /// Word 15, decoded and encoded with the same GetTime/SetTime pair as word 13.
        /// </summary>
        [XmlElement(ElementName = "Время_возврата_АВР")]
        [DisplayName("Время возврата АВР")]
        [Category("Автоматика")]
        public ulong AVR_Time_Return
        {
            get
            {
                return Version1.Measuring.GetTime(this._automaticsPage.Value[15]);
            }
            set
            {
                this._automaticsPage.Value[15] = Version1.Measuring.SetTime(value);
            }
        }

        /// <summary>
        /// Word 16, same time conversion; word 17 is not touched by any property here.
        /// </summary>
        [XmlElement(ElementName = "Время_отключения_АВР")]
        [DisplayName("Время отключения АВР")]
        [Category("Автоматика")]
        public ulong AVR_Time_Off
        {
            get
            {
                return Version1.Measuring.GetTime(this._automaticsPage.Value[16]);
            }
            set
            {
                this._automaticsPage.Value[16] = Version1.Measuring.SetTime(value);
            }
        }

        /// <summary>
        /// Word 18 is read as a position in the ModesLight list, with the same clamp to the last
        /// entry.
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_ЛЗШ")]
        [DisplayName("Конфигурация ЛЗШ")]
        [Category("Автоматика")]
        [TypeConverter(typeof(Version1.ModeLightTypeConverter))]
        public string LZSH_Cnf
        {
            get
            {
                ushort ind = (this._automaticsPage.Value[18]);
                if (ind >= Version1.Strings.ModesLight.Count) ind = (ushort)(Version1.Strings.ModesLight.Count - 1);
                return Version1.Strings.ModesLight[ind];
            }
            set
            {
                this._automaticsPage.Value[18] = (ushort)Version1.Strings.ModesLight.IndexOf(value);
            }
        }

        /// <summary>
        /// This property reads and writes the same word 18 as LZSH_Cnf but through the LZS1_17
        /// list, so both show the one stored number under different label sets and setting either
        /// one changes what the other reports.
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_ЛЗШ1_17")]
        [DisplayName("Конфигурация ЛЗШ1_17")]
        [Category("Автоматика")]
        [TypeConverter(typeof(Version1.ModeLightTypeConverter))]
        public string LZSH_Cnf1_17
        {
            get
            {
                ushort ind = (this._automaticsPage.Value[18]);
                if (ind >= Version1.Strings.LZS1_17.Count) ind = (ushort)(Version1.Strings.LZS1_17.Count - 1);
                return Version1.Strings.LZS1_17[ind];
            }
            set
            {
                this._automaticsPage.Value[18] = (ushort)Version1.Strings.LZS1_17.IndexOf(value);
            }
        }

        /// <summary>
        /// Word 19 is a setpoint scaled with K_4001. Reading also passes DeviceVersion, so the
        /// shown value can depend on the device version, while writing takes no version.
        /// </summary>
        [XmlElement(ElementName = "Уставка_ЛЗШ")]
        [DisplayName("Уставка ЛЗШ")]
        [Category("Автоматика")]
        public double LZSH_Constraint
        {
            get
            {
                return Version1.Measuring.GetConstraint(this._automaticsPage.Value[19], Version1.ConstraintKoefficient.K_4001, this.DeviceVersion);
            }
            set
            {
                this._automaticsPage.Value[19] = Version1.Measuring.SetConstraint(value, Version1.ConstraintKoefficient.K_4001);
            }
        }
        #endregion
        #region Внешние защиты
        /// <summary>
        /// The collection object is kept apart from the _externalDefenses slot buffer; its contents
        /// reach the buffer only when SaveExternalDefenses copies them.
        /// </summary>
        [XmlElement("Внешние_защиты")]
        [DisplayName("Внешние защиты")]
        [Description("Внешние защиты")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Внешние защиты")]
        public CExternalDefenses ExternalDefenses
        {
            get { return this._cexternalDefenses; }
            set { this._cexternalDefenses = value; }
        }
        #endregion
        #region Токовые защиты
        /// <summary>
        /// Each current-protection group spans two slots, so four loads are issued: the second and
        /// first slot of the reserve group, then of the main group. Appending DeviceNumber to each
        /// key keeps requests for different devices distinct.
        /// </summary>
        public void LoadTokDefenses()
        {
            this.LoadSlot(DeviceNumber, this._tokDefenses2Reserve, "LoadTokDefensesReserve2" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._tokDefensesReserve, "LoadTokDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._tokDefenses2Main, "LoadTokDefensesMain2" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._tokDefensesMain, "LoadTokDefensesMain" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Each group is split as 64 words from ToUshort1 into the first slot and 16 words from
        /// ToUshort2 into the second. ConstrainedCopy either copies everything or leaves the
        /// destination unchanged, and it throws if a source is shorter than the count, so in that
        /// case no SaveSlot below runs.
        /// </summary>
        public void SaveTokDefenses()
        {
            Array.ConstrainedCopy(TokDefensesMain.ToUshort1(), 0, _tokDefensesMain.Value,  0, 64);
            Array.ConstrainedCopy(TokDefensesMain.ToUshort2(), 0, _tokDefenses2Main.Value, 0, 16);

            Array.ConstrainedCopy(TokDefensesReserve.ToUshort1(), 0, _tokDefensesReserve.Value,  0, 64);
            Array.ConstrainedCopy(TokDefensesReserve.ToUshort2(), 0, _tokDefenses2Reserve.Value, 0, 16);

            // The two 16-word slots are sent first, then the reserve and main 64-word slots, each
            // under its own key.
            this.SaveSlot(DeviceNumber, this._tokDefenses2Main,    "SaveTokDefensesMain2" + this.DeviceNumber,    this);
            this.SaveSlot(DeviceNumber, this._tokDefenses2Reserve, "SaveTokDefensesReserve2" + this.DeviceNumber, this);

            this.SaveSlot(DeviceNumber, this._tokDefensesReserve, "SaveTokDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(DeviceNumber, this._tokDefensesMain, "SaveTokDefensesMain" + this.DeviceNumber, this);
        }

        /// <summary>
        /// This instance is the source SaveTokDefenses reads, so assigning a new one changes what
        /// the next save sends. The I_main…In_main properties below also read it.
        /// </summary>
        [XmlElement("Токовые_защиты_основные")]
        [DisplayName("Основная группа")]
        [Description("Внешние защиты - основная группа уставок")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Токовые защиты")]
        public CTokDefenses TokDefensesMain
        {
            get { return this._ctokDefensesMain; }
            set { this._ctokDefensesMain = value; }
        }

        [XmlElement("Токовые_защиты_резервные")]
        [DisplayName("Резервная группа")]
        [Description("Внешние защиты - резервная группа уставок")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Токовые защиты")]
        public CTokDefenses TokDefensesReserve
        {
            get { return this._ctokDefensesReserve; }
            set { this._ctokDefensesReserve = value; }
        }

        #region Для HTML_REPORT
        /// <summary>
        /// Flat XML elements for the report: each passes the I, I0, I2 or In field of the main
        /// group straight through, with no conversion.
        /// </summary>
        [XmlElement("I_main")]
        public ushort I_main
        {
            get { return this._ctokDefensesMain.I; }
            set { this._ctokDefensesMain.I = value; }
        }
        [XmlElement("I0_main")]
        public ushort I0_main
        {
            get { return this._ctokDefensesMain.I0; }
            set { this._ctokDefensesMain.I0 = value; }
        }
        [XmlElement("I2_main")]
        public ushort I2_main
        {
            get { return this._ctokDefensesMain.I2; }
            set { this._ctokDefensesMain.I2 = value; }
        }
        [XmlElement("In_main")]
        public ushort In_main
        {
            get { return this._ctokDefensesMain.In; }
            set { this._ctokDefensesMain.In = value; }
        }
        /// <summary>
        /// The same four fields for the reserve group; setting them writes into the reserve
        /// collection, not into a slot buffer.
        /// </summary>
        [XmlElement("I_rez")]
        public ushort I_rez
        {
            get { return this._ctokDefensesReserve.I; }
            set { this._ctokDefensesReserve.I = value; }
        }
        [XmlElement("I0_rez")]
        public ushort I0_rez
        {
            get { return this._ctokDefensesReserve.I0; }
            set { this._ctokDefensesReserve.I0 = value; }
        }
        [XmlElement("I2_rez")]
        public ushort I2_rez
        {
            get { return this._ctokDefensesReserve.I2; }
            set { this._ctokDefensesReserve.I2 = value; }
        }
        [XmlElement("In_rez")]
        public ushort In_rez
        {
            get { return this._ctokDefensesReserve.In; }
            set { this._ctokDefensesReserve.In = value; }
        }
        #endregion
        #endregion
        #region Защиты по напряжению
        /// <summary>
        /// Loads the reserve voltage slot, then the main one.
        /// </summary>
        public void LoadVoltageDefenses()
        {
            this.LoadSlot(DeviceNumber, this._voltageDefensesReserve, "LoadVoltageDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._voltageDefensesMain, "LoadVoltageDefensesMain" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Copies 64 words from each group's ToUshort into its slot, then sends reserve before
        /// main. A shorter source makes ConstrainedCopy throw before either SaveSlot call.
        /// </summary>
        public void SaveVoltageDefenses()
        {
            Array.ConstrainedCopy(VoltageDefensesMain.ToUshort(), 0, _voltageDefensesMain.Value, 0, 64);
            Array.ConstrainedCopy(VoltageDefensesReserve.ToUshort(), 0, _voltageDefensesReserve.Value, 0, 64);

            this.SaveSlot(DeviceNumber, this._voltageDefensesReserve, "SaveVoltageDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(DeviceNumber, this._voltageDefensesMain, "SaveVoltageDefensesMain" + this.DeviceNumber, this);
        }

        public event Handler VoltageDefensesLoadOk;
        public event Handler VoltageDefensesLoadFail;
        public event Handler VoltageDefensesSaveOk;
        public event Handler VoltageDefensesSaveFail;

        /// <summary>
        /// Защиты по напряжению 
        /// </summary>
        [XmlElement("Защиты_напряжения_основные")]
        [DisplayName("Основная группа")]
        [Description("Защиты по напряжению - основная группа уставок")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Защиты по напряжению")]
        public CVoltageDefenses VoltageDefensesMain
        {
            // No setter: callers and the grid edit this one instance in place, and
            // SaveVoltageDefenses reads that same instance.
            get { return this._cvoltageDefensesMain; }
        }

        /// <summary>
        /// Защиты по напряжению
        /// </summary>
        [XmlElement("Защиты_напряжения_резервные")]
        [DisplayName("Резервная группа")]
        [Description("Защиты по напряжению - резервная группа уставок")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Защиты по напряжению")]
        public CVoltageDefenses VoltageDefensesReserve
        {
            get { return this._cvoltageDefensesReserve; }
        }
        #endregion
        #region Защиты по частоте
        /// <summary>
        /// Loads the reserve frequency slot, then the main one.
        /// </summary>
        public void LoadFrequenceDefenses()
        {
            this.LoadSlot(DeviceNumber, this._frequenceDefensesReserve, "LoadFrequenceDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._frequenceDefensesMain, "LoadFrequenceDefensesMain" + this.DeviceNumber, this);
        }

        /// <summary>
        /// The copy length for both groups is the ALARMJOURNAL_RECORD_CNT constant, so each
        /// ToUshort result must hold at least that many words or the copy throws and nothing is
        /// saved.
        /// </summary>
        public void SaveFrequenceDefenses()
        {
            Array.ConstrainedCopy(this.FrequenceDefensesMain.ToUshort(), 0, this._frequenceDefensesMain.Value, 0, MR700.ALARMJOURNAL_RECORD_CNT);
            Array.ConstrainedCopy(this.FrequenceDefensesReserve.ToUshort(), 0, this._frequenceDefensesReserve.Value, 0, MR700.ALARMJOURNAL_RECORD_CNT);

            this.SaveSlot(DeviceNumber, this._frequenceDefensesReserve, "SaveFrequenceDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(DeviceNumber, this._frequenceDefensesMain, "SaveFrequenceDefensesMain" + this.DeviceNumber, this);
        }

        public event Handler FrequenceDefensesLoadOk;
        public event Handler FrequenceDefensesLoadFail;
        public event Handler FrequenceDefensesSaveOk;
        public event Handler FrequenceDefensesSaveFail;

        /// <summary>
        /// Защиты по частоте 
        /// </summary>
        [XmlElement("Защиты_по_частоте_основные")]
        [DisplayName("Основная группа")]
        [Description("Защиты по частоте - основная группа уставок")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Защиты по частоте")]
        public CFrequenceDefenses FrequenceDefensesMain
        {
            // Getter only: edits go into this fixed instance, which SaveFrequenceDefenses copies
            // from.
            get { return this._cFrequenceDefensesMain; }
        }

        /// <summary>
        /// Защиты по частоте
        /// </summary>
        [XmlElement("Защиты_по_частоте_резервные")]
        [DisplayName("Резервная группа")]
        [Description("Защиты по частоте - резервная группа уставок")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Защиты по частоте")]
        public CFrequenceDefenses FrequenceDefensesReserve
        {
            get { return this._cFrequenceDefensesReserve; }
        }
        #endregion
        #region Защиты двигателя
        /// <summary>
        /// The engine slot is one 19-word buffer; the properties below read and write single words
        /// of it directly.
        /// </summary>
        public void LoadEngineDefenses()
        {
            this.LoadSlot(DeviceNumber, this._engineDefenses, "LoadEngineDefenses" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Words 0–18 are overwritten from EngineDefenses.ToUshort() before sending. Values set
        /// through the word properties below, such as EngineHeatingTime on word 0, are therefore
        /// replaced by the collection's values on save.
        /// </summary>
        public void SaveEngineDefenses()
        {
            Array.ConstrainedCopy(this.EngineDefenses.ToUshort(), 0, this._engineDefenses.Value, 0, 19);
            this.SaveSlot(DeviceNumber, this._engineDefenses, "SaveEngineDefenses" + this.DeviceNumber, this);
        }

        public event Handler EngineDefensesLoadOk;
        public event Handler EngineDefensesLoadFail;
        public event Handler EngineDefensesSaveOk;
        public event Handler EngineDefensesSaveFail;

        [XmlElement("Защита_двигателя")]
        [DisplayName("Защита двигателя")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        [Category("Защиты двигателя")]
        public CEngingeDefenses EngineDefenses
        {
            // Getter only; this instance feeds SaveEngineDefenses.
            get { return this._cengineDefenses; }
        }

        /// <summary>
        /// Word 0 is passed through raw, with no time conversion, unlike the GetTime-based
        /// properties.
        /// </summary>
        [XmlElement("Время_нагрева_двигателя")]
        [DisplayName("Время нагрева")]
        [Description("Время нагрева двигателя")]
        [Category("Защиты двигателя")]
        public ushort EngineHeatingTime
        {
            get { return this._engineDefenses.Value[0]; }
            set { this._engineDefenses.Value[0] = value; }
        }
        /// <summary>
        /// Word 1, raw like word 0.
        /// </summary>
        [XmlElement("Время_охлаждения_двигателя")]
        [DisplayName("Время охлаждения")]
        [Description("Время охлаждения двигателя")]
        [Category("Защиты двигателя")]
        public ushort EngineCoolingTime
        {
            get { return this._engineDefenses.Value[1]; }
            set { this._engineDefenses.Value[1] = value; }
        }
        /// <summary>
        /// Word 2 is scaled with K_4000. Reading passes the fixed version string "1.11" instead of
        /// DeviceVersion, so the result does not vary with the device's version. Words 3, 5 and 13
        /// do the same.
        /// </summary>
        [XmlElement("Ток_двигателя")]
        [DisplayName("Ток двигателя")]
        [Description("Ток двигателя,In")]
        [Category("Защиты двигателя")]
        public double EngineIn
        {
            get { return Version1.Measuring.GetConstraint(this._engineDefenses.Value[2], Version1.ConstraintKoefficient.K_4000, "1.11"); }
            set { this._engineDefenses.Value[2] = Version1.Measuring.SetConstraint(value, Version1.ConstraintKoefficient.K_4000); }
        }
        /// <summary>
        /// Word 3, same K_4000 scaling and fixed version string as word 2.
        /// </summary>
        [XmlElement("Уставка_срабатывания_двигателя")]
        [DisplayName("Уставка срабатывания")]
        [Description("Уставка срабатывания,Iп")]
        [Category("Защиты двигателя")]
        public double EngineWorkConstraint
        {
            get { return Version1.Measuring.GetConstraint(this._engineDefenses.Value[3], Version1.ConstraintKoefficient.K_4000, "1.11"); }
            set { this._engineDefenses.Value[3] = Version1.Measuring.SetConstraint(value, Version1.ConstraintKoefficient.K_4000); }
        }
        /// <summary>
        /// Word 4 uses the same GetTime/SetTime encoding as the automatics times.
        /// </summary>
        [XmlElement("Время_пуска_двигателя")]
        [DisplayName("Время пуска")]
        [Category("Защиты двигателя")]
        public ulong EnginePuskTime
        {
            get { return Version1.Measuring.GetTime(this._engineDefenses.Value[4]); }
            set { this._engineDefenses.Value[4] = Version1.Measuring.SetTime(value); }
        }
        /// <summary>
        /// Word 5 is scaled with K_25600 and the fixed "1.11" version string.
        /// </summary>
        [XmlElement("Гор_состояние_двигателя")]
        [DisplayName("Состояние двигателя")]
        [Description("Состояние двигателя,%")]
        [Category("Защиты двигателя")]
        public double EngineHeatPuskConstraint
        {
            get { return Version1.Measuring.GetConstraint(this._engineDefenses.Value[5], Version1.ConstraintKoefficient.K_25600, "1.11"); }
            set { this._engineDefenses.Value[5] = Version1.Measuring.SetConstraint(value, Version1.ConstraintKoefficient.K_25600); }
        }
        /// <summary>
        /// The getter uses only the low byte of word 6, so a stored 0x0103 reads as Logic position
        /// 3. The setter writes the whole word, which leaves the high byte zero for any valid
        /// position.
        /// </summary>
        [XmlElement("Вход_Q_сброс")]
        [DisplayName("Вход Q сброс")]
        [TypeConverter(typeof(Version1.LogicTypeConverter))]
        [Category("Защиты двигателя")]
        public string EngineResetQ
        {
            get
            {
                // Masking with 0xFF caps the index at 255 before the clamp to the list length.
                ushort ind = (ushort)(this._engineDefenses.Value[6] & 0xFF);
                if (ind >= Version1.Strings.Logic.Count) ind = (ushort)(Version1.Strings.Logic.Count - 1);
                return Version1.Strings.Logic[ind];
            }
            set { this._engineDefenses.Value[6] = (ushort)Version1.Strings.Logic.IndexOf(value); }
        }
        /// <summary>
        /// Word 7, same low-byte lookup and whole-word write as word 6.
        /// </summary>
        [XmlElement("Вход_N_пуск")]
        [DisplayName("Вход N пуск")]
        [TypeConverter(typeof(Version1.LogicTypeConverter))]
        [Category("Защиты двигателя")]
        public string EnginePuskN
        {
            get
            {
                ushort ind = (ushort)(this._engineDefenses.Value[7] & 0xFF);
                if (ind >= Version1.Strings.Logic.Count) ind = (ushort)(Version1.Strings.Logic.Count - 1);
                return Version1.Strings.Logic[ind];
            }
            set { this._engineDefenses.Value[7] = (ushort)Version1.Strings.Logic.IndexOf(value); }
        }
        /// <summary>
        /// Only bit 0 of word 12 is used, and the getter reports it as one of two fixed texts. The
        /// setter looks the text up in ModesLight: position 0 clears the bit and any other result,
        /// including -1 for unknown text, sets it. The other bits of word 12 are kept.
        /// </summary>
        [XmlElement("Режим_Q")]
        [DisplayName("Режим Q")]
        [TypeConverter(typeof(Version1.ModeLightTypeConverter))]
        [Category("Защиты двигателя")]
        public string QMode
        {
            get
            {
                var res = "";
                res = Common.GetBit(this._engineDefenses.Value[12], 0) ? "Введено" : "Выведено";
                return res;
            }
            set
            {
                var index = Version1.Strings.ModesLight.IndexOf(value);
                this._engineDefenses.Value[12] = index == 0
                    ? Common.SetBit(this._engineDefenses.Value[12], 0, false)
                    : Common.SetBit(this._engineDefenses.Value[12], 0, true);
            }
        }
        /// <summary>
        /// Word 13 uses K_25600 scaling with the fixed version string, like word 5.
        /// </summary>
        [XmlElement("Уставка_Q")]
        [DisplayName("Уставка Q")]
        [Category("Защиты двигателя")]
        public double QConstraint
        {
            get { return Version1.Measuring.GetConstraint(this._engineDefenses.Value[13], Version1.ConstraintKoefficient.K_25600, "1.11"); }
            set { this._engineDefenses.Value[13] = Version1.Measuring.SetConstraint(value, Version1.ConstraintKoefficient.K_25600); }
        }
        /// <summary>
        /// Word 14 is passed through raw.
        /// </summary>
        [XmlElement("Время_Q")]
        [DisplayName("Время Q")]
        [Category("Защиты двигателя")]
        public ushort QTime
        {
            get { return this._engineDefenses.Value[14]; }
            set { this._engineDefenses.Value[14] = value; }
        }
        /// <summary>
        /// The start count is word 16 and the hot-start count below is word 15, so these two
        /// properties are not in word order.
        /// </summary>
        [XmlElement("N_пуск")]
        [DisplayName("Число пусков")]
        [Category("Защиты двигателя")]
        public ushort BlockingPuskCount
        {
            get { return this._engineDefenses.Value[16]; }
            set { this._engineDefenses.Value[16] = value; }
        }
        [XmlElement("N_гор")]
        [DisplayName("Число гор.пусков")]
        [Category("Защиты двигателя")]
        public ushort BlockingHeatCount
        {
            get { return this._engineDefenses.Value[15]; }
            set { this._engineDefenses.Value[15] = value; }
        }
        /// <summary>
        /// Words 17 and 18 are raw pass-throughs.
        /// </summary>
        [XmlElement("T_длит")]
        [DisplayName("Длительность блокировки")]
        [Category("Защиты двигателя")]
        public ushort BlockingDuration
        {
            get { return this._engineDefenses.Value[17]; }
            set { this._engineDefenses.Value[17] = value; }
        }
        [XmlElement("T_блок")]
        [DisplayName("Время блокировки")]
        [Category("Защиты двигателя")]
        public ushort BlockingTime
        {
            get { return this._engineDefenses.Value[18]; }
            set { this._engineDefenses.Value[18] = value; }
        }
        #endregion

        #region Осцилограф

        /// <summary>
        /// Read-only access to the oscilloscope object held by this device.
        /// </summary>
        public SYREDOR.Devices.Oscilloscope Oscilloscope
        {
            get { return this._oscilloscope; }
        }

        #endregion
        #region Время,диагностика,аналоговые,входные сигналы
        /// <summary>
        /// Repeated load of the date-time slot. new TimeSpan(1000) is 1000 ticks, that is 0.1 ms;
        /// how that span and the 10 are used is decided by LoadSlotCycle.
        /// </summary>
        public void LoadTimeCycle()
        {
            this.LoadSlotCycle(DeviceNumber, this._datetime, "LoadDateTime" + this.DeviceNumber, new TimeSpan(1000), 10, this);
        }

        /// <summary>
        /// Converts between the slot's words and a byte array through Common. Browsable(false)
        /// hides it from the property grid, but as a public read/write property XmlSerializer still
        /// writes it, as base64.
        /// </summary>
        [Browsable(false)]
        public byte[] DateTime
        {
            get { return Common.TOBYTES(this._datetime.Value, true); }
            set { this._datetime.Value = Common.TOWORDS(value, true); }
        }

        /// <summary>
        /// Uses LoadBitSlot rather than LoadSlot, under the same key as the cyclic diagnostic load
        /// below.
        /// </summary>
        public void LoadDiagnostic()
        {
            this.LoadBitSlot(DeviceNumber, this._diagnostic, "LoadDiagnostic" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Same key and span as the one-shot load, so both paths report through the same name.
        /// </summary>
        public void LoadDiagnosticCycle()
        {
            this.LoadSlotCycle(DeviceNumber, this._diagnostic, "LoadDiagnostic" + this.DeviceNumber, new TimeSpan(1000), 10, this);
        }

        /// <summary>
        /// Cyclic analog load using the same key as the one-shot LoadAnalogSignals.
        /// </summary>
        public void LoadAnalogSignalsCycle()
        {
            this.LoadSlotCycle(DeviceNumber, this._analog, "LoadAnalogSignals" + this.DeviceNumber, new TimeSpan(1000), 10, this);
        }

        public void LoadAnalogSignals()
        {
            this.LoadSlot(DeviceNumber, this._analog, "LoadAnalogSignals" + this.DeviceNumber, this);
        }
        /// <summary>
        /// Also loads the _konfCount slot in the same call, under a key built in a different form
        /// from the other keys.
        /// </summary>
        public void LoadInputSignals()
        {
            this.LoadSlot(DeviceNumber, this._inputSignals, "LoadInputSignals" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._konfCount, "№" + this.DeviceNumber + " загрузить конфигурацию", this);
        }
        public void LoadOutputSignals()
        {
            this.LoadSlot(DeviceNumber, this._outputSignals, "LoadOutputSignals" + this.DeviceNumber, this);
        }
        #endregion
        #region Внешние защиты

        /// <summary>
        /// One slot holds all external defenses.
        /// </summary>
        public void LoadExternalDefenses()
        {
            this.LoadSlot(DeviceNumber, this._externalDefenses, "LoadExternalDefenses" + this.DeviceNumber, this);
        }

        /// <summary>
        /// The collection is copied (48 words) only when it holds exactly 8 entries. Otherwise the
        /// slot buffer is sent as it was last loaded or set, and the collection's edits are not
        /// included.
        /// </summary>
        public void SaveExternalDefenses()
        {
            if (8 == this.ExternalDefenses.Count)
            {
                Array.ConstrainedCopy(ExternalDefenses.ToUshort(), 0, _externalDefenses.Value, 0, 48);
            }
            this.SaveSlot(DeviceNumber, this._externalDefenses, "SaveExternalDefenses" + this.DeviceNumber, this);
        }
        #endregion
    }
}
