/*
 * Base of the instruction tree: each node owns a list of child instructions, and most operations
 * recurse over that list in order. Locate must run first because it reserves memory for every
 * node. GetBinSize and GenerateBin then size and concatenate the children's words, and GenerateAsm
 * builds a text listing the same way.
 */
using System;
using System.Collections.Generic;
using BSBGL;
using System.IO;
using System.Windows;
using System.Linq;
using VELLATEC.HelperClasses;
using System.Windows.Forms;

namespace VELLATEC.СompilationScheme.Instructions
{
    class InstructionsBase
    {
        protected string name;
        protected string _segmentName;
        protected MemObject _memObject;
        protected List<InstructionsBase> subInstructions = new List<InstructionsBase>();
        public InstructionsBase(string sName)
        {
            _segmentName = sName;
        }

        public virtual void Clear()
        {
            subInstructions.Clear();
        }

        public virtual void Locate(ref MemManager mm)
        {
            // A plain node reserves zero code words under its name, then locates its children
            // depth-first in list order.
            _memObject = mm.Allocate(MEMTYPE.CODE, 0, name);
            foreach (InstructionsBase item in subInstructions)
            {
                item.Locate(ref mm);
            }
        }
        public virtual void UpdateValue()
        {
            foreach (InstructionsBase item in subInstructions)
            {
                item.UpdateValue();
            }
        }
        public virtual void InstructionInit(string nm)
        {
            name = nm;
        }
        public virtual int GetBinSize()
        {
            int size = 0;
            foreach (InstructionsBase item in subInstructions)
            {
                size += item.GetBinSize();
            }
            return size;
        }
        public virtual ushort[] GenerateBin(MemManager mm)
        {
            int i = 0;
            // The array is sized by summing GetBinSize while the offset advances by each child's
            // returned length, so every child must return exactly the size it reports.
            int size = subInstructions.Sum(x => x.GetBinSize());
            ushort[] binFile = new ushort[size];
            foreach (InstructionsBase item in subInstructions)
            {
                ushort[] buffer = item.GenerateBin(mm);

                buffer.CopyTo(binFile, i);
                i += buffer.Length;
            }
            return binFile;
        }

        public virtual string GenerateAsm(MemManager mm)
        {
            string s = ";----- " + name + " -----;\n";
            s = s + "; SEGMENT :" + _segmentName + "\n";
            // Size in words as four hex digits, so 300 becomes 0x012C.
            s = s + "; Memory Usage    : 0x" + GetBinSize().ToString("X4") + "\n";
            foreach (InstructionsBase item in subInstructions)
            {
                s += item.GenerateAsm(mm);
            }
            s = s + ";----- END OF " + name + " -----;\n";
            return s;
        }

        public virtual void SaveLogicInFile(byte[] tbuff, MemManager memManager)
        {
            // Writes beside the executable; FileMode.Create overwrites an existing logic.bin.
            string logFilePath1 = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\logic.bin";
            try
            {
                using (FileStream fs = new FileStream(logFilePath1, FileMode.Create))
                {
                    fs.Write(tbuff, 0, tbuff.Length);
                }
            }
            catch (Exception ex1)
            {
                // Any failure is rethrown as InvalidDataException carrying only the original
                // message.
                throw new InvalidDataException(ex1.Message);
            }
        }

    }
}
