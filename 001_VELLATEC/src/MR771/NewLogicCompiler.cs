/*
 * Compiles one or more schematic sources into a fixed 4096-word image. AddSource appends sources
 * to a root project. Make then adds header and exit blocks, assigns addresses through one shared
 * MemManager, emits the binary and stamps a CRC into the last word. It also writes listing and
 * binary files beside the executable. The same MemManager later maps a word buffer read from the
 * device back onto variables through UpdateVol, and ResetCompiller empties both the project and
 * the address map.
 */
using VELLATEC.VELLATECMr731;
using VELLATEC.HelperClasses;
using System;
using System.Windows.Forms;

namespace VELLATEC.MR771
{
    public class NewLogicCompiler
    {
        private ProjectInstruction _project;
        private MemManager _memManager;
        private int _binarysize;
        /// <summary>
		/// Конструктор
		/// </summary>
		public NewLogicCompiler(string devName)
		{
			// This is the root segment name; each source gets its own numbered segment name from
			// ProjectInstruction.
			_project = new ProjectInstruction("ROOTSEG");
			_memManager = new MemManager();
            _project.InstructionInit(string.Format("{0}PRJ", devName));
		}

        /// <summary>
        /// Размер программы в словах
        /// </summary>
        public int Binarysize
        {
            get
            {
                return _binarysize;
            }            
        }

        /// <summary>
		/// Создать бинарный файл                  
		/// </summary>
		/// <returns></returns>
        public ushort[] Make(string devName, double version)
        {
            _memManager.SetDeviceInfo(devName, version);
            _project.AddHeaderAndExitInstruction(devName, version);

            // Addresses must exist before GenerateBin, because blocks look up both their own
            // address and their pins' addresses there.
            _project.Locate(ref _memManager);
            ushort[] buff = new ushort[4096];

            ushort[] retBuf = _project.GenerateBin(_memManager);
            _binarysize = _project.GetBinSize(); 

            // At least one spare word must remain, because CalcCrc overwrites the last word of the
            // image. A program of 4096 words or more yields an empty array and no files.
            if (retBuf.Length >= buff.Length)
            {
                return new ushort[0];
            }
            else
            {
                // Unused words after the program stay zero, and the CRC covers them too.
                retBuf.CopyTo(buff, 0);

                // CalcCrc writes the byte-swapped CRC into buff[4095] in place, so the returned
                // buffer carries it as well.
                byte[] bcpy = CalcCrc(buff);

                SaveLogicInFile(bcpy);

                return buff;
            }
         }

        /// <summary>
        /// Сохраняет бинарник в файл
        /// </summary>
        /// <param name="tbuff"></param>
        private void SaveLogicInFile(byte[] tbuff)
        {
            // Both files go next to the executable and are overwritten each time. Any failure,
            // including during listing generation, is rethrown as InvalidDataException carrying
            // only the message.
            string appDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            string fileName1 = appDir + "\\logic.asm";
            try
            {
                string asmCode = _project.GenerateAsm(_memManager);
                using (System.IO.StreamWriter asmWriter = new System.IO.StreamWriter(fileName1))
                {
                    asmWriter.Write(asmCode);
                }
                fileName1 = fileName1.Replace(".asm", ".bin");

                using (System.IO.FileStream binWriter = new System.IO.FileStream(fileName1, System.IO.FileMode.Create))
                {   
                    binWriter.Write(tbuff, 0, tbuff.Length);
                }
            }
            catch (System.Exception e)
            {
                throw new System.IO.InvalidDataException(e.Message);
            }
        }

        /// <summary>
        /// Вычисляет контр.сумму массива
        /// </summary>
        /// <param name="programmBinary"></param>
        /// <returns></returns>
        private byte[] CalcCrc(ushort[] programmBinary)
        {
            // Returns null for an empty array; Make always passes 4096 words.
            if (programmBinary.Length == 0)
            {
                return null;
            }
            byte[] Logicbytes = Unicon.Common.Connection.Common.TOBYTES(programmBinary,false);

            // The CRC covers every byte except the last two, which then receive it high byte
            // first.
            ushort crc = Unicon.Common.Connection.CRC16.CalcCrcFast(Logicbytes, Logicbytes.Length -2);
            Logicbytes[Logicbytes.Length - 1] = (byte)(crc& 0xff);
            Logicbytes[Logicbytes.Length - 2] = (byte)(crc >> 8);

            // The last word gets the CRC with its bytes swapped: crc 0x1234 gives 0x3412.
            programmBinary[programmBinary.Length - 1] = (ushort)((((ushort)(crc >> 8) ) & 0xff) + ((ushort)((crc << 8)) & (ushort)0xff00));
            return Logicbytes;
        }

        /// <summary>
        /// Добавляет сегмент
        /// </summary>
        /// <param name="name"></param>
        /// <param name="doc"></param>
		public void AddSource(string name, SchematicSystem doc)
		{
			_project.AddInstruction(name, doc);
		}

        /// <summary>
        /// Сброс компилятора лоигики для перепрошивки или загрузки в исходное состояние
        /// все сегменты логики осбодождаются
        /// </summary>
        public void ResetCompiller()
        {
            _project.Clear();
            _memManager.Clear();
        }

        /// <summary>
        /// Возвращает размер RAM для логики
        /// </summary>
        /// <returns></returns>
        public int GetRamRequired()
        {
            // Returns the highest variable address plus one, so the result is 1 even when there
            // are no variables.
            return _memManager.GetMaxRamAddress() + 1;
        }

        /// <summary>
        ///Перечитывает из памяти буфера содержимое переменных    
        /// </summary>
        /// <param name="buff"></param>
        public void UpdateVol(ushort[] buff)
        {
            // Memory values must be refreshed before the project pushes them out to the schematic
            // variables.
            _memManager.UpdateVol(buff);
            _project.UpdateValue();
        }
    }
}
