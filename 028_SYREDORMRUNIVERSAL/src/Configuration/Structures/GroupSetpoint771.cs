/*
 * Holds one setpoint group in the 771 layout as thirteen nested structures. Layout numbers the
 * fields 0 to 12 and BindingProperty numbers the properties 0 to 12, in a different order, so a
 * field's layout index is not its binding index. For example, Apv is Layout 1 but binding 5, and
 * InputLogicSignal is Layout 2 but binding 8. Each property reads or replaces its field with no
 * copying or checks, unlike AllGroupSetpointStruct, whose setter copies into the existing array.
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
    public class GroupSetpoint771 : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// Layout 0 and binding 0 agree. Of the other fields, only 9 to 12 keep the same number in
        /// both orders.
        /// </summary>
        [Layout(0)] private DefensesSetpointsStruct771 _defensesSetpoints;

        /// <summary>
        /// Layout 1, exposed as binding 5 through Apv.
        /// </summary>
        [Layout(1)] private ApvStruct _apv;

        /// <summary>
        /// Layout 2, exposed as binding 8 through InputLogicSignal.
        /// </summary>
        [Layout(2)] private AllInputLogicStruct _inputLogicSignal;

        /// <summary>
        /// Layout 3, exposed as binding 1 through ResistanceParam. Layouts 3 to 6 all map to
        /// bindings 1 to 4.
        /// </summary>
        [Layout(3)] private ResistanceStruct _resistanceParam;

        [Layout(4)] private AcCountLoadStruct _acCountLoad;

        [Layout(5)] private CheckTnStruct _checkTn;

        [Layout(6)] private SwingStruct _swing;

        /// <summary>
        /// Layout 7 becomes binding 6 and Layout 8 becomes binding 7, each one lower.
        /// </summary>
        [Layout(7)] private TermConfigStruct _termConfig;

        [Layout(8)] private MeasureTransStruct _measureTrans;

        [Layout(9)] private SinhronizmStruct _sinhronizm;

        [Layout(10)] private ConfigurationOpmStruct _omp;
        [Layout(11)] private DzStruct _hfl1;
        [Layout(12)] private TznpStruct _hfl2;
        #endregion [Private fields]

        #region [Properties]
        /// <summary>
        /// The properties are declared in binding order, not field order. Reordering the fields or
        /// their Layout indices leaves the binding numbers as they are.
        /// </summary>
        [BindingProperty(0)]
        public DefensesSetpointsStruct771 DefensesSetpoints
        {
            get => this._defensesSetpoints;
            // Stores the given reference as is, so the caller and this group share the object
            // afterwards. A null value is stored as null.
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
        
        [BindingProperty(5)]
        public ApvStruct Apv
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
        /// Hfl1 and Hfl2 keep equal layout and binding numbers, 11 and 12, and close both
        /// sequences.
        /// </summary>
        [BindingProperty(11)]
        public DzStruct Hfl1 { get => _hfl1; set => _hfl1 = value; }
        [BindingProperty(12)]
        public TznpStruct Hfl2 { get => _hfl2; set => _hfl2 = value; }
        #endregion [Properties]
    }
}
