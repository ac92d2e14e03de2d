/*
 * Builds and verifies the header block of a logic program for a given device and version. The
 * constructor picks the ASCII header text by device name and sizes the block as 10 fixed words
 * plus the text packed two bytes per word. GenerateBin writes that block, and CheckHeader compares
 * a block read from a device against it, returning the block length so the reader knows where the
 * first program block begins.
 */
using System;
using System.IO;
using System.Text;
using VELLATEC.HelperClasses;
using Unicon.Common;
using Unicon.Common.Connection;

namespace VELLATEC.UDZT
{
    /// <summary>
    /// Класс обработки заголовочной инструкции
    /// </summary>
    class HeaderInstruction : InstructionsBase
    {
        public const string HeaderMr801 = "MR801 LOGIKA PROG VER. 00001 SUBVER. 00001  ";
        public const string HeaderMr76X = "MR76X LOGIKA PROG VER. 00001 SUBVER. 00001  ";
        public const string HeaderMr90X = "MR90X LOGIKA PROG VER. 00001 SUBVER. 00001  ";
        public const string HeaderMr801Dvg = "MR801DVG LOG PROG VER. 00001 SUBVER. 00001  ";
        /// <summary>
        /// Written to word 0; CheckHeader rejects data whose first word differs.
        /// </summary>
        const UInt16 MagicNumber = 1234;
        byte[] _aouthdrByte; //header - for check correct firmaware
        int _blockSize;

        private string AoutHeader
        {
            get
            {
                // в мр761 с прошивкой 2.01 в заголовке изменился размер числа SUBVER, в связи с этим выходит разница в одну ячейку
                // а так же разница возникла из-за переобределения в 2.01 reserved1 и reserved2 
                if (deviceName.ToUpper() == "MR801")
                    return HeaderMr801;
                if (deviceName.ToUpper() == "MR901" || deviceName.ToUpper() == "MR902")
                    return HeaderMr90X;
                if (deviceName.ToUpper() == "MR762" || deviceName.ToUpper() == "MR763")
                    return HeaderMr76X;
                if (deviceName.ToUpper() == "MR761")
                    return deviceVersion>= 2.01? HeaderMr76X.Replace("SUBVER. 00001","SUBVER. 00002") :HeaderMr76X;
                if (deviceName.ToUpper() == "MR801DVG")
                    return HeaderMr801Dvg;
                return string.Empty;
            }
        }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="sName">Имя сегмента.</param>
        /// <param name="device ">Имя устройства(используется для определения заголовка).</param>
        /// <param name="vers ">Номер версии устройства(нужен для определения заголовка).</param>
        public HeaderInstruction(string sName, string device, double vers)
            : base(sName)
        {
            deviceName = device;
            deviceVersion = vers;
            _aouthdrByte = Encoding.ASCII.GetBytes(AoutHeader);
            // Each header text has 44 characters, so the block is 10 + 22 = 32 words.
            _blockSize = 10 + (UInt16)(_aouthdrByte.Length / 2);
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] buff = new ushort[_blockSize];
            buff[0] = MagicNumber;
            buff[1] = 0;
            buff[2] = 0;
            buff[3] = 0;
            buff[4] = 0;
            buff[5] = 0;
            buff[6] = 0;
            buff[7] = 0;
            // Word 8 stores the text length in bytes; the loop below and CheckHeader both derive
            // the number of text words from it.
            buff[8] = (ushort)_aouthdrByte.Length;
            buff[9] = 0;
            for (int i = 0; i < buff[8] / 2; i++)
                buff[10 + i] = Common.TOWORD(_aouthdrByte[2 * i + 1], _aouthdrByte[2 * i]);
            return buff;
        }
        public int CheckHeader(ushort[] bin)
        {
            if (bin[0] != MagicNumber)
                throw new InvalidDataException("В устройстве отсутствует логическая программа");
            // The text length comes from word 8 of the data read, not from the expected header, so
            // a stored text of another length is decoded at its own length and then fails the
            // comparison.
            ushort[] t = new ushort[bin[8] / 2];
            System.Array.ConstrainedCopy(bin, 10, t, 0, t.Length);
            byte[] tbyte = Common.TOBYTES(t, false);
            string hdr = Encoding.ASCII.GetString(tbyte);
            if (hdr != AoutHeader)
                throw new InvalidDataException("Несовпадение заголовка файла логической программы");
            return _blockSize;
        }
        public override Int32 GetBinSize()
        {
            return _memObject.Size;
        }

        public override void Locate(ref MemManager mm)
        {
            _memObject = mm.Allocate(MEMTYPE.CODE, _blockSize, segmentName + "_" + instructionName);

        }
    }
}
