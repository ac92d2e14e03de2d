/*
 * A configuration form that reads, shows, edits and resets the device's setpoint structures.
 * LoadConfigurationBlocks asks each memory-map entry to load. Each entry reports back through
 * AllReadOk, which is marshalled to the UI thread and handled by StructRead. StructRead stores the
 * structure in the device field for its type, fills the matching controls and advances a counter
 * until it reaches the map size. A failed read shows one message per load. Combos and masked boxes
 * are wired for placeholder removal and range checks, with a tooltip that switches to the
 * offending tab. ResetStruct fills the controls with defaults and writes many of them into both
 * main and reserve structures.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Forms.TreeViews;
using SYREDOR.Interfaces;
using SYREDOR.MR761.Properties;
using SYREDOR.MR761.Version1.Configuration.Structures;
using SYREDOR.MR761.Version1.OldClasses;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using Unicon.Common.Connection;
using StringsConfig = SYREDOR.MR761.Version1.Configuration.Structures.StringsConfig;

namespace SYREDOR.MR761.Version1.Configuration
{
    public partial class Mr761ConfigurationForm : Form, IFormView, INodeView
    {
        #region Загрузка блоков конфигурации

        private void LoadConfigurationBlocks()
        {
            // Nothing is requested unless the device is connected or the dialog is in connection
            // mode.
            if (!_device.IsConnect && !_device.DeviceDlgInfo.IsConnectionMode) return;
            // The progress bar and the counter are reset before any request, because every
            // AllReadOk counts one step toward Maximum, which equals the number of map entries.
            _configProgressBar.Value = 0;
            _configProgressBar.Maximum = _device.MemoryMap.Count;
            _processLabel.Text = "Идет чтение";
            // Re-arms the single read-failure message for this load.
            readFailFlag = true;
            structsIsRead = 0;
            _device.InitDeviceNumbers();
            foreach (StObj memoryEntity in _device.MemoryMap.Values)
            {
                // Results arrive through the AllReadOk/AllReadFail handlers subscribed in
                // Configuration_Load, not as return values.
                memoryEntity.LoadStruckt(_device);
            }
            // Rebuilds the navigation trees for the VLS lists and the AND/OR logic grids.
            TreeViewVLS.CreateTree(allVlsCheckedListBoxs, VLSTabControl, treeViewForVLS);
            TreeViewLS.CreateTree(dataGridsViewLsAND, tabControl1, treeViewForLsAND);
            TreeViewLS.CreateTree(dataGridsViewLsOR, tabControl2, treeViewForLsOR);
        }
       
        /// <summary>
        /// Binds the synchronism combos to the shared string lists and calls each page's Prepare
        /// method. Configuration_Load runs it before subscribing to the memory entries and before
        /// any automatic load, so every control has rows and items by the time StructRead fills it.
        /// </summary>
        private void PrepareAll()
        {
            _sinhrU1.DataSource = StringsConfig.Usinhr;
            _sinhrU2.DataSource = StringsConfig.Usinhr;
            _sinhrManualMode.DataSource = StringsConfig.OffOn;
            _sinhrAutoMode.DataSource = StringsConfig.OffOn;
            _sinhrManualNoYes.DataSource = StringsConfig.YesNo;
            _sinhrManualYesNo.DataSource = StringsConfig.YesNo;
            _sinhrManualNoNo.DataSource = StringsConfig.YesNo;
            _sinhrAutoNoYes.DataSource = StringsConfig.YesNo;
            _sinhrAutoYesNo.DataSource = StringsConfig.YesNo;
            _sinhrAutoNoNo.DataSource = StringsConfig.YesNo;
            PreparePARAMMEASURE();
            PrepareSwich();
            FillOSC();
            PrepareOSCCHANNELS();
            PrepareApv();
            PrepareAvr();
            PrepareLZH();
            PrepareINPSIGNAL();
            PrepareINPUTSYGNAL();
            PrepareELSSYGNAL();
            PrepareCorrentProtAll();
            PreparePARAMAUTOMAT();
        }
        
        /// <summary>
        /// Each type test is a separate if, not else-if. A null object, or one matching none of the
        /// tested types, is neither stored nor counted toward the progress total. AUTOBLOWER,
        /// TERMAL and CONFIGSYSTEM are only stored, with no controls refreshed.
        /// </summary>
        private void StructRead(object struckObj)
        {
            if (struckObj != null)
            {
                if (struckObj is SWITCH)
                {
                    _device.sSwitch = (SWITCH)struckObj;   //выключатель
                    ReadSwich();
                    ProgressBarInc();
                }
                if (struckObj is SihronizmStruct)
                {
                    // The synchronism structure is kept in the form's own _sinx field, not on the
                    // device.
                    _sinx = (SihronizmStruct)struckObj;
                    ShowSinx();
                    ProgressBarInc();
                }

                if (struckObj is APV)
                {
                    _device.sApv = (APV) struckObj; ReadAPV();
                    ProgressBarInc();
                }
                if (struckObj is AVR)
                {
                    _device.sAvr = (AVR)struckObj; ReadAVR();
                    ProgressBarInc();
                }
                if (struckObj is LPB)
                {
                    _device.sLpb = (LPB)struckObj;
                    ReadLPB();
                    ProgressBarInc();
                }
                if (struckObj is AUTOBLOWER)
                {
                    _device.sAutoblower = (AUTOBLOWER)struckObj;
                    ProgressBarInc();
                }
                if (struckObj is TERMAL)
                {
                    _device.sTermall = (TERMAL)struckObj;
                    ProgressBarInc();
                }
                if (struckObj is INPUTSIGNAL)
                {
                    _device.sInputsignal = (INPUTSIGNAL)struckObj;
                    ReadINPUTSYGNAL();
                    ProgressBarInc();
                }
                if (struckObj is OSCOPE)
                {
                    _device.sOsc = (OSCOPE)struckObj; ReadOSC(); ReadOSCCHANNELS();
                    ProgressBarInc();
                }
                if (struckObj is MEASURETRANS)
                {
                    _device.sMeasuretrans = (MEASURETRANS)struckObj; Read_TT_TTNP();
                    ProgressBarInc();
                }
                if (struckObj is INPSYGNAL)
                {
                    _device.sInpsignal = (INPSYGNAL)struckObj; ReadINPSIGNAL();
                    ProgressBarInc();
                }
                if (struckObj is ELSSYGNAL)
                {
                    _device.sElssignal = (ELSSYGNAL)struckObj; ReadELSSYGNAL();
                    ProgressBarInc();
                }

                if (struckObj is CURRENTPROTMAIN)
                {
                    // Stored whatever the radio button shows, so WriteCurrentProtAll can later put
                    // both structures back into the memory map.
                    _device.sProtmain = (CURRENTPROTMAIN) struckObj;
                    if (_mainRadioButton.Checked)
                    {
                        ReadCurrentProtMain();

                    }
                    ProgressBarInc();
                }
                if (struckObj is CURRENTPROTRESERVE)
                {
                    _device.sProtreserve = (CURRENTPROTRESERVE)struckObj; 
                    if (_reserveRadioButton.Checked)
                    {
                        ReadCurrentProtReserve();
                    }
                    ProgressBarInc();
                }
                if (struckObj is PARAMAUTOMAT)
                {
                    _device.sParamautomat = (PARAMAUTOMAT)struckObj;
                    ReadPARAMAUTOMAT();
                    ProgressBarInc();
                }
                if (struckObj is CONFIGSYSTEM)
                {
                    this._device.sConfigsystem = (CONFIGSYSTEM)struckObj;
                    ProgressBarInc();
                }
                if (struckObj is CONFOMP)
                {
                    _device.sConfOMP = (CONFOMP)struckObj;
                    Read_OMP();
                    ProgressBarInc();
                }
            }
        }

        /// <summary>
        /// Numbers are shown through ToString in the current culture. The selected items must be
        /// strings taken from the lists bound in PrepareAll.
        /// </summary>
        private void ShowSinx()
        {
            _sinhrUminOts.Text = this._sinx.UminOts.ToString();
            _sinhrUminNal.Text = this._sinx.UminNal.ToString();
            _sinhrUmaxNal.Text = this._sinx.UmaxNal.ToString();
            _sinhrTwait.Text = this._sinx.Twait.ToString();
            _sinhrTsinhr.Text = this._sinx.Tsinhr.ToString();
            _sinhrTon.Text = this._sinx.Ton.ToString();

            _sinhrU1.SelectedItem = this._sinx.U1;
            _sinhrU2.SelectedItem = this._sinx.U2;
            _sinhrManualMode.SelectedItem = this._sinx.Manual.Mode;
            _sinhrManualUmax.Text = this._sinx.Manual.DUmax.ToString();
            _sinhrManualNoYes.SelectedItem = this._sinx.Manual.NoYes;
            _sinhrManualYesNo.SelectedItem = this._sinx.Manual.YesNo;
            _sinhrManualNoNo.SelectedItem = this._sinx.Manual.NoNo;
            _sinhrManualdF.Text = this._sinx.Manual.DfSinhr.ToString();
            _sinhrManualdFi.Text = this._sinx.Manual.Dfi.ToString();
            _sinhrManualdFno.Text = this._sinx.Manual.DfNosinhr.ToString();

            _sinhrAutoMode.SelectedItem = this._sinx.Automatic.Mode;
            _sinhrAutoUmax.Text = this._sinx.Automatic.DUmax.ToString();
            _sinhrAutoNoYes.SelectedItem = this._sinx.Automatic.NoYes;
            _sinhrAutoYesNo.SelectedItem = this._sinx.Automatic.YesNo;
            _sinhrAutoNoNo.SelectedItem = this._sinx.Automatic.NoNo;
            _sinhrAutodF.Text = this._sinx.Automatic.DfSinhr.ToString();
            _sinhrAutodFi.Text = this._sinx.Automatic.Dfi.ToString();
            _sinhrAutodFno.Text = this._sinx.Automatic.DfNosinhr.ToString();
        }
        
        /// <summary>
        /// Counts finished structures. For example, with a 10-entry map the tenth call updates the
        /// label and shows the message, and any later call in the same load shows it again because
        /// the test is &gt;=.
        /// </summary>
        private void ProgressBarInc()
        {
            _configProgressBar.PerformStep();
            structsIsRead++;
            if (structsIsRead >= _device.MemoryMap.Count)
            {
                _processLabel.Text = "Конфигурация прочитана";
                MessageBox.Show("Конфигурация прочитана");
            }
        }

        #endregion

        #region events

        /// <summary>
        /// BeginInvoke runs StructRead on the UI thread. The wait and EndInvoke block the caller
        /// until it finishes, and EndInvoke rethrows StructRead's exception. Any exception is
        /// caught here, so one failing structure does not stop the handler from returning.
        /// </summary>
        private void Configuration_AllReadOk(object sender)
        {
            if (sender is StObj)
            {
                try
                {
                    var iar = this.BeginInvoke(new Handler(this.StructRead), (sender as StObj).StructObj);
                    iar.AsyncWaitHandle.WaitOne();
                    this.EndInvoke(iar);
                    iar.AsyncWaitHandle.Close();
                }
                catch (Exception)
                {
                    
                }
            }
        }

        private void Configuration_Load(object sender, EventArgs e)
        {
            // Preparing comes first so that the grids have rows before any structure arrives.
            PrepareAll();
            foreach (StObj memoryEntity in _device.MemoryMap.Values)
            {
                // Each entry gets its own subscriptions; reads report one structure each, while
                // write completions and read failures go to the shared handlers below.
                memoryEntity.AllReadOk += new Handler(Configuration_AllReadOk);
                memoryEntity.AllReadFail += HandlerHelper.CreateActionHandler(this, _struct_AllReadFail);
                memoryEntity.AllWriteOk += HandlerHelper.CreateActionHandler(this, _struct_AllWriteOk);
            }
            // With auto-load on, loading starts as soon as the form is loaded; otherwise it waits
            // for the read button.
            if (Device.AutoloadConfig)
            {
                LoadConfigurationBlocks();
            }
        }

        private void _struct_AllWriteOk()
        {
            // Each completed write moves the progress bar by one step.
            _configProgressBar.PerformStep();
        }

        private void _struct_AllReadFail()
        {
            // Only the first failure after LoadConfigurationBlocks sets the flag produces the
            // message; later failures in the same load are silent.
            if (readFailFlag)
            {
                _processLabel.Text = "Ошибка чтения конфигурации";
                MessageBox.Show("Ошибка чтения конфигурации");
                readFailFlag = false;
            }
        }

        #endregion

        #region Подготовка блоков конфигурации

        private void _readConfigBut_Click(object sender, EventArgs e)
        {
            LoadConfigurationBlocks();
        }

        private void ClearCombos(params ComboBox[] combos)
        {
            for (int i = 0; i < combos.Length; i++)
            {
                combos[i].Items.Clear();
            }
        }

        /// <summary>
        /// Комбобоксы на изменение и дроп
        /// </summary>
        /// <param name="combos"></param>
        private void SubscriptCombos(ComboBox[] combos)
        {
            // The handlers are attached before the index is set, so setting SelectedIndex to 0 can
            // already raise Combo_SelectedIndexChanged. Every combo passed in must have at least
            // one item.
            for (int i = 0; i < combos.Length; i++)
            {
                combos[i].DropDown += Combo_DropDown;
                combos[i].SelectedIndexChanged += Combo_SelectedIndexChanged;
                combos[i].SelectedIndex = 0;
            }

        }

        /// <summary>
        /// ValidatingType makes the masked box parse its text as that type and raise
        /// TypeValidationCompleted with the outcome.
        /// </summary>
        private void PrepareMaskedBoxes(MaskedTextBox[] boxes, Type validateType)
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].TypeValidationCompleted += TypeValidation;
                boxes[i].ValidatingType = validateType;
            }
        }

        /// <summary>
        /// Tag holds the upper bound as a string and must parse as a number. A box that fails to
        /// parse, or whose value is above that bound, shows the range tooltip.
        /// </summary>
        private void TypeValidation(object sender, TypeValidationEventArgs e)
        {
            if (sender is MaskedTextBox)
            {
                MaskedTextBox box = sender as MaskedTextBox;

                if (!e.IsValidInput)
                {
                    ShowToolTip(box);
                }
                else
                {
                    if (box.ValidatingType == typeof(UInt64) && UInt64.Parse(box.Text) > UInt64.Parse(box.Tag.ToString()))
                    {
                        ShowToolTip(box);
                    }
                    if (box.ValidatingType == typeof(double) && double.Parse(box.Text) > double.Parse(box.Tag.ToString()) || double.Parse(box.Text) < 0)
                    {
                        ShowToolTip(box);
                    }

                }
            }
        }

        private void ShowToolTip(MaskedTextBox box)
        {
            // Runs only while _validatingOk is set; otherwise an invalid value produces no tooltip
            // and no tab change.
            if (this._validatingOk)
            {
                // A grandparent TabPage means the box sits directly on a page. If the page five
                // levels up is also a TabPage, the box is inside the protections tab control, so
                // both the outer and inner tabs are switched.
                if (box.Parent.Parent is TabPage)
                {
                    if (box.Parent.Parent.Parent.Parent.Parent is TabPage)
                    {
                        this._configurationTabControl.SelectedTab = box.Parent.Parent.Parent.Parent.Parent as TabPage;
                        this._difensesTC.SelectedTab = box.Parent.Parent as TabPage;
                    }
                    else
                    {
                        _configurationTabControl.SelectedTab = box.Parent.Parent as TabPage;
                    }
                }
                // The message shows the range as 0 to the Tag value, for 2000 ms; other validating
                // types get no message but still receive focus.
                switch (box.ValidatingType.Name)
                {
                    case "Double":
                        this._toolTip.Show("Введите число в диапазоне [0-" + box.Tag + "]", box, 2000);
                        break;
                    case "UInt64":
                        this._toolTip.Show("Введите целое число в диапазоне [0-" + box.Tag + "]", box, 2000);
                        break;
                }
                box.Focus();
                box.SelectAll();
            }
        }

        /// <summary>
        /// A one-shot handler: it unsubscribes itself, so only the first drop-down of each combo
        /// removes the "ХХХХХ" item.
        /// </summary>
        private void Combo_DropDown(object sender, EventArgs e)
        {
            ComboBox box = (ComboBox)sender;
            box.DropDown -= this.Combo_DropDown;

            if (box.Items.Contains("ХХХХХ"))
            {
                box.Items.Remove("ХХХХХ");
            }
        }

        private void _resetSetpointsButton_Click(object sender, EventArgs e)
        {
            ResetStruct();
        }

        private void ResetStruct()
        {
            // Answering No leaves every control and structure unchanged.
            DialogResult res = MessageBox.Show("Обнулить уставки?", "Уставки", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (res == DialogResult.No) return;
            try
            {
                // Each Reset sets control defaults, and most also write them into both the main
                // and reserve structures. If one throws, the catch below skips all the resets
                // after it.
                ResetMeasureParam();
               
                ResetInputSignals();
                ResetCorners();
                
                ResetDefI();
           
                ResetDefI0();
                
                ResetI2I1();
                ResetIg();
              
                ResetDefUB();
               
                ResetDefUM();
               
                ResetDefFB();
                
                ResetDefFM();
               
                ResetDefExt();
               
                ResetOutRele();
                ResetOutInd();
                ResetFault();
                ResetVLSSygnals();
                ResetOsc();
                ResetAutoControl();

                
                // Synchronism defaults are reset only when the converted device version is at
                // least 1.02.
                if (Common.VersionConverter(_device.DeviceVersion) >= 1.02)
                {
                    ResetControlSinh();
                }
                // The trees are rebuilt because the VLS and logic-signal controls were reset.
                TreeViewVLS.CreateTree(allVlsCheckedListBoxs, VLSTabControl, treeViewForVLS);
                TreeViewLS.CreateTree(dataGridsViewLsAND, tabControl1, treeViewForLsAND);
                TreeViewLS.CreateTree(dataGridsViewLsOR, tabControl2, treeViewForLsOR);

            }
            catch (Exception e)
            {

            }

        }

        private void ResetMeasureParam()
        {
          
            _TT_typeCombo.SelectedIndex = 0;
            // Decimal defaults are written with a comma separator, such as "0,0".
            _Im_Box.Text = "0,0";
            _ITTL_Box.Text = 0.ToString();
            _ITTX_Box.Text = 0.ToString();

            _OMPmode_combo.SelectedIndex = 0;
            _Xline_Box.Text = "0,0";

            this._Uo_typeCombo.SelectedIndex = 0;

            this._KTHL_Box.Text = "0,0";
            this._KTHLkoef_combo.SelectedIndex = 0;
            this._errorL_combo.SelectedIndex = 0;
            this._KTHX_Box.Text = "0,0";
            this._KTHXkoef_combo.SelectedIndex = 0;
            this._errorX_combo.Text = "0";
        }

        private void ResetInputSignals()
        {
            // Each grid is emptied and refilled with one row per logic signal, labelled Д1, Д2 and
            // so on, each set to the first logic value. For example, three signals give the rows
            // Д1 to Д3.
            foreach (DataGridView dgv in _inpSygnalsArray)
            {
                dgv.Rows.Clear();
                for (int i = 0; i < Strings.LogycSygnals.Count; i++)
                {
                    // The column's item list is filled only while it is empty, so repeated resets
                    // do not duplicate values.
                    if (_signalValueCol.Items.Count == 0)
                    {
                        _signalValueCol.Items.AddRange(Strings.LogycValues.ToArray());
                    }
                    dgv.Rows.Add("Д" + (i + 1).ToString(), Strings.LogycValues[0]);
                }
            }
            _grUstComboBox.SelectedIndex = 0;
            _indComboBox.SelectedIndex = 0;
        }
        
        private void ResetCorners()
        {
            _iCorner.Text = "0";
            _i0Corner.Text = "0";
            _inCorner.Text = "0";
            _i2Corner.Text = "0";
            // The zeroed angles are written to both the main and reserve structures, whichever one
            // is selected.
            WriteCORNERS();
            WriteCORNERSReserve();
        }
        
        private void ResetDefI()
        {
            this._difensesIDataGrid.Rows.Clear();
            // Eight I> stages are added. Each value must follow the grid's column order: the first
            // item of each list for combo columns and 0 for number columns.
            for (int i = 0; i < 8; i++)
            {
                this._difensesIDataGrid.Rows.Add(
                    "Ступень I> " + (i + 1),
                    Strings.ModesLightMode[0],
                    0,
                    0,
                    Strings.YesNo[0],
                    Strings.BusDirection[0],
                    Strings.UnDirection[0],
                    Strings.TokParameter[0],
                    Strings.Characteristic[0],
                    0,
                    0,
                    0,
                    Strings.YesNo[0],
                    Strings.SygnalInputSignals[0],
                    0,
                    Strings.YesNo[0],
                    Strings.YesNo[0],
                    Strings.ModesLightOsc[0],
                    Strings.ModesLight[0],
                    Strings.ModesLight[0],
                    Strings.ModesLight[0]);
            }
            // Writes the defaults into both main and reserve, like the other protection resets.
            WriteIGrid();
            WriteIGridReserve();
        }
        
        private void ResetDefI0()
        {
            this._difensesI0DataGrid.Rows.Clear();
            // Six I*> stages are added with the same pattern of defaults, following this grid's
            // own column order.
            for (int i = 0; i < 6; i++)
            {
                this._difensesI0DataGrid.Rows.Add(
                    "Ступень I*>" + (i+1),
                    Strings.ModesLightMode[0],
                    0,
                    0,
                    Strings.YesNo[0],
                    Strings.BusDirection[0],
                    Strings.UnDirection[0],
                    Strings.I0Modes[0],
                    Strings.Characteristic[0],
                    0,
                    0,
                    Strings.SygnalInputSignals[0],
                    Strings.ModesLightOsc[0],
                    0,
                    Strings.YesNo[0],
                    Strings.ModesLight[0],
                    Strings.ModesLight[0],
                    Strings.ModesLight[0]);
            }
            WriteI0Grid();
            this.WriteI0GridReserve();
        
        }
      
        private void ResetI2I1()
        {
            // Every combo goes to its first item and every number to "0" before both structures
            // are written.
            this.I2I1ModeCombo.SelectedIndex = 0;
            this.I2I1BlockingCombo.SelectedIndex = 0;
            this.I2I1TB.Text = "0";
            this.I2I1tcp.Text = "0";
            this.I2I1OSCCombo.SelectedIndex = 0;
            this.I2I1UROVCombo.SelectedIndex = 0;
            this.I2I1APVCombo.SelectedIndex = 0;
            this.I2I1AVRCombo.SelectedIndex = 0;
            WriteI2I1();
            this.WriteI2I1Reserve();   
        }
       
        private void ResetIg()
        {
            // The same pattern applies to the Ir controls: first item for every combo, "0" for
            // every text field, then written to main and reserve.
            this.IrModesCombo.SelectedIndex = 0;
            this.IrBlockingCombo.SelectedIndex = 0;
            this.IrUpuskTB.Text = "0";
            this.IrUpuskCombo.SelectedIndex = 0;
            this.IrIcpTB.Text = "0";
            this.IrtcpTB.Text = "0";
            this.IrtyTB.Text = "0";
            this.IrtyCombo.SelectedIndex = 0;
            this.IrOSCCombo.SelectedIndex = 0;
            this.IrUROVCombo.SelectedIndex = 0;
            this.IrAPVCombo.SelectedIndex = 0;
            this.IrAVRCombo.SelectedIndex = 0;
            WriteIr();
            this.WriteIrReserve();   
        }
       
        private void ResetDefUB()
        {
            this._difensesUBDataGrid.Rows.Clear();
            // Four U> stages are added; the second column uses the first UType entry.
            for (int i = 0; i < 4; i++)
            {
                this._difensesUBDataGrid.Rows.Add(
                   "Ступень U> " + (i+1),
                    Strings.ModesLightMode[0],
                    Strings.UType[0],
                    0,
                    0,
                    0,
                    0,
                    Strings.YesNo[0],
                    Strings.SygnalInputSignals[0],
                    Strings.ModesLightOsc[0],
                    Strings.ModesLight[0],
                    Strings.ModesLight[0],
                    Strings.ModesLight[0],
                    Strings.ModesLight[0],
                    Strings.YesNo[0]);
            }
            WriteUMaxGrid();
            WriteUMaxGridReserve();
        }
        
        private void ResetDefUM()
        {
            this._difensesUMDataGrid.Rows.Clear();
            // Four U< stages are added; this grid has one more yes/no column than the U> grid, in
            // the third position after the numbers.
            for (int i = 0; i < 4; i++)
            {
                this._difensesUMDataGrid.Rows.Add(
               "Ступень U< " + (i+1),
               Strings.ModesLightMode[0],
               Strings.UMType[0],
                0,
                0,
                0,
                0,
                Strings.YesNo[0],
                Strings.YesNo[0],
                Strings.SygnalInputSignals[0],
               Strings.ModesLightOsc[0],
             Strings.ModesLight[0],
               Strings.ModesLight[0],
               Strings.ModesLight[0],
               Strings.ModesLight[0],
               Strings.YesNo[0]);
            }
            WriteUMinGrid(); 
            WriteUMinGridReserve();

        }
        
        private void ResetDefFB()
        {
            this._difensesFBDataGrid.Rows.Clear();
            // Four F> stages are added; their defaults are written to both the maximum-frequency
            // main and reserve structures.
            for (int i = 0; i < 4; i++)
            {
                this._difensesFBDataGrid.Rows.Add(
                   "Ступень F> " + (i+1),
                    Strings.ModesLightMode[0],
                    0,
                    0,
                    0,
                    0,
                    Strings.YesNo[0],
                    Strings.SygnalInputSignals[0],
                   Strings.ModesLightOsc[0],
                 Strings.ModesLight[0],
                   Strings.ModesLight[0],
                   Strings.ModesLight[0],
                   Strings.ModesLight[0],
                   Strings.YesNo[0]);
            }
            WriteFMaxGrid();
            WriteFMaxGridReserve();

        }
        #endregion
    }
}
