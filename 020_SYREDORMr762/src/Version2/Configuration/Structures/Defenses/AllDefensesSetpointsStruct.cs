/*
 * Describes the protection setpoints as two whole groups, main and reserve, each a
 * DefensesSetpointsStruct, and maps them to XML with Russian element names.
 * DefensesSetpointsStruct is a fixed sequence of eleven parts: the angle words in CornerStruct,
 * then the current, starred current, I2I1, Ig, U, F, Q, thermal, start-count and external defense
 * blocks. The Layout numbers set each field's position in the structure, and the BindingProperty
 * numbers set each public property's index. Setpoints lets callers read or replace both groups at
 * once as a two-element array, and in both directions it passes each group through Clone.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Forms.ValidatingClasses.New.GroupOfSetpoints;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.Block;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.External;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.F;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.I;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.I2I1;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.Ig;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.Istar;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.Q;
using SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.U;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.Defenses
{
    /// <summary>
    /// Root of the protection configuration. The main group is Layout 0 and the reserve group is
    /// Layout 1, so main comes before reserve in the structure.
    /// </summary>
    [XmlRoot(ElementName = "Все_защиты")]
    [Serializable]
    public class AllDefensesSetpointsStruct : StructBase, ISetpointContainer<DefensesSetpointsStruct>
    {
        [XmlElement(ElementName = "Основная_группа_уставок")]
        [Layout(0)] 
        public DefensesSetpointsStruct MainSetpoints;
        [XmlElement(ElementName = "Резервная_группа_уставок")]
        [Layout(1)] 
        public DefensesSetpointsStruct ReserveSetpoints;

        #region [ISetpointContainer<DefensesSetpointsStruct>]
        /// <summary>
        /// Index 0 is the main group and index 1 the reserve group, both when reading and when
        /// assigning. XmlIgnore keeps this derived array out of the XML, which already holds the
        /// two groups as separate elements.
        /// </summary>
        [XmlIgnore]
        public DefensesSetpointsStruct[] Setpoints
        {
            // Each read builds a new two-element array. Storing a different element into the
            // returned array leaves MainSetpoints and ReserveSetpoints unchanged, so assign
            // Setpoints as a whole instead.
            get => new[] {MainSetpoints.Clone<DefensesSetpointsStruct>(), ReserveSetpoints.Clone<DefensesSetpointsStruct>()};
            // value must have at least two elements, and elements past index 1 are ignored. A null
            // array throws at value[0] before anything is assigned. A one-element array throws at
            // value[1] only after MainSetpoints has already been replaced.
            set
            {
                this.MainSetpoints = value[0].Clone<DefensesSetpointsStruct>();
                this.ReserveSetpoints = value[1].Clone<DefensesSetpointsStruct>();
            } 
        }
        #endregion [ISetpointContainer<DefensesSetpointsStruct>]
    }
    
    /// <summary>
    /// Four angle words kept raw with no conversion. Their Layout order is C, Cn, C0, C2, but the
    /// properties are bound as C, C0, Cn, C2. Binding index 1 therefore reads the third word and
    /// binding index 2 reads the second.
    /// </summary>
    [XmlRoot(ElementName = "Углы")]
    public class CornerStruct : StructBase
    {
        [Layout(0)] private ushort _c;//фаза
        [Layout(1)] private ushort _cn;
        [Layout(2)] private ushort _c0;
        [Layout(3)] private ushort _c2;

        [XmlElement(ElementName = "I")]
        [BindingProperty(0)]
        public ushort C
        {
            get => this._c;
            set => this._c = value;
        }

        [XmlElement(ElementName = "I0")]
        [BindingProperty(1)]
        public ushort C0
        {
            get => this._c0;
            set => this._c0 = value;
        }

        [XmlElement(ElementName = "In")]
        [BindingProperty(2)]
        public ushort Cn
        {
            get => this._cn;
            set => this._cn = value;
        }

        [XmlElement(ElementName = "I2")]
        [BindingProperty(3)]
        public ushort C2
        {
            get => this._c2;
            set => this._c2 = value;
        }
    }


    /// <summary>
    /// One full setpoint group. Each of the eleven properties wraps one private field with matching
    /// Layout and BindingProperty indices, 0 to 10, and has no conversion or validation in between.
    /// </summary>
    [XmlRoot(ElementName = "защиты")]
    [Serializable]
    public class DefensesSetpointsStruct : StructBase
    {
        [Layout(0)] private CornerStruct _corner;
        [Layout(1)] private AllMtzMainStruct _mtzmain;
        [Layout(2)] private AllDefenseStarStruct _mtzmaini0;
        [Layout(3)] private DefenseI2I1Struct _mtzi2I1;
        [Layout(4)] private DefenseIgStruct _mtzig;
        [Layout(5)] private AllDefenceUStruct _uDefences;
        [Layout(6)] private AllDefenseFStruct _fDefenses;
        [Layout(7)] private AllDefenseQStruct _qDefenses;
        /// <summary>
        /// Thermal block (Тепловая) at Layout 8, followed by the start-count block
        /// (По_числу_пусков) at 9 and the external defenses at 10.
        /// </summary>
        [Layout(8)] private DefenseTermBlockStruct _termblock;
        [Layout(9)] private DefenseNBlockStruct _curblock;
        [Layout(10)] private AllDefenseExternalStruct _externalDefenses;

        [XmlElement(ElementName = "Углы")]
        [BindingProperty(0)]
        public CornerStruct Corners
        {
            get => this._corner;
            set => this._corner = value;
        }

        [XmlElement(ElementName = "I")]
        [BindingProperty(1)]
        public AllMtzMainStruct Mtzmain
        {
            get => this._mtzmain;
            set => this._mtzmain = value;
        }

        [XmlElement(ElementName = "I_Со_звездой")]
        [BindingProperty(2)]
        public AllDefenseStarStruct Mtzmaini0
        {
            get => this._mtzmaini0;
            set => this._mtzmaini0 = value;
        }

        [XmlElement(ElementName = "I2I1")]
        [BindingProperty(3)]
        public DefenseI2I1Struct Mtzi2I1
        {
            get => this._mtzi2I1;
            set => this._mtzi2I1 = value;
        }

        [XmlElement(ElementName = "Ig")]
        [BindingProperty(4)]
        public DefenseIgStruct Mtzig
        {
            get => this._mtzig;
            set => this._mtzig = value;
        }

        [XmlElement(ElementName = "U")]
        [BindingProperty(5)]
        public AllDefenceUStruct UDefences
        {
            get => this._uDefences;
            set => this._uDefences = value;
        }

        [XmlElement(ElementName = "F")]
        [BindingProperty(6)]
        public AllDefenseFStruct FDefenses
        {
            get => this._fDefenses;
            set => this._fDefenses = value;
        }

        [XmlElement(ElementName = "Q")]
        [BindingProperty(7)]
        public AllDefenseQStruct QDefenses
        {
            get => this._qDefenses;
            set => this._qDefenses = value;
        }

        [XmlElement(ElementName = "Тепловая")]
        [BindingProperty(8)]
        public DefenseTermBlockStruct Termblock
        {
            get => this._termblock;
            set => this._termblock = value;
        }

        [XmlElement(ElementName = "По_числу_пусков")]
        [BindingProperty(9)]
        public DefenseNBlockStruct Curblock
        {
            get => this._curblock;
            set => this._curblock = value;
        }

        [XmlElement(ElementName = "Внешние")]
        [BindingProperty(10)]
        public AllDefenseExternalStruct ExternalDefenses
        {
            get => this._externalDefenses;
            set => this._externalDefenses = value;
        }
    }
}
