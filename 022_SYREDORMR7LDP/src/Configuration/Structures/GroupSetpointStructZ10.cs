/*
 * Holds one setpoint group of the Z10 layout: fifteen setting blocks at layout positions 0 to 14,
 * then a reserve of 226 ushort values at 15. Every block except the reserve has a property whose
 * BindingProperty index equals its layout position. AllGroupSetpointStructZ10 holds four of these
 * and hands out clones of them. The properties have no XmlElement names, so XmlSerializer writes
 * them under their property names.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR7LDP.Configuration.Structures.AcCountLoad;
using SYREDOR.MR7LDP.Configuration.Structures.Apv;
using SYREDOR.MR7LDP.Configuration.Structures.CheckTn;
using SYREDOR.MR7LDP.Configuration.Structures.CheckTt;
using SYREDOR.MR7LDP.Configuration.Structures.Defenses;
using SYREDOR.MR7LDP.Configuration.Structures.Defenses.Z;
using SYREDOR.MR7LDP.Configuration.Structures.Engine;
using SYREDOR.MR7LDP.Configuration.Structures.HFL;
using SYREDOR.MR7LDP.Configuration.Structures.Ls;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Configuration.Structures.Omp;
using SYREDOR.MR7LDP.Configuration.Structures.Opf;
using SYREDOR.MR7LDP.Configuration.Structures.Sihronizm;
using SYREDOR.MR7LDP.Configuration.Structures.Swing;

namespace SYREDOR.MR7LDP.Configuration.Structures
{
    public class GroupSetpointStructZ10 : StructBase
    {
        /// <summary>
        /// Z10 defense setpoints. Apart from this type, the Z6 group differs only by an extra
        /// AvrStruct at position 1, which moves each later block one position up there.
        /// </summary>
        [Layout(0)] private DefensesSetpointsStructZ10 _defensesSetpoints; //Дефензы
        [Layout(1)] private ResistanceStruct _resistance; //Сопротивления
        [Layout(2)] private OpfStruct _opf; //ОПФ
        [Layout(3)] private AcCountLoadStruct _acCountLoad;//АЧР
        [Layout(4)] private CheckTnStruct _checkTn; //Неисправность цепей ТН
        [Layout(5)] private SwingStruct _swing; //Качания
        [Layout(6)] private ApvStruct _apv; //АПВ
        [Layout(7)] private TermConfigStruct _termConfig; //ТЭнд
        /// <summary>
        /// Input logic lives inside the group, so each of the four groups carries its own copy.
        /// </summary>
        [Layout(8)] private AllInputLogicStruct _inputLogicSignal; //входная логика
        [Layout(9)] private SinhronizmStruct _sinhronizm; //Синхронизм
        [Layout(10)] private MeasureTransStruct _measureTrans; //ТТНП
        [Layout(11)] private ConfigurationOmpStruct _omp; //ОМП
        [Layout(12)] private DzStruct _dz; //дифф.защита
        [Layout(13)] private TznpStruct _tznp; //ТЗНП
        [Layout(14)] private CheckTtStruct _checkTt; //Неисправность цепей ТТ
        /// <summary>
        /// The reserve has no property, so it takes no binding index, and XmlSerializer, which
        /// ignores private fields, leaves it out of the file.
        /// </summary>
        [Layout(15, Count = 226)] private ushort[] _res;

        /// <summary>
        /// Binding indices here match layout positions one to one; for example, Resistance is
        /// binding 1 and layout 1, while in the Z6 group it sits at 2.
        /// </summary>
        [BindingProperty(0)]
        public DefensesSetpointsStructZ10 DefensesSetpoints
        {
            get { return this._defensesSetpoints; }
            set { this._defensesSetpoints = value; }
        }

        [BindingProperty(1)]
        public ResistanceStruct Resistance
        {
            get { return this._resistance; }
            set { this._resistance = value; }
        }

        [BindingProperty(2)]
        public OpfStruct Opf
        {
            get { return _opf; }
            set { _opf = value; }
        }

        [BindingProperty(3)]
        public AcCountLoadStruct AcCountLoad
        {
            get { return _acCountLoad; }
            set { _acCountLoad = value; }
        }

        [BindingProperty(4)]
        public CheckTnStruct CheckTn
        {
            get { return _checkTn; }
            set { _checkTn = value; }
        }

        [BindingProperty(5)]
        public SwingStruct Swing
        {
            get { return _swing; }
            set { _swing = value; }
        }

        [BindingProperty(6)]
        public ApvStruct Apv
        {
            get { return _apv; }
            set { _apv = value; }
        }

        [BindingProperty(7)]
        public TermConfigStruct TermConfig
        {
            get { return _termConfig; }
            set { _termConfig = value; }
        }

        [BindingProperty(8)]
        public AllInputLogicStruct InputLogicSignal
        {
            get { return _inputLogicSignal; }
            set { _inputLogicSignal = value; }
        }

        [BindingProperty(9)]
        public SinhronizmStruct Sinhronizm
        {
            get { return _sinhronizm; }
            set { _sinhronizm = value; }
        }

        [BindingProperty(10)]
        public MeasureTransStruct MeasureTrans
        {
            get { return _measureTrans; }
            set { _measureTrans = value; }
        }

        [BindingProperty(11)]
        public ConfigurationOmpStruct Omp
        {
            get { return _omp; }
            set { _omp = value; }
        }

        /// <summary>
        /// Written to XML as an element named Dz, since no XmlElement attribute renames it; the
        /// same holds for every property in this class.
        /// </summary>
        [BindingProperty(12)]
        public DzStruct Dz
        {
            get { return _dz; }
            set { _dz = value; }
        }

        [BindingProperty(13)]
        public TznpStruct Tznp
        {
            get { return _tznp; }
            set { _tznp = value; }
        }

        /// <summary>
        /// CheckTt is the last bound block, at index 14; the reserve after it at position 15 has no
        /// binding.
        /// </summary>
        [BindingProperty(14)]
        public CheckTtStruct CheckTt
        {
            get => this._checkTt;
            set => this._checkTt = value;
        }
    }
}
