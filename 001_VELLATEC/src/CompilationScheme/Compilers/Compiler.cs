/*
 * Drives a logic program build for one device: sources go into a project instruction tree, Make
 * lays out memory and generates code sealed with a CRC, and DiskretUpdateVol feeds values read
 * from the device back into the schematic. The constructor creates the V2 project for "MR5" and
 * the other project otherwise, and each call forwards to whichever one exists.
 */
using Unicon.Common.Connection;
using VELLATEC.HelperClasses;
using VELLATEC.UDZT;
using VELLATEC.СompilationScheme.Instructions;

namespace VELLATEC.СompilationScheme.Compilers
{
    public class Compiler
    {
        private DiskretProjectInstruction project = null;
        private DiskretProjectInstructionV2 projectV2 = null;

        /// <summary>
        /// Filled by Locate during Make and read by GetRamRequired and DiskretUpdateVol;
        /// ResetCompiller clears it together with the project.
        /// </summary>
        private MemManager _memManager;
        public int Binarysize { get; set; }

        public Compiler(string deviceName)
        {
            if (deviceName == "MR5")
            {
                projectV2 = new DiskretProjectInstructionV2(deviceName);
                projectV2.InstructionInit(deviceName + " BSBGL" + " PROJECT");

            }
            else
            {
                project = new DiskretProjectInstruction("ROOTSEG");
                project.InstructionInit(deviceName + " BSBGL" + " PROJECT");
            }
            _memManager = new MemManager();
        }

        public ushort[] Make()
        {
            var binBuf = new ushort[1024];//размеры выделяются по размеру максимально возможной программы
            // генерация бинарника.
            ushort[] bin;
            if (project != null)
            {
                project.Locate(ref _memManager);
                bin = project.GenerateBin(_memManager);
                Binarysize = project.GetBinSize();
            }
            else if (projectV2 != null)
            {
                projectV2.Locate(ref _memManager);
                bin = projectV2.GenerateBin(_memManager);
                Binarysize = projectV2.GetBinSize();
            }
            else
            {
                return new ushort[0];
            }
            

            // A program that leaves no room for the checksum cell cannot be sealed; an empty array
            // signals the failure to the caller.
            if (bin.Length > binBuf.Length - 1)
                return new ushort[0];

            bin.CopyTo(binBuf, 0);

            // The byte image holds two bytes per cell, low byte first, and its last two bytes
            // receive the CRC computed over the first 2046 bytes.
            var fileBin = new byte[2048];
            if (binBuf.Length != 0)
            {
                for (int j = 0; j < binBuf.Length * 2; j += 2)
                {
                    fileBin[j] = (byte) binBuf[j / 2];
                    fileBin[j + 1] = (byte) (binBuf[j / 2] >> 8);
                }
                ushort crc = CRC16.CalcCrcFast(fileBin, fileBin.Length - 2);
                fileBin[fileBin.Length - 1] = (byte) (crc & 0x00FF);
                fileBin[fileBin.Length - 2] = (byte) (crc >> 8);
                // The last cell holds the CRC byte-swapped so that it matches the byte image: a
                // CRC of 0x1234 puts 0x12 and 0x34 into bytes 2046 and 2047 and stores 0x3412 in
                // cell 1023.
                binBuf[binBuf.Length - 1] = (ushort)((((crc >> 8) & 0xFF)) + (((crc << 8) & 0xFF00)));
            }

            project?.SaveLogicInFile(fileBin, _memManager);
            projectV2?.SaveLogicInFile(fileBin, _memManager);

            return binBuf;
        }

        public void AddSource(string name, SchematicSystem doc)
        {
            projectV2?.AddInstruction(name, doc);
            project?.AddInstruction(name, doc);
        }

        public void ResetCompiller()
        {
            projectV2?.Clear();
            project?.Clear();
            _memManager.Clear();
        }

        public int GetRamRequired()
        {
            // Highest allocated RAM address plus one, so a top address of 0x00FF means 256 cells.
            return _memManager.GetMaxRamAddress() + 1;
        }

        /// <summary>
        /// Обновление значений BIT переменных в alloc-контроллере
        /// </summary>
        public void DiskretUpdateVol(ushort[] buff)
        {

            for (int i = 0; i < buff.Length; i++)
            {
                // Values of 128 are rewritten to 1 in the caller's own array before the allocator
                // sees them, so {0, 128, 5} becomes {0, 1, 5}.
                if (buff[i] == 128)
                {
                    buff[i] = 1;
                }
            }
            _memManager.DiskretUpdateVol(buff);
            projectV2?.UpdateValue();
            project?.UpdateValue();
        }

        
    }
}
