/*
 * Moves protection stage settings between the form's controls and the _device object, for both the
 * main group (sProtmain) and the reserve group (sProtreserve). Two DataGridViews hold stage
 * tables: four I> rows and six I*> rows. Two sets of combos and masked boxes hold the single
 * stages kept in the mtzi2i1 and mtzig fields of currentprotlist. The Prepare methods load the
 * choice lists and, for the grids, add default rows, so they must run before any Read or Write
 * indexes rows or selects items. Read methods load one stored element into a _device slot
 * (sMtzMain, sMtzMainI0, sMtzMainI2I1 or sMtzMainIr) and copy _device's matching properties into
 * the controls; Write methods set those properties from the controls and then store the slot back
 * into the group.
 */
using System;
using System.Windows.Forms;
using SYREDOR.MR761.Version1.OldClasses;

namespace SYREDOR.MR761.Version1.Configuration
{
    public partial class Mr761ConfigurationForm
    {
        #region ДЗ 1-4

        /// <summary>
        /// Sets up the four-row I&gt; grid, choice lists first and then default rows. Rows, and the
        /// one-per-row zeros in _I2Datas and _I3Datas, are added only when the grid is empty. A
        /// second call therefore keeps the existing rows but leaves both lists empty after the
        /// Clear calls.
        /// </summary>
        protected void PrepareIGrid()
        {
            _I2 = _Ib;
            _I3 = _Ic;
            // FillIGrid must run before rows are added. A combo cell whose value is not among its
            // column's items raises the grid's DataError when drawn, and each default below is
            // item 0 of those same lists.
            FillIGrid();

            // Both lists are emptied on every call and get entries again only in the loop below,
            // one 0 per added row.
            _I2Datas.Clear();
            _I3Datas.Clear();
            
            if (_difensesIDataGrid.Rows.Count==0)
            {
                for (int j= 0;j<4;j++)
                {
                    // Values are positional and must follow the designer's column order. The first
                    // cell is the stage name (j = 0 gives "Ступень I>1"), combo cells take item 0
                    // of their list, and numeric cells start at 0.
                    _difensesIDataGrid.Rows.Add("Ступень I>"+(j+1),Strings.ModesLightMode[0],0,0,Strings.YesNo[0],Strings.BusDirection[0],
                                                Strings.UnDirection[0],0,Strings.Logic[0], Strings.Characteristic[0],0,0,Strings.SygnalInputSignals[0], 
                                                Strings.ModesLightOsc[0], 0, Strings.YesNo[0],
                                                Strings.ModesLight[0],Strings.ModesLight[0],Strings.ModesLight[0]);
                    // Keeps _I2Datas and _I3Datas at one entry per row, with index j matching row
                    // j.
                    _I2Datas.Add(0); _I3Datas.Add(0);
                }
            }
        }

