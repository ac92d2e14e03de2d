/*
 * PinData pairs a pin name with an option string, and its Option map gives direct for false and
 * inverse for true, built anew on each read. VarInstruction gives each schematic variable one DATA
 * cell: Locate allocates it under segment_name, GenerateAsm lists its address, and UpdateValue
 * writes the cell's current value back to the schematic variable of the same name.
 */
using System.Xml;
using VELLATEC.HelperClasses;

namespace VELLATEC.UDZT
{
    /// <summary>
    /// Класс конструктор для обработки переменных.
    /// </summary>
    class PinData
    {
        public string _name;
        public string _option;

        public static System.Collections.Generic.Dictionary<bool, string> Option
        {
            get { return new System.Collections.Generic.Dictionary<bool, string>() { {false , "direct"} ,{ true, "inverse"} };}
        }

        public PinData(string name, string dir)
        {
            _name = name;
            _option = dir;
        }
    }

    /// <summary>
    /// Класс инструкций переменных.
    /// </summary>
    class VarInstruction : InstructionsBase
    {
        protected SchematicSystem _schematicBSBGL;

        public VarInstruction(string sName, SchematicSystem schem) : base(sName)
        {
            _schematicBSBGL = schem;
        }
        public override void InstructionInit(string name)
        {
            instructionName = name;
        }

        public void InstructionInit(XmlNode varNode)
        {
            instructionName = varNode.Attributes[0].Value;
        }
        public override void Locate(ref MemManager mm)
        {
            // Uses the DATA area, so variables add nothing to code size; GetBinSize is not
            // overridden and returns 0 because there are no sub-instructions.
            _memObject = mm.Allocate(MEMTYPE.DATA, 1, segmentName + "_" + instructionName);
        }
        public override string GenerateAsm(MemManager mm)
        {
            string strAsm = "DATA 0x" + _memObject.Addr.ToString("X4") + "  Variable - " + instructionName + ";\n";
            return strAsm;
        }

        public override void UpdateValue()
        {
            _schematicBSBGL.SetVarableValue(instructionName, _memObject.Value);
        }
    }
}
