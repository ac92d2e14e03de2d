/*
 * Holds one setpoint group as thirteen nested structures at Layout 0 to 12. Only eleven are
 * exposed, as properties at bindings 0 to 10. It pairs DefensesSetpointsStruct with the
 * ApvStructVers121or316 type also used by GroupSetpoint771Vers121. Layout and binding orders
 * differ: Apv is Layout 1 but binding 5, and InputLogicSignal is Layout 2 but binding 8. The two
 * Hfl fields take layout slots without any property.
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
    public class GroupSetpointVers316 : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// DefensesSetpointsStruct, not the DefensesSetpointsStruct771 used by both 771 classes.
        /// </summary>
        [Layout(0)] private DefensesSetpointsStruct _defensesSetpoints;//Параметры МТЗ
        /// <summary>
        /// Layout 1 here is reached through binding 5, Apv.
        /// </summary>
        [Layout(1)] private ApvStructVers121or316 _apv; //АПВ
        [Layout(2)] private AllInputLogicStruct _inputLogicSignal;//Параметры лог сигналов
        /// <summary>
        /// Layouts 3 to 6 map to bindings 1 to 4 in the same relative order.
        /// </summary>
        [Layout(3)] private ResistanceStruct _resistanceParam;//Параметры Дистанционной защиты
        [Layout(4)] private AcCountLoadStruct _acCountLoad;//Параметры АЧР
        [Layout(5)] private CheckTnStruct _checkTn;//ВНР
        [Layout(6)] private SwingStruct _swing;//Качания
        /// <summary>
        /// Layouts 7 and 8 map to bindings 6 and 7.
        /// </summary>
        [Layout(7)] private TermConfigStruct _termConfig;//Тепловая модель
        [Layout(8)] private MeasureTransStruct _measureTrans;//Коэффициенты трансформации
        [Layout(9)] private SinhronizmStruct _sinhronizm;//Синхронизм
        [Layout(10)] private ConfigurationOpmStruct _omp;//ConfigurationOpmStruct
        /// <summary>
        /// _hfl1 and _hfl2 have no property in this class, so no binding index reaches them. In
        /// both 771 classes they are bindings 11 and 12.
        /// </summary>
        [Layout(11)] private DzStruct _hfl1;
        [Layout(12)] private TznpStruct _hfl2;
        #endregion [Private fields]
        #region [Properties]
        /// <summary>
        /// The properties follow binding order, not field order. A Layout index can change without
        /// moving any binding number.
        /// </summary>
        [BindingProperty(0)]
        public DefensesSetpointsStruct DefensesSetpoints
        {
            get => this._defensesSetpoints;
            // Stores the given reference as is, so the caller and this group share the object. A
            // null value is stored as null.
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
        /// The property type follows the field. An ApvStruct value from GroupSetpoint771 or
        /// GroupSetpointOBR cannot be assigned here.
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

        /// <summary>
        /// Binding 10 is the last one here. It matches Layout 10, as binding 9 matches Layout 9.
        /// </summary>
        [BindingProperty(10)]
        public ConfigurationOpmStruct Omp
        {
            get => this._omp;
            set => this._omp = value;
        }
        #endregion [Properties]
    }
}
