/*
 * Represents one schematic variable as a single DATA word named segment_name. It is listed in the
 * asm output, and UpdateValue copies its value back to the schematic.
 */
using System.Xml;

namespace VELLATEC.VELLATECMr731
{
    class VarInstruction : InstructionsBase
    {
        protected SchematicSystem _schematicBSBGL;
        /// <summary>
        /// Конструктор
        /// </summary>
        public VarInstruction(string sName, SchematicSystem schem)
            : base(sName)
        {
            _schematicBSBGL = schem;
        }

        public void InstructionInit(XmlNode varNode)
        {
            // The name is the node's first attribute, taken by position.
            name = varNode.Attributes[0].Value;
        }

        public override void Locate(ref HelperClasses.MemManager mm)
        {
            _memObject = mm.Allocate(HelperClasses.MEMTYPE.DATA, 1, _segmentName + "_" + name);
        }

        public override string GenerateAsm(HelperClasses.MemManager mm)
        {
            return "DATA 0x" + _memObject.Addr.ToString("X4") + "  Variable - " + name + ";\n";
        }

        public override void UpdateValue()
        {
            // The value comes from the last MemManager.UpdateVol, and Locate must already have
            // run.
            _schematicBSBGL.SetVarableValue(name, _memObject.Value);
        }
    }
}