        /// <summary>
        /// Loads each combo column's items from the Strings lists, but only when that column has
        /// none, so repeated calls do not duplicate items. The blocking and direction-blocking
        /// columns share SygnalInputSignals, and the UROV, APV, AVR and I2I1YN columns all use
        /// ModesLight.
        /// </summary>
        protected void FillIGrid()
        {
            if (_iModesColumn.Items.Count==0)
            {
                _iModesColumn.Items.AddRange(Strings.ModesLightMode.ToArray());
            }
            if (_iUstartYNColumn.Items.Count==0)
            {
                _iUstartYNColumn.Items.AddRange(Strings.YesNo.ToArray());
            }
            if (_iLogicColumn.Items.Count==0)
            {
                _iLogicColumn.Items.AddRange(Strings.Logic.ToArray());
            }
            if (_iDirectColumn.Items.Count==0)
            {
                _iDirectColumn.Items.AddRange(Strings.BusDirection.ToArray());
            }
            if (_iUnDirectColumn.Items.Count==0)
            {
                _iUnDirectColumn.Items.AddRange(Strings.UnDirection.ToArray());
            }
            if (_iCharColumn.Items.Count==0)
            {
                _iCharColumn.Items.AddRange(Strings.Characteristic.ToArray());
            }
            if (_iBlockingColumn.Items.Count==0)
            {
                _iBlockingColumn.Items.AddRange(Strings.SygnalInputSignals.ToArray());
            }
            if (_iBlockingDirectColumn.Items.Count==0)
            {
                _iBlockingDirectColumn.Items.AddRange(Strings.SygnalInputSignals.ToArray());
            }
            if (_iOscModeColumn.Items.Count==0)
            {
                _iOscModeColumn.Items.AddRange(Strings.ModesLightOsc.ToArray());
            }
            if (_iTyYNColumn.Items.Count==0)
            {
                _iTyYNColumn.Items.AddRange(Strings.YesNo.ToArray());
            }
            if (_iUROVModeColumn.Items.Count == 0)
            {
                _iUROVModeColumn.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (_iAPVModeColumn.Items.Count==0)
            {
                _iAPVModeColumn.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (_iAVRModeColumn.Items.Count == 0)
            {
                _iAVRModeColumn.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (_iI2I1YNColumn.Items.Count==0)
            {
                _iI2I1YNColumn.Items.AddRange(Strings.ModesLight.ToArray());
            }
        }

        /// <summary>
        /// Shows the main group's mtzmain elements in the grid, one row each, capped at four
        /// because PrepareIGrid builds four rows. A list of 6 fills rows 0 to 3; a list of 3 fills
        /// rows 0 to 2 and leaves row 3 as it was.
        /// </summary>
        public void ReadIGrid()
        {
            for (int i = 0; i < (_device.sProtmain.currentprotlist.mtzmain.Length>=4?4:_device.sProtmain.currentprotlist.mtzmain.Length); i++)
            {
                // Element i goes into the shared slot _device.sMtzMain before any I_ property is
                // read, so row i is filled while that element is the one loaded.
                _device.sMtzMain = _device.sProtmain.currentprotlist.mtzmain[i];
                // Cells are addressed by column Name, so a column renamed in the designer makes
                // this lookup throw ArgumentException.
                _difensesIDataGrid.Rows[i].Cells["_iModesColumn"].Value = _device.I_MODE;
                _difensesIDataGrid.Rows[i].Cells["_iIColumn"].Value = _device.I_ICP;
                _difensesIDataGrid.Rows[i].Cells["_iUstartYNColumn"].Value = _device.I_UPUSK_YN;
                _difensesIDataGrid.Rows[i].Cells["_iUStartColumn"].Value = _device.I_UPUSK;
                _difensesIDataGrid.Rows[i].Cells["_iDirectColumn"].Value = _device.I_DIRECTION;
                _difensesIDataGrid.Rows[i].Cells["_iUnDirectColumn"].Value = _device.I_UNDIRECTION;
                _difensesIDataGrid.Rows[i].Cells["_iLogicColumn"].Value = _device.I_LOGIC;
                _difensesIDataGrid.Rows[i].Cells["_iCharColumn"].Value = _device.I_CHAR;
                _difensesIDataGrid.Rows[i].Cells["_iTColumn"].Value = _device.I_T;
                _difensesIDataGrid.Rows[i].Cells["_iKColumn"].Value = _device.I_K;
                _difensesIDataGrid.Rows[i].Cells["_iBlockingColumn"].Value = _device.I_BLOCK;
                _difensesIDataGrid.Rows[i].Cells["_iI2I1Column"].Value = _device.I_2r1r;
                _difensesIDataGrid.Rows[i].Cells["_iI2I1YNColumn"].Value = _device.I_2r1r_YN;
                _difensesIDataGrid.Rows[i].Cells["_iBlockingDirectColumn"].Value = _device.I_BLOCK_DIRECT;
                _difensesIDataGrid.Rows[i].Cells["_iOscModeColumn"].Value = _device.I_OSC;
                _difensesIDataGrid.Rows[i].Cells["_iTyColumn"].Value = _device.I_TY;
                _difensesIDataGrid.Rows[i].Cells["_iTyYNColumn"].Value = _device.I_TY_YN;
                _difensesIDataGrid.Rows[i].Cells["_iUROVModeColumn"].Value = _device.I_UROV;
                _difensesIDataGrid.Rows[i].Cells["_iAPVModeColumn"].Value = _device.I_APV;
                _difensesIDataGrid.Rows[i].Cells["_iAVRModeColumn"].Value = _device.I_AVR;
            }
        }

        /// <summary>
        /// Same as ReadIGrid but takes the elements from the reserve group, with the same cap of
        /// four rows.
        /// </summary>
        public void ReadIGridReserve()
        {
            for (int i = 0; i < (_device.sProtreserve.currentprotlist.mtzmain.Length >= 4 ? 4 : _device.sProtreserve.currentprotlist.mtzmain.Length); i++)
            {
                _device.sMtzMain = _device.sProtreserve.currentprotlist.mtzmain[i];
                _difensesIDataGrid.Rows[i].Cells["_iModesColumn"].Value = _device.I_MODE;
                _difensesIDataGrid.Rows[i].Cells["_iIColumn"].Value = _device.I_ICP;
                _difensesIDataGrid.Rows[i].Cells["_iUstartYNColumn"].Value = _device.I_UPUSK_YN;
                _difensesIDataGrid.Rows[i].Cells["_iUStartColumn"].Value = _device.I_UPUSK;
                _difensesIDataGrid.Rows[i].Cells["_iDirectColumn"].Value = _device.I_DIRECTION;
                _difensesIDataGrid.Rows[i].Cells["_iUnDirectColumn"].Value = _device.I_UNDIRECTION;
                _difensesIDataGrid.Rows[i].Cells["_iLogicColumn"].Value = _device.I_LOGIC;
                _difensesIDataGrid.Rows[i].Cells["_iCharColumn"].Value = _device.I_CHAR;
                _difensesIDataGrid.Rows[i].Cells["_iTColumn"].Value = _device.I_T;
                _difensesIDataGrid.Rows[i].Cells["_iKColumn"].Value = _device.I_K;
                _difensesIDataGrid.Rows[i].Cells["_iBlockingColumn"].Value = _device.I_BLOCK;
                _difensesIDataGrid.Rows[i].Cells["_iI2I1Column"].Value = _device.I_2r1r;
                _difensesIDataGrid.Rows[i].Cells["_iI2I1YNColumn"].Value = _device.I_2r1r_YN;
                _difensesIDataGrid.Rows[i].Cells["_iBlockingDirectColumn"].Value = _device.I_BLOCK_DIRECT;
                _difensesIDataGrid.Rows[i].Cells["_iOscModeColumn"].Value = _device.I_OSC;
                _difensesIDataGrid.Rows[i].Cells["_iTyColumn"].Value = _device.I_TY;
                _difensesIDataGrid.Rows[i].Cells["_iTyYNColumn"].Value = _device.I_TY_YN;
                _difensesIDataGrid.Rows[i].Cells["_iUROVModeColumn"].Value = _device.I_UROV;
                _difensesIDataGrid.Rows[i].Cells["_iAPVModeColumn"].Value = _device.I_APV;
                _difensesIDataGrid.Rows[i].Cells["_iAVRModeColumn"].Value = _device.I_AVR;
            }
        }

        /// <summary>
        /// Copies rows 0 to min(Length, 4) - 1 back into the main group's mtzmain. For each row the
        /// I_ properties are set from the cells and _device.sMtzMain is then stored at index i.
        /// Element i is not loaded into the slot first; the slot as left by the previous step is
        /// changed through the properties and stored.
        /// </summary>
        public void WriteIGrid()
        {
            for (int i = 0; i < (_device.sProtmain.currentprotlist.mtzmain.Length>=4?4:_device.sProtmain.currentprotlist.mtzmain.Length); i++)
            {
                // ToString on a cell value throws NullReferenceException when the cell is empty.
                // Rows made by PrepareIGrid start with a value in every cell.
                _device.I_MODE = _difensesIDataGrid.Rows[i].Cells["_iModesColumn"].Value.ToString();
                _device.I_ICP = Convert.ToDouble(_difensesIDataGrid.Rows[i].Cells["_iIColumn"].Value);
                _device.I_UPUSK_YN = _difensesIDataGrid.Rows[i].Cells["_iUstartYNColumn"].Value.ToString();
                _device.I_UPUSK = Convert.ToDouble(_difensesIDataGrid.Rows[i].Cells["_iUStartColumn"].Value);
                _device.I_DIRECTION = _difensesIDataGrid.Rows[i].Cells["_iDirectColumn"].Value.ToString();
                _device.I_UNDIRECTION = _difensesIDataGrid.Rows[i].Cells["_iUnDirectColumn"].Value.ToString();
                _device.I_LOGIC = _difensesIDataGrid.Rows[i].Cells["_iLogicColumn"].Value.ToString();
                _device.I_CHAR = _difensesIDataGrid.Rows[i].Cells["_iCharColumn"].Value.ToString();
                _device.I_T = Convert.ToInt32(_difensesIDataGrid.Rows[i].Cells["_iTColumn"].Value);
                // Convert.ToUInt16 throws OverflowException outside 0 to 65535. A negative K stops
                // the loop at this row, and earlier rows stay stored.
                _device.I_K = Convert.ToUInt16(_difensesIDataGrid.Rows[i].Cells["_iKColumn"].Value);
                _device.I_BLOCK = _difensesIDataGrid.Rows[i].Cells["_iBlockingColumn"].Value.ToString();
                _device.I_2r1r = Convert.ToDouble(_difensesIDataGrid.Rows[i].Cells["_iI2I1Column"].Value);
                _device.I_2r1r_YN = _difensesIDataGrid.Rows[i].Cells["_iI2I1YNColumn"].Value.ToString();
                _device.I_BLOCK_DIRECT = _difensesIDataGrid.Rows[i].Cells["_iBlockingDirectColumn"].Value.ToString();
                _device.I_OSC = _difensesIDataGrid.Rows[i].Cells["_iOscModeColumn"].Value.ToString();
                _device.I_TY = Convert.ToInt32(_difensesIDataGrid.Rows[i].Cells["_iTyColumn"].Value);
                _device.I_TY_YN = _difensesIDataGrid.Rows[i].Cells["_iTyYNColumn"].Value.ToString();
                _device.I_UROV = _difensesIDataGrid.Rows[i].Cells["_iUROVModeColumn"].Value.ToString();
                _device.I_APV = _difensesIDataGrid.Rows[i].Cells["_iAPVModeColumn"].Value.ToString();
                _device.I_AVR = _difensesIDataGrid.Rows[i].Cells["_iAVRModeColumn"].Value.ToString();
                // Storing into the array element changes the list held by sProtmain even if
                // sProtmain is handed back as a copy, because an array is a reference type.
                _device.sProtmain.currentprotlist.mtzmain[i] = _device.sMtzMain;
            }
        }

        /// <summary>
        /// Stores grid rows into the reserve group's mtzmain, one row per array element. The grid
        /// needs at least as many rows as the array has elements, or Rows[i] throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void WriteIGridReserve()
        {
            for (int i = 0; i < _device.sProtreserve.currentprotlist.mtzmain.Length; i++)
            {
                _device.I_MODE = _difensesIDataGrid.Rows[i].Cells["_iModesColumn"].Value.ToString();
                _device.I_ICP = Convert.ToDouble(_difensesIDataGrid.Rows[i].Cells["_iIColumn"].Value);
                _device.I_UPUSK = Convert.ToDouble(_difensesIDataGrid.Rows[i].Cells["_iUStartColumn"].Value);
                _device.I_UPUSK_YN = _difensesIDataGrid.Rows[i].Cells["_iUstartYNColumn"].Value.ToString();
                _device.I_DIRECTION = _difensesIDataGrid.Rows[i].Cells["_iDirectColumn"].Value.ToString();
                _device.I_UNDIRECTION = _difensesIDataGrid.Rows[i].Cells["_iUnDirectColumn"].Value.ToString();
                _device.I_LOGIC = _difensesIDataGrid.Rows[i].Cells["_iLogicColumn"].Value.ToString();
                _device.I_CHAR = _difensesIDataGrid.Rows[i].Cells["_iCharColumn"].Value.ToString();
                _device.I_T = Convert.ToInt32(_difensesIDataGrid.Rows[i].Cells["_iTColumn"].Value);
                _device.I_K = Convert.ToUInt16(_difensesIDataGrid.Rows[i].Cells["_iKColumn"].Value);
                _device.I_TY = Convert.ToInt32(_difensesIDataGrid.Rows[i].Cells["_iTyColumn"].Value);
                _device.I_TY_YN = _difensesIDataGrid.Rows[i].Cells["_iTyYNColumn"].Value.ToString();
                _device.I_BLOCK = _difensesIDataGrid.Rows[i].Cells["_iBlockingColumn"].Value.ToString();
                _device.I_2r1r = Convert.ToDouble(_difensesIDataGrid.Rows[i].Cells["_iI2I1Column"].Value);
                _device.I_2r1r_YN = _difensesIDataGrid.Rows[i].Cells["_iI2I1YNColumn"].Value.ToString();
                _device.I_BLOCK_DIRECT = _difensesIDataGrid.Rows[i].Cells["_iBlockingDirectColumn"].Value.ToString();
                _device.I_OSC = _difensesIDataGrid.Rows[i].Cells["_iOscModeColumn"].Value.ToString();
                _device.I_UROV = _difensesIDataGrid.Rows[i].Cells["_iUROVModeColumn"].Value.ToString();
                _device.I_APV = _difensesIDataGrid.Rows[i].Cells["_iAPVModeColumn"].Value.ToString();
                _device.I_AVR = _difensesIDataGrid.Rows[i].Cells["_iAVRModeColumn"].Value.ToString();
                // As in WriteIGrid, the slot is stored at index i of the reserve array after every
                // cell of the row has converted.
                _device.sProtreserve.currentprotlist.mtzmain[i] = _device.sMtzMain;
            }

        }
        #endregion ДЗ 1-4 основной

        #region ДЗ 1-6
        /// <summary>
        /// Builds the I*&gt; grid the same way as PrepareIGrid. Six default rows named "Ступень
        /// I*&gt;1" to "Ступень I*&gt;6" are added only when the grid is empty, and no side lists
        /// are kept.
        /// </summary>
        public void PrepareI0Grid()
        {
            // Choice lists come first, so every default below is already an item of its combo
            // column.
            FillI0Grid();
            if (_difensesI0DataGrid.Rows.Count == 0)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Positional defaults in column order. Where the I> row has a 0 and a Logic
                    // item, this row has one I0Modes item, so it carries 18 values against 19.
                    _difensesI0DataGrid.Rows.Add("Ступень I*>" + (j + 1), Strings.ModesLightMode[0], 0, 0, Strings.YesNo[0], Strings.BusDirection[0],
                                                Strings.UnDirection[0], Strings.I0Modes[0], Strings.Characteristic[0],0,0, Strings.SygnalInputSignals[0],
                                                Strings.ModesLightOsc[0], 0, Strings.YesNo[0],
                                                Strings.ModesLight[0], Strings.ModesLight[0], Strings.ModesLight[0]
                    );
                }
            }
        }

        /// <summary>
        /// Applies the same fill-once rule as FillIGrid to the I*&gt; grid's combo columns;
        /// _i0I0Column gets the I0Modes list.
        /// </summary>
        public void FillI0Grid()
        {
            if (_i0ModesColumn.Items.Count == 0)
            {
                _i0ModesColumn.Items.AddRange(Strings.ModesLightMode.ToArray());
            }
            if (_i0UsYNColumn.Items.Count==0)
            {
                _i0UsYNColumn.Items.AddRange(Strings.YesNo.ToArray());
            }
            if (_i0DirColumn.Items.Count==0)
            {
                _i0DirColumn.Items.AddRange(Strings.BusDirection.ToArray());
            }
            if (_i0UndirColumn.Items.Count==0)
            {
                _i0UndirColumn.Items.AddRange(Strings.UnDirection.ToArray());
            }
            if (_i0I0Column.Items.Count==0)
            {
                _i0I0Column.Items.AddRange(Strings.I0Modes.ToArray());
            }
            if (_i0CharColumn.Items.Count==0)
            {
                _i0CharColumn.Items.AddRange(Strings.Characteristic.ToArray());
            }
            if (_i0BlockingColumn.Items.Count==0)
            {
                _i0BlockingColumn.Items.AddRange(Strings.SygnalInputSignals.ToArray());
            }
            if (_i0OscColumn.Items.Count==0)
            {
                _i0OscColumn.Items.AddRange(Strings.ModesLightOsc.ToArray());
            }
            if (_i0TyYNColumn.Items.Count==0)
            {
                _i0TyYNColumn.Items.AddRange(Strings.YesNo.ToArray());
            }
            if (_i0UROVColumn.Items.Count == 0)
            {
                _i0UROVColumn.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (_i0APVColumn.Items.Count == 0)
            {
                _i0APVColumn.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (_i0AVRColumn.Items.Count == 0)
            {
                _i0AVRColumn.Items.AddRange(Strings.ModesLight.ToArray());
            }
        }

        /// <summary>
        /// Fills one row per element of the main group's mtzmaini0. It relies on the grid having at
        /// least that many rows (six from PrepareI0Grid); a longer array throws
        /// ArgumentOutOfRangeException at Rows[i].
        /// </summary>
        public void ReadI0Grid()
        {
            for (int i = 0; i < _device.sProtmain.currentprotlist.mtzmaini0.Length; i++)
            {
                // Element i is loaded into _device.sMtzMainI0 before its I0_ properties are read,
                // so the row shows that element.
                _device.sMtzMainI0 = _device.sProtmain.currentprotlist.mtzmaini0[i];
                _difensesI0DataGrid.Rows[i].Cells["_i0ModesColumn"].Value = _device.I0_MODE;
                _difensesI0DataGrid.Rows[i].Cells["_i0IColumn"].Value = _device.I0_ICP;
                _difensesI0DataGrid.Rows[i].Cells["_i0UStartColumn"].Value = _device.I0_UPUSK;
                _difensesI0DataGrid.Rows[i].Cells["_i0UsYNColumn"].Value = _device.I0_UPUSK_YN;
                _difensesI0DataGrid.Rows[i].Cells["_i0DirColumn"].Value = _device.I0_DIRECTION;
                _difensesI0DataGrid.Rows[i].Cells["_i0UndirColumn"].Value = _device.I0_UNDIRECTION;
                _difensesI0DataGrid.Rows[i].Cells["_i0I0Column"].Value = _device.I0_I0;
                _difensesI0DataGrid.Rows[i].Cells["_i0CharColumn"].Value = _device.I0_CHAR;
                _difensesI0DataGrid.Rows[i].Cells["_i0TColumn"].Value = _device.I0_T;
                _difensesI0DataGrid.Rows[i].Cells["_i0KColumn"].Value = _device.I0_K;
                _difensesI0DataGrid.Rows[i].Cells["_i0BlockingColumn"].Value = _device.I0_BLOCK;
                _difensesI0DataGrid.Rows[i].Cells["_i0OscColumn"].Value = _device.I0_OSC;
                _difensesI0DataGrid.Rows[i].Cells["_i0TyColumn"].Value = _device.I0_TY;
                _difensesI0DataGrid.Rows[i].Cells["_i0TyYNColumn"].Value = _device.I0_TY_YN;
                _difensesI0DataGrid.Rows[i].Cells["_i0UROVColumn"].Value = _device.I0_UROV;
                _difensesI0DataGrid.Rows[i].Cells["_i0APVColumn"].Value = _device.I0_APV;
                _difensesI0DataGrid.Rows[i].Cells["_i0AVRColumn"].Value = _device.I0_AVR;
            }
        }
        /// <summary>
        /// Reserve counterpart of ReadI0Grid. It reads sProtreserve's mtzmaini0 and has the same
        /// row-count precondition.
        /// </summary>
        public void ReadI0GridReserve()
        {
            for (int i = 0; i < _device.sProtreserve.currentprotlist.mtzmaini0.Length; i++)
            {
                _device.sMtzMainI0 = _device.sProtreserve.currentprotlist.mtzmaini0[i];
                _difensesI0DataGrid.Rows[i].Cells["_i0ModesColumn"].Value = _device.I0_MODE;
                _difensesI0DataGrid.Rows[i].Cells["_i0IColumn"].Value = _device.I0_ICP;
                _difensesI0DataGrid.Rows[i].Cells["_i0UStartColumn"].Value = _device.I0_UPUSK;
                _difensesI0DataGrid.Rows[i].Cells["_i0UsYNColumn"].Value = _device.I0_UPUSK_YN;
                _difensesI0DataGrid.Rows[i].Cells["_i0DirColumn"].Value = _device.I0_DIRECTION;
                _difensesI0DataGrid.Rows[i].Cells["_i0UndirColumn"].Value = _device.I0_UNDIRECTION;
                _difensesI0DataGrid.Rows[i].Cells["_i0I0Column"].Value = _device.I0_I0;
                _difensesI0DataGrid.Rows[i].Cells["_i0CharColumn"].Value = _device.I0_CHAR;
                _difensesI0DataGrid.Rows[i].Cells["_i0TColumn"].Value = _device.I0_T;
                _difensesI0DataGrid.Rows[i].Cells["_i0KColumn"].Value = _device.I0_K;
                _difensesI0DataGrid.Rows[i].Cells["_i0BlockingColumn"].Value = _device.I0_BLOCK;
                _difensesI0DataGrid.Rows[i].Cells["_i0OscColumn"].Value = _device.I0_OSC;
                _difensesI0DataGrid.Rows[i].Cells["_i0TyColumn"].Value = _device.I0_TY;
                _difensesI0DataGrid.Rows[i].Cells["_i0TyYNColumn"].Value = _device.I0_TY_YN;
                _difensesI0DataGrid.Rows[i].Cells["_i0UROVColumn"].Value = _device.I0_UROV;
                _difensesI0DataGrid.Rows[i].Cells["_i0APVColumn"].Value = _device.I0_APV;
                _difensesI0DataGrid.Rows[i].Cells["_i0AVRColumn"].Value = _device.I0_AVR;
            }
        }
        /// <summary>
        /// Writes each I*&gt; row through the I0_ properties and then stores _device.sMtzMainI0 at
        /// index i of the main group's mtzmaini0. As in WriteIGrid, the slot is not reloaded from
        /// the array before the properties are set.
        /// </summary>
        public void WriteI0Grid()
        {
            for (int i = 0; i < _device.sProtmain.currentprotlist.mtzmaini0.Length; i++)
            {
                // A null cell makes ToString throw before anything of this row is stored.
                _device.I0_MODE = _difensesI0DataGrid.Rows[i].Cells["_i0ModesColumn"].Value.ToString();
                _device.I0_ICP = Convert.ToDouble(_difensesI0DataGrid.Rows[i].Cells["_i0IColumn"].Value);
                _device.I0_UPUSK = Convert.ToDouble(_difensesI0DataGrid.Rows[i].Cells["_i0UStartColumn"].Value);
                _device.I0_UPUSK_YN = _difensesI0DataGrid.Rows[i].Cells["_i0UsYNColumn"].Value.ToString();
                _device.I0_DIRECTION = _difensesI0DataGrid.Rows[i].Cells["_i0DirColumn"].Value.ToString();
                _device.I0_UNDIRECTION = _difensesI0DataGrid.Rows[i].Cells["_i0UndirColumn"].Value.ToString();
                _device.I0_I0 = _difensesI0DataGrid.Rows[i].Cells["_i0I0Column"].Value.ToString();
                _device.I0_CHAR = _difensesI0DataGrid.Rows[i].Cells["_i0CharColumn"].Value.ToString();
                // If the cell holds a double, Convert.ToInt32 rounds to the nearest integer with
                // halves going to even (2.5 gives 2). Text such as "2.5" throws FormatException
                // instead.
                _device.I0_T = Convert.ToInt32(_difensesI0DataGrid.Rows[i].Cells["_i0TColumn"].Value);
                _device.I0_K = Convert.ToUInt16(_difensesI0DataGrid.Rows[i].Cells["_i0KColumn"].Value);
                _device.I0_BLOCK = _difensesI0DataGrid.Rows[i].Cells["_i0BlockingColumn"].Value.ToString();
                _device.I0_OSC = _difensesI0DataGrid.Rows[i].Cells["_i0OscColumn"].Value.ToString();
                _device.I0_TY = Convert.ToInt32(_difensesI0DataGrid.Rows[i].Cells["_i0TyColumn"].Value);
                _device.I0_TY_YN = _difensesI0DataGrid.Rows[i].Cells["_i0TyYNColumn"].Value.ToString();
                _device.I0_UROV = _difensesI0DataGrid.Rows[i].Cells["_i0UROVColumn"].Value.ToString();
                _device.I0_APV = _difensesI0DataGrid.Rows[i].Cells["_i0APVColumn"].Value.ToString();
                _device.I0_AVR = _difensesI0DataGrid.Rows[i].Cells["_i0AVRColumn"].Value.ToString();
                // A conversion failure in any row leaves earlier rows stored and later ones
                // unchanged.
                _device.sProtmain.currentprotlist.mtzmaini0[i] = _device.sMtzMainI0;
            }
        }
        /// <summary>
        /// Reserve counterpart of WriteI0Grid. Main and reserve share one grid, so this stores
        /// whatever the grid currently shows, whichever group was last read into it.
        /// </summary>
        public void WriteI0GridReserve()
        {
            for (int i = 0; i < _device.sProtreserve.currentprotlist.mtzmaini0.Length; i++)
            {
                _device.I0_MODE = _difensesI0DataGrid.Rows[i].Cells["_i0ModesColumn"].Value.ToString();
                _device.I0_ICP = Convert.ToDouble(_difensesI0DataGrid.Rows[i].Cells["_i0IColumn"].Value);
                _device.I0_UPUSK = Convert.ToDouble(_difensesI0DataGrid.Rows[i].Cells["_i0UStartColumn"].Value);
                _device.I0_UPUSK_YN = _difensesI0DataGrid.Rows[i].Cells["_i0UsYNColumn"].Value.ToString();
                _device.I0_DIRECTION = _difensesI0DataGrid.Rows[i].Cells["_i0DirColumn"].Value.ToString();
                _device.I0_UNDIRECTION = _difensesI0DataGrid.Rows[i].Cells["_i0UndirColumn"].Value.ToString();
                _device.I0_I0 = _difensesI0DataGrid.Rows[i].Cells["_i0I0Column"].Value.ToString();
                _device.I0_CHAR = _difensesI0DataGrid.Rows[i].Cells["_i0CharColumn"].Value.ToString();
                _device.I0_T = Convert.ToInt32(_difensesI0DataGrid.Rows[i].Cells["_i0TColumn"].Value);
                _device.I0_K = Convert.ToUInt16(_difensesI0DataGrid.Rows[i].Cells["_i0KColumn"].Value);
                _device.I0_BLOCK = _difensesI0DataGrid.Rows[i].Cells["_i0BlockingColumn"].Value.ToString();
                _device.I0_OSC = _difensesI0DataGrid.Rows[i].Cells["_i0OscColumn"].Value.ToString();
                _device.I0_TY = Convert.ToInt32(_difensesI0DataGrid.Rows[i].Cells["_i0TyColumn"].Value);
                _device.I0_TY_YN = _difensesI0DataGrid.Rows[i].Cells["_i0TyYNColumn"].Value.ToString();
                _device.I0_UROV = _difensesI0DataGrid.Rows[i].Cells["_i0UROVColumn"].Value.ToString();
                _device.I0_APV = _difensesI0DataGrid.Rows[i].Cells["_i0APVColumn"].Value.ToString();
                _device.I0_AVR = _difensesI0DataGrid.Rows[i].Cells["_i0AVRColumn"].Value.ToString();
                _device.sProtreserve.currentprotlist.mtzmaini0[i] = _device.sMtzMainI0;
            }
        }

        #endregion ДЗ 1-6

        #region ДЗ 1-5
        /// <summary>
        /// Gathers the I2I1 controls into arrays kept in fields. ClearCombos, FillI2I1 and
        /// SubscriptCombos then run on the combos in that order, and the text boxes go to
        /// PrepareMaskedBoxes with the numeric type each should take.
        /// </summary>
        public void PrepareI2I1()
        {
            _paramI2I1Combos =
                new[]
                {
                    I2I1ModeCombo, I2I1BlockingCombo, I2I1OSCCombo, I2I1UROVCombo, I2I1APVCombo, I2I1AVRCombo
                };

            // WriteI2I1 reads this box with Convert.ToInt32, so text above 2147483647 throws
            // OverflowException there.
            _ULONGparamI2I1MasketTextBoxes =
                new[] { I2I1tcp };
            _DOUBLEparamI2I1MasketTextBoxes =
                new[] { I2I1TB };

            // FillI2I1 adds items only to combos that are empty at this point, so it follows
            // ClearCombos.
            ClearCombos(_paramI2I1Combos);
            FillI2I1();
            SubscriptCombos(_paramI2I1Combos);

            PrepareMaskedBoxes(_ULONGparamI2I1MasketTextBoxes, typeof(ulong));
            PrepareMaskedBoxes(_DOUBLEparamI2I1MasketTextBoxes, typeof(double));
        }

        /// <summary>
        /// Fills each I2I1 combo from its Strings list only when it has no items, the same
        /// fill-once rule as the grid columns.
        /// </summary>
        public void FillI2I1()
        {
            if (I2I1ModeCombo.Items.Count==0)
            {
                I2I1ModeCombo.Items.AddRange(Strings.ModesLightMode.ToArray());
            }
            if (I2I1BlockingCombo.Items.Count==0)
            {
                I2I1BlockingCombo.Items.AddRange(Strings.SygnalInputSignals.ToArray());
            }
            if (I2I1OSCCombo.Items.Count==0)
            {
                I2I1OSCCombo.Items.AddRange(Strings.ModesLightOsc.ToArray());
            }
            if (I2I1UROVCombo.Items.Count == 0)
            {
                I2I1UROVCombo.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (I2I1APVCombo.Items.Count==0)
            {
                I2I1APVCombo.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (I2I1AVRCombo.Items.Count == 0)
            {
                I2I1AVRCombo.Items.AddRange(Strings.ModesLight.ToArray());
            }
        }

        public void ReadI2I1()
        {
            _device.sMtzMainI2I1 = _device.sProtmain.currentprotlist.mtzi2i1;
            // SelectedItem is set from a string held by _device, so a selection is made only when
            // that string equals one of the items FillI2I1 loaded.
            I2I1ModeCombo.SelectedItem = _device.I2I1_MODE;
            I2I1BlockingCombo.SelectedItem = _device.I2I1_BLOCK;
            I2I1tcp.Text = _device.I2I1_TCP.ToString();
            I2I1TB.Text = _device.I2I1_I2I1.ToString();
            I2I1OSCCombo.SelectedItem = _device.I2I1_OSC;
            I2I1UROVCombo.SelectedItem = _device.I2I1_UROV;
            I2I1APVCombo.SelectedItem = _device.I2I1_APV;
            I2I1AVRCombo.SelectedItem = _device.I2I1_AVR;
        }
        /// <summary>
        /// Same as ReadI2I1, but the slot is loaded from the reserve group's mtzi2i1.
        /// </summary>
        public void ReadI2I1Reserve()
        {
            _device.sMtzMainI2I1 = _device.sProtreserve.currentprotlist.mtzi2i1;
            I2I1ModeCombo.SelectedItem = _device.I2I1_MODE;
            I2I1BlockingCombo.SelectedItem = _device.I2I1_BLOCK;
            I2I1tcp.Text = _device.I2I1_TCP.ToString();
            I2I1TB.Text = _device.I2I1_I2I1.ToString();
            I2I1OSCCombo.SelectedItem = _device.I2I1_OSC;
            I2I1UROVCombo.SelectedItem = _device.I2I1_UROV;
            I2I1APVCombo.SelectedItem = _device.I2I1_APV;
            I2I1AVRCombo.SelectedItem = _device.I2I1_AVR;
        }
        /// <summary>
        /// Sets the I2I1_ properties from the controls and then stores _device.sMtzMainI2I1 as
        /// mtzi2i1 of the main group.
        /// </summary>
        public void WriteI2I1()
        {
            // The group is copied, changed and assigned back. If CURRENTPROTMAIN is a value type,
            // setting a field on the value returned by _device.sProtmain would change only a copy,
            // so the whole group is stored again.
            CURRENTPROTMAIN temp = _device.sProtmain;
            // SelectedItem is null when nothing is chosen, and ToString then throws
            // NullReferenceException before the group is touched.
            _device.I2I1_MODE = I2I1ModeCombo.SelectedItem.ToString();
            _device.I2I1_BLOCK = I2I1BlockingCombo.SelectedItem.ToString();
            // Empty or non-numeric text throws FormatException, and a value outside Int32 throws
            // OverflowException.
            _device.I2I1_TCP = Convert.ToInt32(I2I1tcp.Text);
            _device.I2I1_I2I1 = Convert.ToDouble(I2I1TB.Text);
            _device.I2I1_OSC = I2I1OSCCombo.SelectedItem.ToString();
            _device.I2I1_UROV = I2I1UROVCombo.SelectedItem.ToString();
            _device.I2I1_APV = I2I1APVCombo.SelectedItem.ToString();
            _device.I2I1_AVR = I2I1AVRCombo.SelectedItem.ToString();
            // The group gets the new mtzi2i1 only after every control has converted, so a failure
            // above leaves this field of sProtmain as it was.
            temp.currentprotlist.mtzi2i1 = _device.sMtzMainI2I1;
            _device.sProtmain = temp;
        }
        /// <summary>
        /// Reserve counterpart of WriteI2I1. It uses CURRENTPROTRESERVE and sProtreserve in the
        /// same copy, change and store-back steps.
        /// </summary>
        public void WriteI2I1Reserve()
        {
            CURRENTPROTRESERVE temp = _device.sProtreserve;
            _device.I2I1_MODE = I2I1ModeCombo.SelectedItem.ToString();
            _device.I2I1_BLOCK = I2I1BlockingCombo.SelectedItem.ToString();
            _device.I2I1_TCP = Convert.ToInt32(I2I1tcp.Text);
            _device.I2I1_I2I1 = Convert.ToDouble(I2I1TB.Text);
            _device.I2I1_OSC = I2I1OSCCombo.SelectedItem.ToString();
            _device.I2I1_UROV = I2I1UROVCombo.SelectedItem.ToString();
            _device.I2I1_APV = I2I1APVCombo.SelectedItem.ToString();
            _device.I2I1_AVR = I2I1AVRCombo.SelectedItem.ToString();
            temp.currentprotlist.mtzi2i1 = _device.sMtzMainI2I1;
            _device.sProtreserve = temp;
        }
        #endregion ДЗ 1-5

        #region ДЗ 1-8

        /// <summary>
        /// Same steps as PrepareI2I1 for the Ir controls: eight combos, IrtcpTB and IrtyTB as ulong
        /// boxes, and IrUpuskTB and IrIcpTB as double boxes.
        /// </summary>
        public void PrepareIr()
        {
            _paramIrCombos =
                 new[]
                {
                    IrModesCombo, IrBlockingCombo, IrUpuskCombo ,IrtyCombo, IrOSCCombo, IrUROVCombo, IrAPVCombo,IrAVRCombo
                };

            // Both boxes are read back with Convert.ToInt32 in WriteIr, so values above 2147483647
            // throw OverflowException there.
            _ULONGparamIrMasketTextBoxes =
                new[] { IrtcpTB, IrtyTB };
            _DOUBLEparamIrMasketTextBoxes =
                new[] { IrUpuskTB, IrIcpTB };

            ClearCombos(_paramIrCombos);
            FillIr();
            SubscriptCombos(_paramIrCombos);

            PrepareMaskedBoxes(_ULONGparamIrMasketTextBoxes, typeof(ulong));
            PrepareMaskedBoxes(_DOUBLEparamIrMasketTextBoxes, typeof(double));
        }

        /// <summary>
        /// Fills each Ir combo once. IrUpuskCombo and IrtyCombo take the YesNo list and pair with
        /// the IrUpuskTB and IrtyTB values.
        /// </summary>
        public void FillIr()
        {
            if (IrModesCombo.Items.Count == 0)
            {
                IrModesCombo.Items.AddRange(Strings.ModesLightMode.ToArray());
            }
            if (IrBlockingCombo.Items.Count == 0)
            {
                IrBlockingCombo.Items.AddRange(Strings.SygnalInputSignals.ToArray());
            }
            if (IrUpuskCombo.Items.Count == 0)
            {
                IrUpuskCombo.Items.AddRange(Strings.YesNo.ToArray());
            }
            if (IrtyCombo.Items.Count == 0)
            {
                IrtyCombo.Items.AddRange(Strings.YesNo.ToArray());
            }
            if (IrOSCCombo.Items.Count == 0)
            {
                IrOSCCombo.Items.AddRange(Strings.ModesLightOsc.ToArray());
            }
            if (IrUROVCombo.Items.Count == 0)
            {
                IrUROVCombo.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (IrAPVCombo.Items.Count == 0)
            {
                IrAPVCombo.Items.AddRange(Strings.ModesLight.ToArray());
            }
            if (IrAVRCombo.Items.Count == 0)
            {
                IrAVRCombo.Items.AddRange(Strings.ModesLight.ToArray());
            }
        }

        /// <summary>
        /// Loads the main group's mtzig into _device.sMtzMainIr, replacing whatever the slot held.
        /// It then shows the Ir_ properties: four numbers as text and eight choices as combo
        /// selections.
        /// </summary>
        public void ReadIr()
        {
            _device.sMtzMainIr = _device.sProtmain.currentprotlist.mtzig;
            IrModesCombo.SelectedItem = _device.Ir_MODE;
            IrBlockingCombo.SelectedItem = _device.Ir_BLOCK;
            IrUpuskTB.Text = _device.Ir_UPUSK.ToString();
            IrUpuskCombo.SelectedItem = _device.Ir_UPUSK_YN;
            IrIcpTB.Text = _device.Ir_ICP.ToString();
            IrtcpTB.Text = _device.Ir_TCP.ToString();
            IrtyTB.Text = _device.Ir_TY.ToString();
            IrtyCombo.SelectedItem = _device.Ir_TY_YN;
            IrOSCCombo.SelectedItem = _device.Ir_OSC;
            IrUROVCombo.SelectedItem = _device.Ir_UROV;
            IrAPVCombo.SelectedItem = _device.Ir_APV;
            IrAVRCombo.SelectedItem = _device.Ir_AVR;
        }
        /// <summary>
        /// Same as ReadIr, but the slot is loaded from the reserve group's mtzig.
        /// </summary>
        public void ReadIrReserve()
        {
            _device.sMtzMainIr = _device.sProtreserve.currentprotlist.mtzig;
            IrModesCombo.SelectedItem = _device.Ir_MODE;
            IrBlockingCombo.SelectedItem = _device.Ir_BLOCK;
            IrUpuskTB.Text = _device.Ir_UPUSK.ToString();
            IrUpuskCombo.SelectedItem = _device.Ir_UPUSK_YN;
            IrIcpTB.Text = _device.Ir_ICP.ToString();
            IrtcpTB.Text = _device.Ir_TCP.ToString();
            IrtyTB.Text = _device.Ir_TY.ToString();
            IrtyCombo.SelectedItem = _device.Ir_TY_YN;
            IrOSCCombo.SelectedItem = _device.Ir_OSC;
            IrUROVCombo.SelectedItem = _device.Ir_UROV;
            IrAPVCombo.SelectedItem = _device.Ir_APV;
            IrAVRCombo.SelectedItem = _device.Ir_AVR;
        }
        /// <summary>
        /// Reverse of ReadIr. The controls are converted into the Ir_ properties, and
        /// _device.sMtzMainIr is stored as mtzig of a copy of sProtmain, which is then assigned
        /// back.
        /// </summary>
        public void WriteIr()
        {
            CURRENTPROTMAIN temp = _device.sProtmain;
            _device.Ir_MODE = IrModesCombo.SelectedItem.ToString();
            _device.Ir_BLOCK = IrBlockingCombo.SelectedItem.ToString();
            _device.Ir_UPUSK = Convert.ToDouble(IrUpuskTB.Text);
            _device.Ir_UPUSK_YN = IrUpuskCombo.SelectedItem.ToString();
            _device.Ir_ICP = Convert.ToDouble(IrIcpTB.Text);
            _device.Ir_TCP = Convert.ToInt32(IrtcpTB.Text);
            _device.Ir_TY = Convert.ToInt32(IrtyTB.Text);
            _device.Ir_TY_YN = IrtyCombo.SelectedItem.ToString();
            _device.Ir_OSC = IrOSCCombo.SelectedItem.ToString();
            _device.Ir_UROV = IrUROVCombo.SelectedItem.ToString();
            _device.Ir_APV = IrAPVCombo.SelectedItem.ToString();
            _device.Ir_AVR = IrAVRCombo.SelectedItem.ToString();
            // Assigned only after all twelve controls have converted, so an exception above leaves
            // sProtmain's mtzig as it was.
            temp.currentprotlist.mtzig = _device.sMtzMainIr;
            _device.sProtmain = temp;
        }
        /// <summary>
        /// Reserve counterpart of WriteIr, with the same conversions and the same copy and
        /// store-back of sProtreserve.
        /// </summary>
        public void WriteIrReserve()
        {
            CURRENTPROTRESERVE temp = _device.sProtreserve;
            _device.Ir_MODE = IrModesCombo.SelectedItem.ToString();
            _device.Ir_BLOCK = IrBlockingCombo.SelectedItem.ToString();
            _device.Ir_UPUSK = Convert.ToDouble(IrUpuskTB.Text);
            _device.Ir_UPUSK_YN = IrUpuskCombo.SelectedItem.ToString();
            _device.Ir_ICP = Convert.ToDouble(IrIcpTB.Text);
            _device.Ir_TCP = Convert.ToInt32(IrtcpTB.Text);
            _device.Ir_TY = Convert.ToInt32(IrtyTB.Text);
            _device.Ir_TY_YN = IrtyCombo.SelectedItem.ToString();
            _device.Ir_OSC = IrOSCCombo.SelectedItem.ToString();
            _device.Ir_UROV = IrUROVCombo.SelectedItem.ToString();
            _device.Ir_APV = IrAPVCombo.SelectedItem.ToString();
            _device.Ir_AVR = IrAVRCombo.SelectedItem.ToString();
            // Main and reserve share these controls, so this stores whatever they show, whichever
            // group was last read into them.
            temp.currentprotlist.mtzig = _device.sMtzMainIr;
            _device.sProtreserve = temp;
        }
        #endregion ДЗ 1-8
    }
}
