/*
 * Lays out one setpoint group as ten fields at Layout 0 to 9 but exposes only the first three as
 * properties, at bindings 0 to 2. The seven fields from Layout 3 onward take their slots in the
 * layout, but no property in this class reads or writes them.
 */
using System;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Apv;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Engine;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Omp;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Sihronizm;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.HFL;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    public class GroupSetpointOBR : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// DefensesSetpointsStructOBR is used only by this class among the group layouts shown.
        /// </summary>
        [Layout(0)] private DefensesSetpointsStructOBR _defensesSetpoints;//25b Параметры МТЗ
        [Layout(1)] private ApvStruct _apv; //АПВ
        [Layout(2)] private AllInputLogicStruct _inputLogicSignal;//Параметры лог сигналов
        /// <summary>
        /// A block of 64 UInt16 words with no property. It takes the slot where the 771 layouts
        /// place resistance, load-count, TN-check and swing structures.
        /// </summary>
        [Layout(3, Count = 64)] private UInt16[] _reservs;
        /// <summary>
        /// Two raw UInt16 words instead of a TermConfigStruct. The values are held without any
        /// typed view or property.
        /// </summary>
        [Layout(4, Count = 2)] private UInt16[] _termConfig;//4+2=6 b Тепловая модель
        [Layout(5)] private MeasureTransStruct _measureTrans;//Коэффициенты трансформации
        [Layout(6)] private SinhronizmStruct _sinhronizm;//Синхронизм
        [Layout(7)] private ConfigurationOpmStruct _omp;//ConfigurationOpmStruct
        [Layout(8)] private DzStruct _hfl1;
        [Layout(9)] private TznpStruct _hfl2;
        #endregion [Private fields]
        #region [Properties]
        /// <summary>
        /// Bindings 0 to 2 line up with Layouts 0 to 2. Each property stores or returns its field
        /// reference with no copying.
        /// </summary>
        [BindingProperty(0)]
        public DefensesSetpointsStructOBR DefensesSetpoints
        {
            get => this._defensesSetpoints;
            set => this._defensesSetpoints = value;
        }

        [BindingProperty(1)]
        public ApvStruct Apv
        {
            get => this._apv;
            set => this._apv = value;
        }

        [BindingProperty(2)]
        public AllInputLogicStruct InputLogicSignal
        {
            get => this._inputLogicSignal;
            set => this._inputLogicSignal = value;
        }
        #endregion [Properties]
    }
}
