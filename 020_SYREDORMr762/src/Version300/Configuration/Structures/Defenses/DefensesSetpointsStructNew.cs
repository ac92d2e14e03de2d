/*
 * Groups all defense setpoint blocks of the device into one structure that both the StructBase
 * layout and XML serialization can walk. Thirteen child structures sit in private fields tagged
 * Layout 0 to 12. Each field is exposed by a public property whose BindingProperty index equals
 * that field's Layout index and whose XmlElement name sets its tag under the root element. No
 * logic runs here: the getters and setters only hand the child structures in and out, so any range
 * or validity rules live in the child types.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Dugovaya;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.External;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.F;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.I;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.I2I1;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Istar;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.P;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Q;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.U;
using SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Z;

namespace SYREDOR.Mr762.Version300.Configuration.Structures.Defenses
{
    /// <summary>
    /// XmlSerializer writes public read-write properties, not private fields, so the XML tags come
    /// from the XmlElement names on the properties, while the layout order comes from the Layout
    /// indexes on the fields.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Все_защиты")]
    public class DefensesSetpointsStructNew : StructBase
    {
        /// <summary>
        /// The Layout index gives each child block its position in the layout order. Each property
        /// below repeats the same number in BindingProperty, a pairing to keep when a field is
        /// added, removed or renumbered.
        /// </summary>
        [Layout(0)] private CornerStruct _corner;                         
        [Layout(1)] private AllMtzMainStruct _mtzmain;                  
        [Layout(2)] private AllDefenseStarStruct _mtzmaini0;             
        [Layout(3)] private DefenseI2I1Struct _mtzi2I1;                      
        [Layout(4)] private ArcProtectionStructure _arcProtection;           
        [Layout(5)] private AllDefenceUStruct _uDefences;                    
        /// <summary>
        /// _fB and _fM share the type AllDefenseFStruct but hold separate slots 6 and 7 and
        /// separate XML elements Fb and Fm, so swapping their indexes would swap which block is
        /// which.
        /// </summary>
        [Layout(6)] private AllDefenseFStruct _fB;                    
        [Layout(7)] private AllDefenseFStruct _fM;                     
        [Layout(8)] private AllDefenseQStruct _qDefenses;                      
        [Layout(9)] private DefenseTermBlockStruct _termblock;             
        [Layout(10)] private AllDefenseExternalStruct _allExternalDefenses;   
        /// <summary>
        /// This slot uses AllResistanceDefensesStructNew, whose six steps are
        /// ResistanceDefensesStructNew elements, and it is written under the element
        /// По_сопротивлению.
        /// </summary>
        [Layout(11)] private AllResistanceDefensesStructNew _allResistDefensec; 
        [Layout(12)] private AllDefenseReversPower _pDefense; 
        
        [XmlElement(ElementName = "Углы")]
        [BindingProperty(0)]
        public CornerStruct Corner
        {
            get { return this._corner; }
            set { this._corner = value; }
        }
        
        [XmlElement(ElementName = "I")]
        [BindingProperty(1)]
        public AllMtzMainStruct Mtzmain
        {
            get { return this._mtzmain; }
            set { this._mtzmain = value; }
        }

        [XmlElement(ElementName = "I*")]
        [BindingProperty(2)]
        public AllDefenseStarStruct Mtzmaini0
        {
            get { return this._mtzmaini0; }
            set { this._mtzmaini0 = value; }
        }

        [XmlElement(ElementName = "I2I1")]
        [BindingProperty(3)]
        public DefenseI2I1Struct Mtzi2I1
        {
            get { return this._mtzi2I1; }
            set { this._mtzi2I1 = value; }
        }
        
        [XmlElement(ElementName = "Дуговая")]
        [BindingProperty(4)]
        public ArcProtectionStructure ArcProtection
        {
            get { return this._arcProtection; }
            set { this._arcProtection = value; }
        }

        [XmlElement(ElementName = "U")]
        [BindingProperty(5)]
        public AllDefenceUStruct UDefences
        {
            get { return this._uDefences; }
            set { this._uDefences = value; }
        }

        [XmlElement(ElementName = "Fb")]
        [BindingProperty(6)]
        public AllDefenseFStruct Fb
        {
            get { return this._fB; }
            set { this._fB = value; }
        }

        [XmlElement(ElementName = "Fm")]
        [BindingProperty(7)]
        public AllDefenseFStruct Fm
        {
            get { return this._fM; }
            set { this._fM = value; }
        }

        [XmlElement(ElementName = "Q")]
        [BindingProperty(8)]
        public AllDefenseQStruct QDefenses
        {
            get { return this._qDefenses; }
            set { this._qDefenses = value; }
        }

        [XmlElement(ElementName = "Тепловая")]
        [BindingProperty(9)]
        public DefenseTermBlockStruct Termblock
        {
            get { return this._termblock; }
            set { this._termblock = value; }
        }

        [XmlElement(ElementName = "Внешние")]
        [BindingProperty(10)]
        public AllDefenseExternalStruct ExternalDefenses
        {
            get { return this._allExternalDefenses; }
            set { this._allExternalDefenses = value; }
        }

        [XmlElement(ElementName = "По_сопротивлению")]
        [BindingProperty(11)]
        public AllResistanceDefensesStructNew ResistanceDefenses
        {
            get { return this._allResistDefensec; }
            set { this._allResistDefensec = value; }
        }

        [XmlElement(ElementName = "P")]
        [BindingProperty(12)]
        public AllDefenseReversPower DefenseReversPower
        {
            get { return this._pDefense; }
            set { this._pDefense = value; }
        }
    }
}
