/*
 * Tree node for the compiler. Each node owns an ordered list of children and recurses into them
 * for address assignment, size, listing and binary generation. Locate must run before GetBinSize,
 * GenerateAsm or GenerateBin, because leaf sizes and addresses come from the MemObject it assigns.
 * The same child order drives both allocation and concatenation, so each child's words follow the
 * previous child's.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VELLATEC.VELLATECMr731
{
    class InstructionsBase
    {
		protected string                    name;
		protected string                    _segmentName;
		protected HelperClasses.MemObject        _memObject;
		protected List<InstructionsBase>    subInstructions = new List<InstructionsBase>();
     
        /// <summary>
        /// Конструктор
        /// </summary>
        public InstructionsBase(string sName)
		{
			_segmentName = sName;
		}

        #region Очистка
        /// <summary>
        /// Очистить список
        /// </summary>
        public virtual void Clear()
        {
           // Only the children are dropped; _memObject is left as it is.
           subInstructions.Clear();
        }
        #endregion 

        public virtual void Locate(ref HelperClasses.MemManager mm)
		{
			// Container nodes take a zero-size CODE object. As traced in Allocate, this always
			// starts at 0 and never blocks a later allocation.
			_memObject = mm.Allocate(HelperClasses.MEMTYPE.CODE, 0, name);

            foreach (var item in subInstructions)
			{
				item.Locate(ref mm);
			}
		}

        /// <summary>
        /// Перечитывает память значения переменных
        /// </summary>
        public virtual void UpdateValue()
        {
            foreach (var item in subInstructions)
            {
                item.UpdateValue();
            }
        }

        public virtual void InstructionInit(string nm)
        {
            name = nm;
        }

        /// <summary>
        /// Возвращает размер бинарника
        /// </summary>
        /// <returns></returns>
        public virtual int GetBinSize()
        {
            int size = 0;

            foreach (var item in subInstructions)
            {
                size += item.GetBinSize();
            }            
            return size;
        }

        /// <summary>
        /// Создает код программы на ассемблере
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        public virtual string GenerateAsm(HelperClasses.MemManager mm)
		{
			// Memory Usage is the summed size of the children, printed in hex.
			string asmStr = ";----- " + name + " -----;\n"+
                 "; SEGMENT :" + _segmentName + "\n"+
                 "; Memory Usage    : 0x" + GetBinSize().ToString("X4") + "\n";

            foreach (var item in subInstructions)
			{
				asmStr += item.GenerateAsm(mm);
			}
			asmStr += ";----- END OF " + name + " -----;\n";
			return asmStr;
		}

        /// <summary>
        /// Создает бинарную программу
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        public virtual ushort[] GenerateBin(HelperClasses.MemManager mm)
		{
            // The first pass sums the child sizes, and the second copies each child's words at a
            // running offset. Each child must return exactly GetBinSize words for the offsets to
            // line up.
            int offset = 0;
            int length = 0;
            
            foreach (var item in subInstructions)
            {
                length += item.GetBinSize();
            }

            ushort[] ret = new ushort[length];

			foreach (var item in subInstructions)
			{
				ushort[] buff = item.GenerateBin(mm);
				buff.CopyTo(ret, offset);

				offset += buff.Length;
			}

			return ret;
		}
	}
}
