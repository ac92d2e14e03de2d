/*
 * Holds one setpoint group of the Z6 layout: sixteen setting blocks at layout positions 0 to 15,
 * followed by a 226-value ushort reserve at 16. Each block is bound through a property whose
 * BindingProperty index equals its layout position. AllGroupSetpointStructZ6 holds four of these
 * and returns them without cloning, so edits through these setters change the stored group. With
 * no XmlElement attributes, XmlSerializer names the elements after the properties.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR7LDP.Configuration.Structures.AcCountLoad;
using SYREDOR.MR7LDP.Configuration.Structures.Apv;
using SYREDOR.MR7LDP.Configuration.Structures.Avr;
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
    public class GroupSetpointStructZ6 : StructBase
    {
        /// <summary>
        /// Z6 defense setpoints; the rest of the group uses the same block types as the Z10 group,
        /// apart from AvrStruct.
        /// </summary>
        [Layout(0)] private DefensesSetpointsStructZ6 _defensesSetpoints; //Дефензы
        /// <summary>
        /// AvrStruct at position 1 exists only in this group type, so every later block sits one
        /// position higher than in the Z10 group: Resistance at 2 instead of 1, CheckTt at 15
        /// instead of 14.
        /// </summary>
        [Layout(1)] private AvrStruct _avr; //АВР
        [Layout(2)] private ResistanceStruct _resistance; //Сопротивления
        [Layout(3)] private OpfStruct _opf; //ОПФ
        [Layout(4)] private AcCountLoadStruct _acCountLoad;//АЧР
        [Layout(5)] private CheckTnStruct _checkTn; //Неисправность цепей ТН
        [Layout(6)] private SwingStruct _swing; //Качания
        [Layout(7)] private ApvStruct _apv; //АПВ
        [Layout(8)] private TermConfigStruct _termConfig; //ТЭнд
        /// <summary>
        /// Each of the four groups carries its own input logic block.
        /// </summary>
        [Layout(9)] private AllInputLogicStruct _inputLogicSignal; //входная логика
        [Layout(10)] private SinhronizmStruct _sinhronizm; //Синхронизм
        [Layout(11)] private MeasureTransStruct _measureTrans; //ТТНП
        [Layout(12)] private ConfigurationOmpStruct _omp; //ОМП
        [Layout(13)] private DzStruct _dz; //дифф.защита
        [Layout(14)] private TznpStruct _tznp; //ТЗНП
        [Layout(15)] private CheckTtStruct _checkTt; //Неисправность цепей ТТ
        /// <summary>
        /// The reserve has no property, so it gets no binding index and is not written to XML; its
        /// size of 226 matches the Z10 group's reserve.
        /// </summary>
        [Layout(16, Count = 226)] private ushort[] _res;

        [BindingProperty(0)]
        public DefensesSetpointsStructZ6 DefensesSetpoints
        {
            get { return this._defensesSetpoints; }
            set { this._defensesSetpoints = value; }
        }

        /// <summary>
        /// Avr takes binding index 1, so each later binding index is also one higher than its Z10
        /// counterpart, for example Dz at 13 instead of 12.
        /// </summary>
        [BindingProperty(1)]
        public AvrStruct Avr
        {
            get { return this._avr; }
            set { this._avr = value; }
        }

        [BindingProperty(2)]
        public ResistanceStruct Resistance
        {
            get { return this._resistance; }
            set { this._resistance = value; }
        }

        [BindingProperty(3)]
        public OpfStruct Opf
        {
            get { return _opf; }
            set { _opf = value; }
        }

        [BindingProperty(4)]
        public AcCountLoadStruct AcCountLoad
        {
            get { return _acCountLoad; }
            set { _acCountLoad = value; }
        }

        [BindingProperty(5)]
        public CheckTnStruct CheckTn
        {
            get { return _checkTn; }
            set { _checkTn = value; }
        }

        [BindingProperty(6)]
        public SwingStruct Swing
        {
            get { return _swing; }
            set { _swing = value; }
        }

        [BindingProperty(7)]
        public ApvStruct Apv
        {
            get { return _apv; }
            set { _apv = value; }
        }

        [BindingProperty(8)]
        public TermConfigStruct TermConfig
        {
            get { return _termConfig; }
            set { _termConfig = value; }
        }

        [BindingProperty(9)]
        public AllInputLogicStruct InputLogicSignal
        {
            get { return _inputLogicSignal; }
            set { _inputLogicSignal = value; }
        }

        [BindingProperty(10)]
        public SinhronizmStruct Sinhronizm
        {
            get { return _sinhronizm; }
            set { _sinhronizm = value; }
        }

        [BindingProperty(11)]
        public MeasureTransStruct MeasureTrans
        {
            get { return _measureTrans; }
            set { _measureTrans = value; }
        }

        [BindingProperty(12)]
        public ConfigurationOmpStruct Omp
        {
            get { return _omp; }
            set { _omp = value; }
        }

        [BindingProperty(13)]
        public DzStruct Dz
        {
            get { return _dz; }
            set { _dz = value; }
        }

        [BindingProperty(14)]
        public TznpStruct Tznp
        {
            get { return _tznp; }
            set { _tznp = value; }
        }

        /// <summary>
        /// CheckTt closes the bound blocks at index 15; the reserve after it at 16 is not bound.
        /// </summary>
        [BindingProperty(15)]
        public CheckTtStruct CheckTt
        {
            get => this._checkTt;
            set => this._checkTt = value;
        }
    }
}
