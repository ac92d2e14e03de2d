using System.Xml;
using System.Runtime.InteropServices;
using VELLATEC.HelperClasses;

namespace VELLATEC.MR771
{
    /// <summary>
    /// Класс, который соответствует переменной и выполняет присваивание переменным значений из схемы
    /// </summary>
    internal class VarInstruction : InstructionsBase
    {
        protected SchematicSystem _schematicBSBGL;
        public VarInstruction(string sName, SchematicSystem schem)
            : base(sName)
        {
            _schematicBSBGL = schem;
        }
        /// <summary>
        /// Считывание из узла XML имени переменной
        /// </summary>
        /// <param name="varNode"></param>
        public void InstructionInit(XmlNode varNode)
        {
            // The variable name is taken from the first attribute by position. It must match the
            // pin names in the blocks, or GetAddress will not find the address.
            name = varNode.Attributes[0].Value;
        }
        public override void Locate(ref MemManager mm) // Размещение
        {
            // Each variable takes exactly one word of DATA. The name segment_variable is the key
            // that blocks use to find it through FindObject.
            _memObject = mm.Allocate(MEMTYPE.DATA, 1, _segmentName + "_" + name);
        }
        public override string GenerateAsm(MemManager mm)
        {
            return "DATA 0x" + _memObject.Addr.ToString("X4") + "  Variable - " + name + ";\n";
        }

        public override void UpdateValue() // Обновление значения
        {
            // Before Locate, _memObject is not assigned, so UpdateValue may only be called after
            // memory has been allocated.
            _schematicBSBGL.SetVarableValue(name, _memObject.Value);
        }
    }
}
