/*
 * Lays out one setpoint group as nine blocks numbered by Layout 0–8, from
 * DefensesSetpointsStructOBR through TznpStruct, with a two-value ushort array at Layout 3. Only
 * the first three blocks are exposed, as BindingProperty 0–2; the other six fields have no
 * accessors in this class, and the class carries no XML attributes of its own.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.AntiBounce;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.BlockInput;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Commands;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.InputSignals;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Goose;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.RelayInd;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Switch;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.UROV;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Vls;
using SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Sihronizm;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Omp;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Apv;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.HFL;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    public class GroupSetpointOBRd114 : StructBase
    {
        #region [Private fields]

        [Layout(0)]
        private DefensesSetpointsStructOBR _defensesSetpoints; //защиты.
        [Layout(1)]
        private ApvStruct _apv; //АПВ
        [Layout(2)]
        private AllInputLogicStructOBR _inputLogicSignal; // Логика защит
        /// <summary>
        /// Two raw ushort values between the input logic block and MeasureTransStruct; unlike the
        /// reserves in the full configuration, this array is not marked Ignore.
        /// </summary>
        [Layout(3, Count = 2)] private ushort[] _termConfig;
        [Layout(4)]
        private MeasureTransStruct _measureTrans; // Параметры измерительного преобразователя
        [Layout(5)]
        private SinhronizmStruct _sinhronizm; // Параметры синхронизма
        [Layout(6)]
        private ConfigurationOpmStruct _omp;
        [Layout(7)]
        private DzStruct _hfl1;
        [Layout(8)]
        private TznpStruct _hfl2;

        #endregion [Private fields]

        /// <summary>
        /// BindingProperty 0–2 match Layout 0–2 one to one, and no BindingProperty is declared for
        /// Layout 3 to 8.
        /// </summary>
        [BindingProperty(0)]
        public DefensesSetpointsStructOBR DefensesSetpoints
        {
            get { return this._defensesSetpoints; }
            set { this._defensesSetpoints = value; }
        }

        [BindingProperty(1)]
        public ApvStruct Apv
        {
            get { return this._apv; }
            set { this._apv = value; }
        }

        [BindingProperty(2)]
        public AllInputLogicStructOBR InputLogicSignal
        {
            get { return this._inputLogicSignal; }
            set { this._inputLogicSignal = value; }
        }
    }
}
