/*
 * Holds one setpoint group in the 771 layout for the variant whose Apv field is
 * ApvStructVers121or316 rather than ApvStruct. Every other field type matches GroupSetpoint771,
 * and so do the Layout order 0 to 12 and the BindingProperty order 0 to 12. As there, the two
 * orders differ, so a field's layout index does not give its binding index. Each property reads or
 * replaces its field reference directly.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Apv;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Engine;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Omp;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Sihronizm;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.AcCountLoad;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.CheckTn;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Swing;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Z;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.HFL;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    public class GroupSetpoint771Vers121 : StructBase
    {
        #region [Private fields]

        
        [Layout(0)] private DefensesSetpointsStruct771 _defensesSetpoints;//Параметры МТЗ
        /// <summary>
        /// The only field whose type differs from GroupSetpoint771. It keeps Layout 1 and is still
        /// exposed as binding 5.
        /// </summary>
        [Layout(1)] private ApvStructVers121or316 _apv; //АПВ
        /// <summary>
        /// Layout 2 here is reached through binding 8, InputLogicSignal.
        /// </summary>
        [Layout(2)] private AllInputLogicStruct _inputLogicSignal;//Параметры лог сигналов
        /// <summary>
        /// Layout 3 is reached through binding 1. The Layout 3 to 6 fields map to bindings 1 to 4
        /// in the same relative order.
        /// </summary>
        [Layout(3)] private ResistanceStruct _resistanceParam;//Параметры Дистанционной защиты
        [Layout(4)] private AcCountLoadStruct _acCountLoad;//Параметры АЧР
        [Layout(5)] private CheckTnStruct _checkTn;//ВНР
        [Layout(6)] private SwingStruct _swing;//Качания
        /// <summary>
        /// Layout 7 and 8 appear as bindings 6 and 7, each one below their layout number.
        /// </summary>
        [Layout(7)] private TermConfigStruct _termConfig;//Тепловая модель
        [Layout(8)] private MeasureTransStruct _measureTrans;//Коэффициенты трансформации
        [Layout(9)] private SinhronizmStruct _sinhronizm;//Синхронизм
        [Layout(10)] private ConfigurationOpmStruct _omp;//ConfigurationOpmStruct
        /// <summary>
        /// Layouts 11 and 12 have the same binding numbers and close both sequences.
        /// </summary>
        [Layout(11)] private DzStruct _hfl1;
        [Layout(12)] private TznpStruct _hfl2;
        #endregion [Private fields]

        #region [Properties]

        /// <summary>
        /// The properties follow binding order, not field order. Changing a Layout index leaves the
        /// binding numbers unchanged, and the reverse also holds.
        /// </summary>
        [BindingProperty(0)]
        public DefensesSetpointsStruct771 DefensesSetpoints
        {
            get => this._defensesSetpoints;
            // Replaces the stored reference rather than copying into the held object. An object
            // read earlier through the getter is no longer the one this group holds.
            set => this._defensesSetpoints = value;
        }

        [BindingProperty(1)]
        public ResistanceStruct ResistanceParam
        {
            get => this._resistanceParam;
            set => this._resistanceParam = value;
        }

        [BindingProperty(2)]
        public AcCountLoadStruct AcCountLoad
        {
            get => this._acCountLoad;
            set => this._acCountLoad = value;
        }

        [BindingProperty(3)]
        public CheckTnStruct CheckTn
        {
            get => this._checkTn;
            set => this._checkTn = value;
        }

        [BindingProperty(4)]
        public SwingStruct Swing
        {
            get => this._swing;
            set => this._swing = value;
        }

        /// <summary>
        /// The property type follows the field, ApvStructVers121or316. A value of the ApvStruct
        /// type used by GroupSetpoint771 cannot be assigned here.
        /// </summary>
        [BindingProperty(5)]
        public ApvStructVers121or316 Apv
        {
            get => this._apv;
            set => this._apv = value;
        }

        [BindingProperty(6)]
        public TermConfigStruct TermConfig
        {
            get => this._termConfig;
            set => this._termConfig = value;
        }
        [BindingProperty(7)]
        public MeasureTransStruct MeasureTrans
        {
            get => this._measureTrans;
            set => this._measureTrans = value;
        }

        [BindingProperty(8)]
        public AllInputLogicStruct InputLogicSignal
        {
            get => this._inputLogicSignal;
            set => this._inputLogicSignal = value;
        }

        [BindingProperty(9)]
        public SinhronizmStruct Sinhronizm
        {
            get => this._sinhronizm;
            set => this._sinhronizm = value;
        }

        [BindingProperty(10)]
        public ConfigurationOpmStruct Omp
        {
            get => this._omp;
            set => this._omp = value;
        }

        /// <summary>
        /// Hfl1 and Hfl2 are exposed here as bindings 11 and 12, the same as in GroupSetpoint771.
        /// </summary>
        [BindingProperty(11)]
        public DzStruct Hfl1 { get => _hfl1; set => _hfl1 = value; }
        [BindingProperty(12)]
        public TznpStruct Hfl2 { get => _hfl2; set => _hfl2 = value; }
        #endregion [Properties]
    }
}
