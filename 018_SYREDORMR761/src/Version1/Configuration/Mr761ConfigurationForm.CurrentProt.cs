/*
 * Groups the current-protection page into single calls: one to fill every protection grid and
 * list, one to load the main or the reserve setpoint structure into the controls, and one to write
 * the controls back into one of them. Every group calls the same set of parts: angles, I, I0,
 * I2/I1, Ir, frequency, voltage and external protections. WriteCurrentProtAll uses the
 * main/reserve radio button to pick which structure receives the edits. It then puts both device
 * structures back into the memory map, so the one not edited is stored as it was last read.
 */
using System;
using SYREDOR.MR761.Version1.OldClasses;

namespace SYREDOR.MR761.Version1.Configuration
{
    public partial class Mr761ConfigurationForm
    {
        /// <summary>
        /// Fills the rows and combo items that the Read methods later set; PrepareAll calls it
        /// before any structure is loaded.
        /// </summary>
        public void PrepareCorrentProtAll()
        {
            PrepareCORNERS();
            PrepareIGrid();
            PrepareI0Grid();
            PrepareI2I1();
            PrepareIr();
            
            PrepareUBGrid();
            PrepareUMGrid();
            PrepareFBGrid();
            PrepareFMGrid();
            PrepareExternalDifensesGrid();
        }

        /// <summary>
        /// StructRead calls this only while the main radio button is checked, after storing the
        /// incoming structure in sProtmain.
        /// </summary>
        public void ReadCurrentProtMain()
        {
            ReadCORNERS();
            ReadIGrid();
            ReadI0Grid();
            ReadI2I1();
            ReadIr();

            ReadFMaxGrid();
            ReadFMinGrid();
            ReadUMaxGrid();
            ReadUMinGrid();
            ReadExternalGrid();
        }

        /// <summary>
        /// StructRead calls this only while the reserve radio button is checked, after storing the
        /// incoming structure in sProtreserve.
        /// </summary>
        public void ReadCurrentProtReserve()
        {
            ReadCORNERSReserve();
            ReadIGridReserve();
            ReadI0GridReserve();
            ReadI2I1Reserve();
            ReadIrReserve();

            ReadFMaxGridReserve();
            ReadFMinGridReserve();
            ReadUMaxGridReserve();
            ReadUMinGridReserve();
            ReadExternalGridReserve();
        }

        public void WriteCurrentProtMain()
        {
            WriteCORNERS();
            WriteIGrid();
            WriteI0Grid();
            WriteI2I1();
            WriteIr();

            WriteFMaxGrid();
            WriteFMinGrid();
            WriteUMaxGrid();
            WriteUMinGrid();
            WriteExternalGrid();
        }

        public void WriteCurrentProtReserve()
        {
            WriteCORNERSReserve();
            WriteIGridReserve();
            WriteI0GridReserve();
            WriteI2I1Reserve();
            WriteIrReserve();

            WriteFMaxGridReserve(); 
            WriteFMinGridReserve();
            WriteUMaxGridReserve();
            WriteUMinGridReserve();
            WriteExternalGridReserve();
        }

        /// <summary>
        /// Returns false if any part of the write throws; in that case the memory map entries are
        /// left unchanged.
        /// </summary>
        public bool WriteCurrentProtAll()
        {
            bool ret = true;
            try
            {
                if (_mainRadioButton.Checked)
                {
                    WriteCurrentProtMain();
                }
                else
                {
                    WriteCurrentProtReserve();
                }
                // Both entries are refreshed, not only the edited one, so the memory map holds the
                // device's current pair of structures.
                _device.MemoryMap["Защиты_Основные"].StructObj = _device.sProtmain;
                _device.MemoryMap["Защиты_Резервные"].StructObj = _device.sProtreserve;
            }
            catch (Exception e)
            {
                ret = false;
            }
           
            return ret;
        } 
    }
}
