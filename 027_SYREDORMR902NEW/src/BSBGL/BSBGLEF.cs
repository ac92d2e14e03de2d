/*
 * Hosts the editor for free programmable logic schemes of an Mr902New device, with each open sheet
 * held as a BSBGLTab in a docked tab control next to a message window and a block library. Sheets
 * are saved and opened as XML documents or projects and compiled by NewLogicCompiler. They are
 * sent to the device through a chain of callbacks: the journal list file is written, the old
 * archive deleted, four program pages written, a start word written and then the zipped project
 * archive uploaded. After that chain, or after the archive is read back for emulation, the program
 * signals are polled and the sheets redrawn with live values until OnStop. The callbacks share
 * _pageIndex, _binFile, _compressedZip and the two mode flags, so each step only starts from the
 * completion event of the step before it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.FileOperationsForFileSharing;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms;
using SYREDOR.Interfaces;
using SYREDOR.MR902NEW.Properties;
using VELLATEC.MR771;
using Crownwood.Magic.Collections;
using Crownwood.Magic.Common;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Docking;
using Crownwood.Magic.Menus;
using SchemeEditorSystem;
using SchemeEditorSystem.BlockS;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.ResourceLibs;
using TabPage = Crownwood.Magic.Controls.TabPage;
using TabControl = Crownwood.Magic.Controls.TabControl;
using Unicon.Common.Connection;
using Common = Unicon.Common.Connection.Common;

namespace SYREDOR.MR902NEW.BSBGL
{
    /// <summary>
    /// Implements IFormView and INodeView, so the host can show this form as a non-deletable node
    /// without children under an Mr902New device.
    /// </summary>
    public class BSBGLEF : Form, IFormView, INodeView
    {
        /// <summary>
        /// Maximum of the progress bar set in SaveCompiledProject. The bar steps once for each
        /// WriteOk of the source program struct.
        /// </summary>
        private const int COUNT_EXCHANGES_PROGRAM = 64;
        /// <summary>
        /// Device name passed to the compiler, to the schematic XML readers and writers and to
        /// ListsOfJournals.
        /// </summary>
        private const string MR901_DEVICE_NAME = "MR901";
        /// <summary>
        /// Logic transfer is refused when the port runs at or below this rate without network mode.
        /// For example, 115200 is refused and 230400 is allowed.
        /// </summary>
        private const int RST_BAUDE_RATE = 115200;
        #region readonly поля

        /// <summary>
        /// The four memory entities are taken from _device in the constructor, and their completion
        /// events drive the write sequence and the signal polling.
        /// </summary>
        private readonly MemoryEntity<StartStruct> _startProgramStruct;
        private readonly MemoryEntity<SourceProgramStruct> _currentSourceProgramStruct;
        private readonly MemoryEntity<LogicProgramSignals> _currentSignalsStruct;
        private readonly MemoryEntity<OneWordStruct> _currentProgramPage;
        /// <summary>
        /// Device whose memory entities and files are used. It is also the key of this form's
        /// entries in the journal and alarm dictionaries.
        /// </summary>
        private readonly Mr902New _device;
        /// <summary>
        /// Reads, writes, deletes and closes named files in the device and reports each result
        /// through a callback. It is created in the constructor and closed in FormClosing.
        /// </summary>
        private readonly FileDriver _fileDriver;
        #endregion
      
        #region Поля и константы главной формы
        /// <summary>
        /// Progress and result dialog shared by the write, read and emulation sequences.
        /// OpenFromDeviceBtnClick replaces it with a fresh instance before reading.
        /// </summary>
        private MessageBoxForm _formCheck;
        private OutputWindow _outputWindow;
        private Content _outputContent;
        private DockingManager _manager;
        /// <summary>
        /// Reset before each compile. Beyond compiling, it supplies the RAM size for the signal
        /// struct and takes the polled values in debug mode.
        /// </summary>
        private NewLogicCompiler _compiller;
        /// <summary>
        /// Set by SaveCompiledProject and by OnArchEmulReaded, and cleared by OnStop. While it is
        /// false, polled signals are not shown on the sheets.
        /// </summary>
        private bool _isOnSimulateMode;
        /// <summary>
        /// True only around the CompileProject call in OnArchEmulReaded, so that CompileProject
        /// returns right after Make and shows none of its fill dialogs.
        /// </summary>
        private bool _isCompileScheme;
        private LibraryBox _libraryWindow;
        private Content _libraryContent;
        private VisualStyle _style;
        private StatusBar _statusBar;
        /// <summary>
        /// Tab control holding the sheets. It is created in BSBGLEF_Load, so every handler that
        /// touches it needs Load to have run.
        /// </summary>
        private TabControl _filler;
        #endregion
        /// <summary>
        /// Archive words built by CompresseProject before compiling. ProgramStartOk uploads them as
        /// ARH_NANE once the start word is written.
        /// </summary>
        private ushort[] _compressedZip;
        /// <summary>
        /// Compiled program words from Make. ProgramPageSaveOk sends them in 1024-word pages.
        /// </summary>
        private ushort[] _binFile;
        /// <summary>
        /// Page being written, from 0 to 3. SaveCompiledProject resets it to 0,
        /// ProgramStructWriteOk advances it, and reaching 4 ends the page writes.
        /// </summary>
        private ushort _pageIndex;
        
        private ToolStrip _toolStrip;
        private MenuControl _mainMenu;
        /// <summary>
        /// Archive file name in the device. It is deleted before each write, uploaded by
        /// ProgramStartOk, and read back by the open-from-device and emulation paths.
        /// </summary>
        private const string ARH_NANE = "logarch.zip";
        /// <summary>
        /// Compared case-insensitively in OnFileDeleted. A delete that fails with this text still
        /// lets the write go on, so a device with no old archive is accepted.
        /// </summary>
        private const string FILE_NOT_FOUND = "Файл не найден";
        /// <summary>
        /// File in the device holding the journal and alarm message lists, written before each
        /// program write and read before loading an archive.
        /// </summary>
        private const string JOURNAL_LIST_FILE_NAME = "jlist.xml";
        /// <summary>
        /// Initial name in the save dialogs. SaveDocument and SaveProject overwrite these fields
        /// with whatever the dialog returns, even on cancel.
        /// </summary>
        private string _docName = "Документ";
        private string _projName = "Проект";
        private OpenFileDialog openFileDialog;
        private PrintDialog printDialog;
        private PrintDocument printDocument;
        private PrintPreviewDialog printPreviewDialog;
        private PageSetupDialog pageSetupDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private IContainer components = null;

        #region Конструкторы
        /// <summary>
        /// Leaves every field unset. The device handlers and file operations need the constructor
        /// that takes a device.
        /// </summary>
        public BSBGLEF()
        {        
        }

        /// <summary>
        /// Builds the form and the docking manager first, then takes the device memory entities and
        /// wires their events into the write, start and polling chains.
        /// </summary>
        public BSBGLEF(Mr902New device)
        {
            this._device = device;
            InitializeComponent();
            InitForm();
            this._currentSourceProgramStruct = this._device.SourceProgramStruct;
            this._startProgramStruct = this._device.ProgramStartStruct;
            this._currentSignalsStruct = this._device.ProgramSignalsStruct;
            this._currentProgramPage = this._device.ProgramPageStruct;
            // Wiring of the page loop: a written page number triggers ProgramPageSaveOk, a written
            // page triggers ProgramStructWriteOk, and a failed write of either goes to
            // ProgramSaveFail.
            this._device.ProgramPageStruct.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this,this.ProgramPageSaveOk);
            this._device.ProgramPageStruct.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this,this.ProgramSaveFail);
            this._currentSourceProgramStruct.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this,this.ProgramStructWriteOk);
            this._currentSourceProgramStruct.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this,this.ProgramSaveFail);
            // Each partial write of the source program struct advances the progress bar by one
            // step.
            this._currentSourceProgramStruct.WriteOk += HandlerHelper.CreateHandler(this,ProgressbarPerformStep);
            this._currentSourceProgramStruct.WriteFail += HandlerHelper.CreateHandler(this,
                () =>
                {
                    // On a failed part, the struct's remaining queries are removed before the
                    // failure is reported, so no further parts of that page are sent.
                    this._currentSourceProgramStruct.RemoveStructQueries();
                    this.ProgramSaveFail();
                });
            // Completion of each polling round started by StartLoadCurrentSignals.
            this._device.ProgramSignalsStruct.AllReadOk += HandlerHelper.CreateReadArrayHandler(this,this.ProgramSignalsLoadOk);
            this._device.ProgramSignalsStruct.AllReadFail += HandlerHelper.CreateReadArrayHandler(this,this.ProgramSignalsLoadFail);
            this._fileDriver = new FileDriver(this._device,this);
            // A written start word continues with the archive upload, and a failed one is reported
            // by ProgramStartSaveFail.
            this._device.ProgramStartStruct.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this,ProgramStartOk);
            this._device.ProgramStartStruct.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this,ProgramStartSaveFail);
            // Stop and start commands only show messages on completion, except that a successful
            // start also queues a read of StateSpl.
            this._device.StopSpl.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this,()=> MessageBox.Show("Выполнение свободно программируемой логики остановлено", "Останов СПЛ",MessageBoxButtons.OK, MessageBoxIcon.Information ));
            this._device.StopSpl.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this,()=> MessageBox.Show("Невозможно выполнить команду","",MessageBoxButtons.OK,MessageBoxIcon.Error));
            
            // Registered before the message handler, so the StateSpl read is queued before the
            // start message appears, and its result brings a second message.
            this._device.StartSpl.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this,this._device.StateSpl.LoadStruct);
            this._device.StartSpl.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this,()=> MessageBox.Show("Выполнение свободно программируемой логики запущено", "Запуск СПЛ",MessageBoxButtons.OK, MessageBoxIcon.Information));
            this._device.StartSpl.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this,()=> MessageBox.Show("Невозможно выполнить команду","",MessageBoxButtons.OK,MessageBoxIcon.Error));
            this._device.StateSpl.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, () =>
            {
                // The error message is shown when bit 3 of word 0 is clear and any of bits 8
                // through 12 of word 3 is set. For example, word 0 = 0 with word 3 = 0x0100 gives
                // the error, while word 0 = 0x0008 reports started whatever word 3 holds.
                if (!Common.GetBit(this._device.StateSpl.Value.Values[0],3) && new []{8, 9, 10, 11, 12}.Any(i => Common.GetBit(this._device.StateSpl.Value.Values[3],i)))
                {
                    MessageBox.Show("Состояние логики: ОШИБКА","Запуск логики",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show("Состояние логики: ЗАПУЩЕНА","Запуск логики",MessageBoxButtons.OK,MessageBoxIcon.Information);
                }
            });
            this._device.StateSpl.AllReadFail += HandlerHelper.CreateReadArrayHandler(this,()=>MessageBox.Show("Невозможно прочитать состояние логики","Запуск логики",MessageBoxButtons.OK,MessageBoxIcon.Error));

        }
        #endregion

        #region InitForms

        /// <summary>
        /// Runs from the constructor before the memory entities are assigned. The docking manager
        /// made here is replaced in BSBGLEF_Load.
        /// </summary>
        private void InitForm()
        {
          
            this._style = VisualStyle.IDE;
            this._manager = new DockingManager(this, this._style);
           

            this._compiller = new NewLogicCompiler(MR901_DEVICE_NAME);
            this._formCheck = new MessageBoxForm();
        }

        /// <summary>
        /// Removes this device's journal and alarm lists, offers to save, stops signal polling and
        /// closes the device files. A declined or failed save does not cancel the close.
        /// </summary>
        private void BSBGLEF_FormClosing(object sender, FormClosingEventArgs e)
        {
            PropFormsStrings.JournalDictionary.Remove(_device);
            PropFormsStrings.AlarmDictionary.Remove(_device);
            if (this._filler.TabPages.Count != 0)
            {
                DialogResult result = MessageBox.Show("Сохранить текущий проект на диске ?", "Закрытие проекта", MessageBoxButtons.YesNo);

                if (result == DialogResult.Yes)
                {
                    this.SaveProject();
                }
            }
            // Polling is stopped before the files are closed. The result of closing arrives later
            // in OnClosedFiles.
            _currentSignalsStruct.RemoveStructQueries();
            this._fileDriver.CloseAll(this.OnClosedFiles);
            
        }

        /// <summary>
        /// Called on each WriteOk of the source struct to advance the shared progress dialog.
        /// </summary>
        private void ProgressbarPerformStep()
        {
            this._formCheck.ProgramExchangeOk();
        }

        /// <summary>
        /// Shows a message only when the device reports that its open files could not be closed.
        /// </summary>
        private void OnClosedFiles(bool res, string message)
        {
            if(!res)
                MessageBox.Show("Не удалось закрыть открытые файлы в устройстве. " + message);
        }

        /// <summary>
        /// Builds the layout at load time: the tab control, the status bar, the toolbar and the
        /// menu. It then docks the output and library windows and creates the device's default
        /// journal and alarm lists.
        /// </summary>
        private void BSBGLEF_Load(object sender, System.EventArgs e)
        {
            this._filler = new TabControl
            {
                Appearance = Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument,
                Dock = DockStyle.Fill,
                Style = this._style,
                IDEPixelBorder = true
            };
            
           
            this.Controls.Add(this._filler);
            this._filler.ClosePressed += new EventHandler(this.OnFileClose);
            //Уничтожаем мерцание
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // A new DockingManager replaces the one made in InitForm. The output and library
            // windows and every sheet created later use this instance.
            this._manager = new DockingManager(this, this._style);
            this._manager.InnerControl = this._filler;
            // Добавляем строку состояния
            this._statusBar = new StatusBar();
            this._statusBar.Dock = DockStyle.Bottom;
            this._statusBar.ShowPanels = true;
            var pan = new StatusBarPanel();
            pan.AutoSize = StatusBarPanelAutoSize.Spring;
            this._statusBar.Panels.Add(pan);
            this.Controls.Add(this._statusBar);

            //Добавляем тулстрип
            this._toolStrip = this.CreateToolStrip();
            this.Controls.Add(this._toolStrip);
            //Добавляем главное меню
            this._mainMenu = this.CreateMenus();
            this.Controls.Add(this._mainMenu);
            // The tab control is the inner control and the status bar the outer control, which
            // bound where the docked windows are placed.
            this._manager.OuterControl = this._statusBar;            
            this.CreateOutputWindow();
            this.CreateLibraryWindow();           
            this.Width = 800;
            this.Height = 600;
            // These entries are read and replaced by SetLists and StartWriteList, and removed
            // again in BSBGLEF_Load's counterpart, FormClosing.
            PropFormsStrings.JournalDictionary.Add(_device,PropFormsStrings.GetNewJournalList());
            PropFormsStrings.AlarmDictionary.Add(_device,PropFormsStrings.GetNewAlarmList());
        }

        /// <summary>
        /// Gives a docked window a caption bar and a close button. A window closed this way is
        /// shown again through the View menu handlers.
        /// </summary>
        protected void DefineContentState(Content c)
        {
            c.CaptionBar = true;
            c.CloseButton = true;
        }
        #endregion

        #region Прием-передача программы

        /// <summary>
        /// Runs after a page number is written and sends the matching 1024 words of _binFile. For
        /// example, _pageIndex 2 copies words 2048 to 3071, so four pages cover 4096 words.
        /// </summary>
        private void ProgramPageSaveOk()
        {
            try
            {
                // Only pages 0 to 3 are sent. At 4 the chain has already moved on to the start
                // word.
                if (this._pageIndex < 4)
                {
                    SourceProgramStruct page = new SourceProgramStruct();
                    ushort[] buffer = new ushort[1024];
                    Array.ConstrainedCopy(this._binFile, this._pageIndex*1024, buffer, 0, 1024);
                    page.InitStruct(Common.TOBYTES(buffer, false));
                    this._currentSourceProgramStruct.Value = page;
                    this._currentSourceProgramStruct.SaveStruct();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Common failure path for page and program writes: it logs the error, marks the dialog as
        /// failed and leaves debug mode.
        /// </summary>
        private void ProgramSaveFail()
        {
            this.OutMessage("Ошибка записи логической программы в устройство.");
            this._formCheck.Fail = true;
            this._formCheck.ShowResultMessage("Ошибка записи логической программы в устройство.");
            this.OnStop();
        }

        /// <summary>
        /// Advances to the next page after a page is fully written. For pages 1 to 3 it writes the
        /// new page number, which brings ProgramPageSaveOk again.
        /// </summary>
        private void ProgramStructWriteOk()
        {
            this._pageIndex++;
            if (this._pageIndex < 4)
            {
                OneWordStruct page = new OneWordStruct(_pageIndex);
                this._currentProgramPage.Value = page;
                this._currentProgramPage.SaveStruct();
                return;
            }
            this._formCheck.ShowMessage("Логическая программа сохранена успешно.");
            // After the fourth page, a one-word StartStruct holding 255 is written, and its
            // success brings ProgramStartOk.
            ushort[] buffer = new ushort[1]{255};
            StartStruct page1 = new StartStruct();
            page1.InitStruct(Common.TOBYTES(buffer, false));
            this._startProgramStruct.Value = page1;
            this._startProgramStruct.SaveStruct5();
        }

        /// <summary>
        /// Runs once the start word is written. It uploads the archive built before compiling, and
        /// OnFileWriten then starts the signal polling.
        /// </summary>
        private void ProgramStartOk()
        {
            this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
            this._formCheck.ShowMessage("Сохранение архива логической программы в устройство.\r\n");
            // Uses the same byte-order flag as Common.TOWORDS in Uncompress, so the read-back
            // archive decodes to the same words.
            byte[] fileToBytes = Common.TOBYTES(this._compressedZip, false);
            this._fileDriver.WriteFile(this.OnFileWriten, fileToBytes, ARH_NANE);
        }

        /// <summary>
        /// Reported when the start word cannot be written. It leaves debug mode like
        /// ProgramSaveFail.
        /// </summary>
        private void ProgramStartSaveFail()
        {
            this.OutMessage("Ошибка запуска программы.");
            this._formCheck.Fail = true;
            this._formCheck.ShowResultMessage("Ошибка запуска программы.");
            this.OnStop();
        }

        /// <summary>
        /// Sizes the signal struct from the compiler's RAM requirement, so it must run after a
        /// compile of the current sheets.
        /// </summary>
        private void StartLoadCurrentSignals()
        {
            LogicProgramSignals ls = new LogicProgramSignals(_compiller.GetRamRequired());
            this._currentSignalsStruct.Value = ls;
            this._currentSignalsStruct.Values = ls.Values;
            // Read slots are built from address 0x4100 over the struct's values, with 1024 passed
            // to SetSlots.
            this._currentSignalsStruct.Slots = HelperFunctions.SetSlots(ls.Values, (ushort)0x4100, 1024);
            // Cyclic reading continues until RemoveStructQueries is called in OnStop or
            // FormClosing. Each round ends in ProgramSignalsLoadOk or ProgramSignalsLoadFail.
            this._currentSignalsStruct.LoadStructCycle();
            this._formCheck.ShowResultMessage("Логическая программа записана. Эмулятор запущен.");
        }

        /// <summary>
        /// Stops debug drawing on every sheet whenever a polling round fails. The message is
        /// written only in simulation mode.
        /// </summary>
        private void ProgramSignalsLoadFail()
        {
            foreach (BSBGLTab tab2 in _filler.TabPages)
            {
                tab2.Schematic.StopDebugEvent();
            }
            if (this._isOnSimulateMode)
            {
                this.OutMessage("Ошибка загрузки переменных.");
            }
        }

        /// <summary>
        /// Copies the polled values into the compiler, then redraws the background and the scheme
        /// of every sheet. Nothing is done outside simulation mode.
        /// </summary>
        private void ProgramSignalsLoadOk()
        {
            if (this._isOnSimulateMode)
            {
                try
                {
                    this._compiller.UpdateVol(this._currentSignalsStruct.Values);
                    foreach (BSBGLTab tab2 in _filler.TabPages)
                    {
                        tab2.Schematic.RedrawBack();
                        tab2.Schematic.RedrawSchematic();
                    }                    
                        this.OutMessage("Переменные обновлены.");
                }
                catch (System.Exception)
                {
                    System.Windows.Forms.MessageBox.Show("В процессе работы в режиме отладки логики возникла ошибка");
                }

            }
        }        
        #endregion

        #region Методы have to
        
        /// <summary>
        /// Appends one line to the message window. CreateOutputWindow must have run, which happens
        /// in BSBGLEF_Load.
        /// </summary>
        private void OutMessage(string str)
        {
            this._outputWindow.AddMessage(str + "\r\n");
        }

        /// <summary>
        /// Creates the message window, registers it with the docking manager and docks it at the
        /// bottom.
        /// </summary>
        private void CreateOutputWindow()
        {
            this._outputWindow = new OutputWindow();
            this._outputContent = this._manager.Contents.Add(this._outputWindow, "Сообщения");
            this.DefineContentState(this._outputContent);
            this._manager.AddContentWithState(this._outputContent, State.DockBottom);
        }

        /// <summary>
        /// Builds the block library from the BlockLib resource and docks it on the right at a width
        /// of 230.
        /// </summary>
        private void CreateLibraryWindow()
        {
            this._libraryWindow = new LibraryBox(Resources.BlockLib,null);            
            this._libraryContent = this._manager.Contents.Add(this._libraryWindow, "Библиотека");
            this._libraryContent.DisplaySize = new System.Drawing.Size(230, 1000);
            this.DefineContentState(this._libraryContent);
            this._manager.AddContentWithState(this._libraryContent, State.DockRight);
        }

        protected ToolStrip CreateToolStrip()
        {
           List<ToolStripSeparator> tssList = new List<ToolStripSeparator>();
            // Nine separators are built. Those with index 6 to 8 get a 20-pixel left margin, which
            // sets the device command groups apart from the editing buttons.
            for (int i = 0; i < 9; i++)
            {
                ToolStripSeparator tss = new ToolStripSeparator();
                tss.Name = "toolStripSeparator" + i.ToString();
                tss.Size = new System.Drawing.Size(6, 25);
                if (i >= 6)
                    tss.Margin = new Padding(20, 0, 0, 0);
                tssList.Add(tss);
            }
            ToolStrip toolStrip = new ToolStrip();
            ToolStripButton createNewBtn = new ToolStripButton();
            ToolStripButton openDocumentBtn = new ToolStripButton();
            ToolStripButton openProjectBtn = new ToolStripButton();
            ToolStripButton saveDocumentBtn = new ToolStripButton();
            ToolStripButton saveProjectBtn = new ToolStripButton();
            ToolStripButton printButn = new ToolStripButton();
            ToolStripButton undoBtn = new ToolStripButton();
            ToolStripButton cancelUndoBtn = new ToolStripButton();
            ToolStripButton cutBtn = new ToolStripButton();
            ToolStripButton copyBtn = new ToolStripButton();
            ToolStripButton pasteBtn = new ToolStripButton();
            ToolStripButton compileBtn = new ToolStripButton();
            ToolStripButton stopCompileBtn = new ToolStripButton();
            ToolStripButton startSplEmulBtn = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.startemul,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Size = new System.Drawing.Size(23, 22),
                Text = "Запустить эмуляцию СПЛ",
            };
            startSplEmulBtn.Click += this.StartSplEmulBtnClick;
            ToolStripButton openFromDeviceBtn = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
            Image = Resources.openfromdevicebmp,
            ImageTransparentColor = System.Drawing.Color.Magenta,
                Size = new System.Drawing.Size(23, 22),
                Text = "Загрузить архив логической программы из устройства",
            };
            openFromDeviceBtn.Click += this.OpenFromDeviceBtnClick;
            ToolStripButton startLogicProgramBtn = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
            Image = Resources.go,
            ImageTransparentColor = System.Drawing.Color.Magenta,
                Size = new System.Drawing.Size(23, 22),
                Text = "Запустить СПЛ в устройстве",
            };
            startLogicProgramBtn.Click += this.StartLogicProgram;
            ToolStripButton stopLogicProgramBtn = new ToolStripButton
            {  DisplayStyle = ToolStripItemDisplayStyle.Image,
            Image = Resources.stop1,
            ImageTransparentColor = System.Drawing.Color.Magenta,
                Size = new System.Drawing.Size(23, 22),
                Text = "Остановить выполнение СПЛ в устройстве",
            };
            stopLogicProgramBtn.Click += this.StopLogicProgram;
            ToolStripButton offlineCheckBtn = new ToolStripButton();
            ToolStripButton changeSchemeSizeBtn = new ToolStripButton();

            // Button order from left to right: file, print, undo, clipboard, compile and read,
            // emulation, device start and stop, and finally the fill check and resize.
            toolStrip.Items.Add(createNewBtn);
            toolStrip.Items.Add(tssList[0]);
            toolStrip.Items.Add(openDocumentBtn);
            toolStrip.Items.Add(openProjectBtn);
            toolStrip.Items.Add(tssList[1]);
            toolStrip.Items.Add(saveDocumentBtn);
            toolStrip.Items.Add(saveProjectBtn);
            toolStrip.Items.Add(tssList[2]);
            toolStrip.Items.Add(printButn);
            toolStrip.Items.Add(tssList[3]);
            toolStrip.Items.Add(undoBtn);
            toolStrip.Items.Add(cancelUndoBtn);
            toolStrip.Items.Add(tssList[4]);
            toolStrip.Items.Add(cutBtn);
            toolStrip.Items.Add(copyBtn);
            toolStrip.Items.Add(pasteBtn);
            toolStrip.Items.Add(tssList[5]);
            toolStrip.Items.Add(compileBtn);
            toolStrip.Items.Add(openFromDeviceBtn);
            toolStrip.Items.Add(tssList[6]);
            toolStrip.Items.Add(startSplEmulBtn); 
            toolStrip.Items.Add(stopCompileBtn);
            toolStrip.Items.Add(tssList[7]);
            toolStrip.Items.Add(startLogicProgramBtn);
            toolStrip.Items.Add(stopLogicProgramBtn);
            toolStrip.Items.Add(tssList[8]);
            toolStrip.Items.Add(offlineCheckBtn);
            toolStrip.Items.Add(changeSchemeSizeBtn);
            toolStrip.Location = new System.Drawing.Point(0, 0);
            toolStrip.Name = "MainToolStrip";
            toolStrip.Size = new System.Drawing.Size(816, 25);
            toolStrip.TabIndex = 0;
            toolStrip.Text = "toolStrip1";

            createNewBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            createNewBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.filenew;
            createNewBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            createNewBtn.Name = "newToolStripButton";
            createNewBtn.Size = new System.Drawing.Size(23, 22);
            createNewBtn.Text = "Новая схема";
            createNewBtn.Click += new System.EventHandler(this.OnFileNew);

            openDocumentBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            openDocumentBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.fileopen;
            openDocumentBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            openDocumentBtn.Name = "openToolStripButton";
            openDocumentBtn.Size = new System.Drawing.Size(23, 22);
            openDocumentBtn.Text = "Открыть документ";
            openDocumentBtn.Click += new System.EventHandler(this.OnFileOpen);

            openProjectBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            openProjectBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.fileopenproject;
            openProjectBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            openProjectBtn.Name = "openProjToolStripButton";
            openProjectBtn.Size = new System.Drawing.Size(23, 22);
            openProjectBtn.Text = "Открыть проект";
            openProjectBtn.Click += new System.EventHandler(this.OnFileOpenProject);

            saveDocumentBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            saveDocumentBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.filesave;
            saveDocumentBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            saveDocumentBtn.Name = "saveToolStripButton";
            saveDocumentBtn.Size = new System.Drawing.Size(23, 22);
            saveDocumentBtn.Text = "Сохранить документ";
            saveDocumentBtn.Click += new System.EventHandler(this.OnFileSave);

            saveProjectBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            saveProjectBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.filesaveproject;
            saveProjectBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            saveProjectBtn.Name = "saveProjToolStripButton";
            saveProjectBtn.Size = new System.Drawing.Size(23, 22);
            saveProjectBtn.Text = "Сохранить проект";
            saveProjectBtn.Click += new System.EventHandler(this.OnFileSaveProject);

            printButn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            printButn.Image = global::SYREDOR.MR902NEW.Properties.Resources.print;
            printButn.ImageTransparentColor = System.Drawing.Color.Magenta;
            printButn.Name = "printToolStripButton";
            printButn.Size = new System.Drawing.Size(23, 22);
            printButn.Text = "Печать";
            printButn.Click += new System.EventHandler(this.printToolStripButton_Click);

            undoBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            undoBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.undo;
            undoBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            undoBtn.Name = "undoToolStripButton";
            undoBtn.Size = new System.Drawing.Size(23, 22);
            undoBtn.Text = "Отмена";
            undoBtn.Click += new System.EventHandler(this.OnUndo);

            cancelUndoBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cancelUndoBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.redo;
            cancelUndoBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            cancelUndoBtn.Name = "redoToolStripButton";
            cancelUndoBtn.Size = new System.Drawing.Size(23, 22);
            cancelUndoBtn.Text = "Восстановить отмененое";
            cancelUndoBtn.Click += new System.EventHandler(this.OnRedo);

            cutBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cutBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.cut;
            cutBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            cutBtn.Name = "cutToolStripButton";
            cutBtn.Size = new System.Drawing.Size(23, 22);
            cutBtn.Text = "Вырезать";
            cutBtn.Click += new System.EventHandler(this.OnEditCut);

            copyBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            copyBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.copy;
            copyBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            copyBtn.Name = "copyToolStripButton";
            copyBtn.Size = new System.Drawing.Size(23, 22);
            copyBtn.Text = "Копировать";
            copyBtn.Click += new System.EventHandler(this.OnEditCopy);

            pasteBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            pasteBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.paste;
            pasteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            pasteBtn.Name = "pasteToolStripButton";
            pasteBtn.Size = new System.Drawing.Size(23, 22);
            pasteBtn.Text = "Вставить";
            pasteBtn.Click += new System.EventHandler(this.OnEditPaste);

            compileBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            compileBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.compileanddownload;
            compileBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            compileBtn.Name = "CompilToolStripButton";
            compileBtn.Size = new System.Drawing.Size(23, 22);
            compileBtn.Text = "Загрузить логическую программу и архив в устройство. Запустить эмулятор";
            // Starts the full sequence: compress, compile, then the lists, the archive deletion,
            // the pages, the start word and the archive upload.
            compileBtn.Click += this.StartWriteToDeviceMainArchive;

            stopCompileBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;            
            stopCompileBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.stop;
            stopCompileBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            stopCompileBtn.Name = "CompilToDeviceToolStripButton";
            stopCompileBtn.Size = new System.Drawing.Size(23, 22);
            stopCompileBtn.Text = "Остановка эмуляции";
            // Only stops emulation polling and debug drawing. It sends nothing to the device.
            stopCompileBtn.Click += this.OnStop;

            offlineCheckBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;            
            offlineCheckBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.calculator.ToBitmap();
            offlineCheckBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            offlineCheckBtn.Name = "CompilOfflineToolStripButton";
            offlineCheckBtn.Size = new System.Drawing.Size(23, 22);
            offlineCheckBtn.Text = "Проверка заполнения схемы";
            // Compiles without writing and reports the fill percentage.
            offlineCheckBtn.Click += this.OnCompileOffline;

            changeSchemeSizeBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;            
            changeSchemeSizeBtn.Image = global::SYREDOR.MR902NEW.Properties.Resources.resize1;            
            changeSchemeSizeBtn.Size = new System.Drawing.Size(23, 22);
            changeSchemeSizeBtn.Text = "Изменить размер схемы";
            changeSchemeSizeBtn.Click += this.ChangeShemeSize;
            return toolStrip;
        }
               

        /// <summary>
        /// Builds the File, Edit and View menus, which reuse the toolbar handlers. The View menu
        /// holds only the library command.
        /// </summary>
        protected MenuControl CreateMenus()
        {

            MenuControl mainMenu = new MenuControl();
            mainMenu.Style = this._style;
            mainMenu.MultiLine = false;

            MenuCommand fileBtn = new MenuCommand("&Файл");
            MenuCommand editBtn = new MenuCommand("Правка");
            MenuCommand viewBtn = new MenuCommand("Вид");

            mainMenu.MenuCommands.AddRange(new MenuCommand[] { fileBtn, editBtn, viewBtn });

            MenuCommand newDocBtn = new MenuCommand("Новый", new System.EventHandler(this.OnFileNew));
            MenuCommand openDocBtn = new MenuCommand("Открыть документ", new System.EventHandler(this.OnFileOpen));
            MenuCommand openProjBtn = new MenuCommand("Открыть проект", new System.EventHandler(this.OnFileOpenProject));
            MenuCommand closeDocBtn = new MenuCommand("Закрыть документ", new System.EventHandler(this.OnFileClose));
            MenuCommand closeProjBtn = new MenuCommand("Закрыть проект", new System.EventHandler(this.OnFileCloseProject));
            MenuCommand saveDocBtn = new MenuCommand("Сохранить документ", new System.EventHandler(this.OnFileSave));
            MenuCommand saveProjBtn = new MenuCommand("Сохранить проект", new System.EventHandler(this.OnFileSaveProject));

            fileBtn.MenuCommands.AddRange(new MenuCommand[] { newDocBtn, openDocBtn, openProjBtn, closeDocBtn, closeProjBtn, saveDocBtn, saveProjBtn });

            MenuCommand copyBtn = new MenuCommand("Копировать", new System.EventHandler(this.OnEditCopy));
            MenuCommand pasteBtn = new MenuCommand("Вставить", new System.EventHandler(this.OnEditPaste));

            editBtn.MenuCommands.AddRange(new MenuCommand[] { copyBtn, pasteBtn });

            MenuCommand messageWindowBtn = new MenuCommand("Сообщения", new System.EventHandler(this.OnViewOutputWindow));
            MenuCommand libraryBtn = new MenuCommand("Библиотека", new System.EventHandler(this.OnViewToolWindow));

            viewBtn.MenuCommands.AddRange(new MenuCommand[] { libraryBtn });

            mainMenu.Dock = DockStyle.Top;
                        
            return mainMenu;
        }
        #endregion
        #region Обработчики событий меню и тулбара

        /// <summary>
        /// Asks for a name and format in a modal dialog, then adds and focuses a new sheet. Nothing
        /// is created unless the dialog returns OK.
        /// </summary>
        protected void OnFileNew(object sender, System.EventArgs e)
        {
            NewSchematicForm newSchemeForm = new NewSchematicForm(this._filler.TabPages);
            newSchemeForm.ShowDialog();
            if (DialogResult.OK != newSchemeForm.DialogResult) return;
            BSBGLTab tab1 = new BSBGLTab();
            tab1.InitializeBSBGLSheet(newSchemeForm.NameOfSchema, newSchemeForm.SheetFormat, this._device, this._manager);
            tab1.Selected = true;
            this._filler.TabPages.Add(tab1);
            this.OutMessage("Создан новый лист схемы: " + newSchemeForm.NameOfSchema);
            tab1.Schematic.Focus();
        }
        
        
        /// <summary>
        /// Proceeds only when the device is connected or in connection mode, the sheets pass
        /// Checking.Check and the user confirms. It then writes 0xFF to the start command.
        /// </summary>
        private void StartLogicProgram(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if(!Checking.Check(true, this._filler)) return;
            if (MessageBox.Show("Запустить свободно программируемую логику в устройстве?", "Запуск СПЛ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            this._device.StartSpl.Value.Word = 0xFF;
            this._device.StartSpl.SaveStruct5();
        }

        /// <summary>
        /// Same connection guard as the start command but without a sheet check. It writes 0xFF to
        /// the stop command after a warning.
        /// </summary>
        private void StopLogicProgram(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (MessageBox.Show("Остановить свободно программируемую логику в устройстве? ВНИМАНИЕ! Это может привести к выводу из работы важных функций устройства", "Останов СПЛ", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            this._device.StopSpl.Value.Word = 0xFF;
            this._device.StopSpl.SaveStruct5();
        }

        /// <summary>
        /// Runs page setup, then a preview, then the print dialog. Printing happens only when both
        /// the setup and the print dialogs return OK.
        /// </summary>
        private void printToolStripButton_Click(object sender, System.EventArgs e)
        {
          
            //Перед печатью
            this.pageSetupDialog.PageSettings = new System.Drawing.Printing.PageSettings();
            this.pageSetupDialog.PrinterSettings = new System.Drawing.Printing.PrinterSettings();
            this.pageSetupDialog.ShowNetwork = false;           
            DialogResult dr = this.pageSetupDialog.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                this.printDocument.DefaultPageSettings = this.pageSetupDialog.PageSettings;
                this.printPreviewDialog.Document = this.printDocument;               
                this.printPreviewDialog.ShowDialog();

                dr = this.printDialog.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    this.printDocument.Print();                   
                }
            }           
        }

        /// <summary>
        /// Scales the selected sheet to the page width. For example, a page 850 units wide and a
        /// scheme 1700 wide give koef 0.5.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (this._filler.SelectedTab is SchemeEditorSystem.BSBGLTab)
            {
                SchemeEditorSystem.BSBGLTab bd = (SchemeEditorSystem.BSBGLTab)this._filler.SelectedTab;
                float koef = ((float)e.PageBounds.Width) / bd.Schematic.SizeX;
                bd.Schematic.DrawIntoGraphic(e.Graphics, koef);                
            }            
        }

        protected void OnUndo(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab is SchemeEditorSystem.BSBGLTab)
            {
                SchemeEditorSystem.BSBGLTab bd = (SchemeEditorSystem.BSBGLTab)this._filler.SelectedTab;
                bd.Schematic.Undo();
            }
        }

        protected void OnRedo(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab is SchemeEditorSystem.BSBGLTab)
            {
                SchemeEditorSystem.BSBGLTab bd = (SchemeEditorSystem.BSBGLTab)this._filler.SelectedTab;
                bd.Schematic.Redo();
            }
        }

        /// <summary>
        /// Cut is copy followed by delete of the selection on the selected sheet.
        /// </summary>
        protected void OnEditCut(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab is SchemeEditorSystem.BSBGLTab)
            {
                SchemeEditorSystem.BSBGLTab bd = (SchemeEditorSystem.BSBGLTab)this._filler.SelectedTab;
                bd.Schematic.CopyFromXML();
                bd.Schematic.DeleteEvent();
            }
        }

        protected void OnEditCopy(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab is SchemeEditorSystem.BSBGLTab)
            {
                SchemeEditorSystem.BSBGLTab bd = (SchemeEditorSystem.BSBGLTab)this._filler.SelectedTab;
                bd.Schematic.CopyFromXML();
            }

        }

        protected void OnEditPaste(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab is SchemeEditorSystem.BSBGLTab)
            {
                SchemeEditorSystem.BSBGLTab bd = (SchemeEditorSystem.BSBGLTab)this._filler.SelectedTab;
                bd.Schematic.PasteFromXML(2);
            }
        }

        /// <summary>
        /// Opens one .dcm sheet in a new tab, checks output signal values across all sheets and
        /// adds the tab.
        /// </summary>
        protected void OnFileOpen(object sender, System.EventArgs e)
        {

            this.openFileDialog.Filter = "dcm файлы(*.dcm)|*.dcm";
            this.openFileDialog.FileName = "Документ";
            if (this.openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            BSBGLTab tab = new BSBGLTab {Selected = true};
            var curTab = tab;
            curTab.InitializeBSBGLSheet(this.openFileDialog.FileName, SheetFormat.ELHAM, this._device, this._manager);
            using (XmlTextReader xr = new XmlTextReader(openFileDialog.FileName))
                        {
                xr.XmlResolver = null;
                xr.WhitespaceHandling = WhitespaceHandling.None;
                // For a file written by SaveDocument, the two reads pass the XML declaration and
                // stop on the BSBGL_DocFile element that ReadXml starts from.
                xr.Read();
                xr.Read();
                if (curTab.Schematic.ReadXml(xr, MR901_DEVICE_NAME, false))
                {
                    curTab.UpdateTitle();
                }
                else
                {
                    MessageBox.Show("Данный документ не является документом логической программы МР902", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Every open sheet plus the new one is collected, so duplicate values are found across
            // the whole project.
            List<BSBGLTab> removedTabs = new List<BSBGLTab>();
            foreach (BSBGLTab t in _filler.TabPages)
                {
                    removedTabs.Add(t);
                }
            removedTabs.Add(tab);
            if (CheckOutputs(removedTabs))
            {
                 curTab.UpdateLists();
                 _filler.TabPages.Add(curTab);
            }
                   
        }

        /// <summary>
        /// Collects blocks that carry an inOutType entry and reports pairs of out, journal or
        /// journalA blocks of the same type sharing an inOutType value. It returns true on every
        /// path, so the report is a warning only.
        /// </summary>
        private bool CheckOutputs(List<BSBGLTab> tabs)
        {
            List<BlockDesc> blocks = new List<BlockDesc>();
            foreach (var tab in tabs)
            {
                blocks.AddRange(from block in tab.Schematic.BlockManager.GetBlockList()
                    select block.GetDescription()
                    into cmp
                    where cmp.userData.ContainsKey("inOutType")
                    select cmp);
            }
            List<BlockDesc[]> warning = new List<BlockDesc[]>();
            int count = blocks.Count;
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    // Reference comparison skips a block paired with itself.
                    if(blocks[i] == blocks[j])
                        continue;
                    if ((blocks[i].userData["inOutType"] == blocks[j].userData["inOutType"]) &&
                        (blocks[i].TypeElem == blocks[j].TypeElem) &&
                        ((blocks[i].TypeElem == "out") || (blocks[i].TypeElem == "journal") || (blocks[i].TypeElem == "journalA")))
                    {
                        warning.Add(new []{blocks[i],blocks[j]});
                        // The matched second block is removed and j stepped back, so the element
                        // shifted into slot j is still checked and a pair is not reported again in
                        // reverse.
                        blocks.Remove(blocks[j]);
                        count--;
                        j--;
                    }
                }
            }
            if (warning.Count != 0)
            {
                string message = string.Empty;
                for (int i = 0; i < warning.Count; i++)
                {
                    // Joins pairs as "A и B, C и D", with no comma after the last pair.
                    message += i == warning.Count - 1 ? $"{warning[i][0].name} и {warning[i][1].name}" : $"{warning[i][0].name} и {warning[i][1].name}, ";
                }
                MessageBox.Show($@"Следующие выходные элементы имеют одинаковые значения ССЛ: {message}. Это может привести к некорректной работе логической программы! Измените значение ССЛ на не занятое другим элементом.", @"ВНИМАНИЕ!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return true;
        }

        /// <summary>
        /// Asks for a .prj file, offers to save and clears the current sheets, then builds one tab
        /// for each Source element. The new tabs are added only after the whole file is read.
        /// </summary>
        protected void OnFileOpenProject(object sender, System.EventArgs e)
        {

            this.openFileDialog.Filter = "prj файлы(*.prj)|*.prj";
            this.openFileDialog.FileName = "Проект";
            if (this.openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            // Cancel, or Yes with a save that does not finish, leaves the open sheets untouched.
            if (this._filler.SelectedTab != null)
            {
                DialogResult dr = MessageBox.Show("Сохранить текущий проект на диске ?", "Закрытие проекта", MessageBoxButtons.YesNoCancel);
                switch (dr)
                {
                    case DialogResult.Yes:
                        if (SaveProject())
                            this._filler.TabPages.Clear();
                        else return;
                        break;
                    case DialogResult.No:
                        this._filler.TabPages.Clear();
                        break;
                    case DialogResult.Cancel:
                        return;
                }

            }
            using (XmlTextReader xr = new XmlTextReader(this.openFileDialog.FileName))
            {
                List<BSBGLTab> tabs = new List<BSBGLTab>();
                xr.XmlResolver = null;
                xr.WhitespaceHandling = WhitespaceHandling.None;
                while (xr.Read())
                {
                    // Each Source element written by SaveProject carries the sheet name in its
                    // name attribute, and ReadXml continues from that element.
                    if (xr.Name != "Source") continue;
                    BSBGLTab tab = new BSBGLTab();
                    tab.InitializeBSBGLSheet(xr.GetAttribute("name"), SheetFormat.ELHAM, this._device, this._manager);
                    tab.Selected = true;
                    if (tab.Schematic.ReadXml(xr, MR901_DEVICE_NAME, true))
                    {
                        tab.UpdateTitle();
                        tabs.Add(tab);
                        tab.UpdateLists();
                    }
                    else
                    {
                        // A sheet that fails to read ends the load, and the tabs read so far are
                        // discarded.
                        return;
                    }
                }
                this.OutMessage("Загружен проект.");
                this._filler.TabPages.AddRange(tabs.ToArray());

             }
        }

        /// <summary>
        /// Offers to save the selected sheet. The tab is removed after a successful save or on No,
        /// and kept on Cancel or when the save does not finish.
        /// </summary>
        protected void OnFileClose(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab == null) return;
            DialogResult dr = MessageBox.Show("Сохранить документ на диске ?", "Закрытие документа", MessageBoxButtons.YesNoCancel);
                switch (dr)
                {
                    case DialogResult.Yes:
                        if (SaveDocument())
                        {
                            DeleteTab();
                        }
                        break;
                    case DialogResult.No:
                        DeleteTab();
                        break;
                    case DialogResult.Cancel:
                        break;                    
                }
        }

        /// <summary>
        /// Removes the selected tab first, then clears its blocks from the shared lists and
        /// disposes it. It assumes the selected tab is a BSBGLTab.
        /// </summary>
        private void DeleteTab()
        {            
            BSBGLTab t = (BSBGLTab)this._filler.SelectedTab;
            this._filler.TabPages.Remove(t);
            t.RemoveDeletedBlocksFromLists();
            t.Dispose();
        }

        /// <summary>
        /// Does nothing when no sheet is selected; otherwise it runs the save-and-close prompt.
        /// </summary>
        protected void OnFileCloseProject(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab == null) return;
            this.FileCloseProject();
        }

        /// <summary>
        /// Returns the user's choice, or Cancel when the save does not complete.
        /// OpenFromDeviceBtnClick goes on unless the result is Cancel.
        /// </summary>
        private System.Windows.Forms.DialogResult FileCloseProject()
        {
            // Yes disposes and clears the sheets only after the project is saved. No disposes and
            // clears them without saving.
            DialogResult dr = MessageBox.Show("Сохранить проект на диске ?", "Закрытие проекта", MessageBoxButtons.YesNoCancel);
                switch (dr)
                {
                    case DialogResult.Yes:
                        if (!SaveProject()) return DialogResult.Cancel;
                        foreach (BSBGLTab tab in this._filler.TabPages)
                        {
                            tab.Dispose();
                        }
                        this._filler.TabPages.Clear();
                        return DialogResult.Yes;
                    case DialogResult.No:
                        foreach (BSBGLTab tab in this._filler.TabPages)
                        {
                            tab.Dispose();
                        }
                        this._filler.TabPages.Clear();
                        return DialogResult.No;
                    case DialogResult.Cancel:
                        return DialogResult.Cancel;                    
                }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Saves only the selected sheet, as a .dcm document.
        /// </summary>
        protected void OnFileSave(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab == null)
            {
                MessageBox.Show("Проект пуст", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }            
            this.SaveDocument();          
        }

        /// <summary>
        /// Saves every sheet into one .prj file.
        /// </summary>
        protected void OnFileSaveProject(object sender, System.EventArgs e)
        {
            if (this._filler.SelectedTab == null)
            {
                MessageBox.Show("Проект пуст", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            this.SaveProject();
        }


        private void OnViewOutputWindow(object sender, System.EventArgs e)
        {
            this._manager.ShowContent(this._outputContent);
        }


        protected void OnViewToolWindow(object sender, System.EventArgs e)
        {
            this._manager.ShowContent(this._libraryContent);
        }

        /// <summary>
        /// Compiles all sheets and reports the fill percentage without writing to the device.
        /// </summary>
        private void OnCompileOffline(object sender, System.EventArgs e)
        {
            this.CompileProjectOffline();
        }

            /// <summary>
            /// Resizes each sheet whose Selected flag is set and shows any exception in a dialog.
            /// </summary>
            private void ChangeShemeSize(object sender, System.EventArgs e)
        {
            if (this._filler.TabPages.Count == 0) return;
            try
            {
                foreach (BSBGLTab tabs in _filler.TabPages)
                {
                    if(tabs.Selected)
                        tabs.Schematic.ChangeShemeSize();
                }
                   
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Ошибка изменения размера", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Compile

        /// <summary>
        /// Truncates toward zero rather than rounding. For example, myRound(12.39, 1) gives 123 /
        /// 10 = 12.3.
        /// </summary>
        private static double myRound(double x, int precision)
        {
            double mult = Math.Pow(10,precision);
            double curr = (int)(x * mult);
            return curr/mult;
        }
        /// <summary>
        /// Compiles every sheet and reports the share of the 2047-word budget in use. Above 95% it
        /// warns and leaves debug mode.
        /// </summary>
        private void CompileProjectOffline()
        {

            if (this._filler.TabPages.Count == 0)
            {
                return;
            }          
            this._compiller.ResetCompiller();
            try
            {
                foreach (BSBGLTab t in _filler.TabPages)
                {                 
                    this._compiller.AddSource(t.TabName, t.Schematic);
                    this.OutMessage("Компиляция схемы: " + t.TabName);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Ошибка компиляции", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.OnStop();
                return;
            }
            // The compiler receives the device name and the converted device version.
            this._binFile = this._compiller.Make(MR901_DEVICE_NAME, Common.VersionConverter(this._device.DeviceVersion));
            // Fill percentage of a 2047-word budget. For example, Binarysize 1024 gives 50.02...,
            // which is shown as 50.0%.
            float koef = this._compiller.Binarysize * 100.0f / 2047;
            string er = "Пpоцент заполнения схемы: " + myRound(koef,1) + "%.";
            this.OutMessage("Пpоцент заполнения схемы: " + myRound(koef, 1) + "%.");
            if (koef > 95.0)
            {
                MessageBox.Show(er + "\nПревышен критический объем логики (95%)!","Внимание!",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                this.OnStop();
                return;
            }
            if (this._binFile.LongLength == 0)
            {
                MessageBox.Show("Бинарный файл логической программы нулевой !", "Ошибка компиляции", MessageBoxButtons.OK);
            }
            MessageBox.Show(er, "Результат компиляции схемы", MessageBoxButtons.OK, MessageBoxIcon.Information);            
        }

        #region Запись базовой логики в устройство

        /// <summary>
        /// Compiles every sheet into _binFile before a write. It returns true to go on, and false
        /// when there are no sheets, compilation throws, the binary is empty or the user declines.
        /// </summary>
        protected bool CompileProject()
        {
            if (this._filler.TabPages.Count == 0)
            {
                return false;
            }
            this._compiller.ResetCompiller();
            try
            {
                foreach (BSBGLTab t in _filler.TabPages)
                {
                    this._compiller.AddSource(t.TabName, t.Schematic);
                    this.OutMessage("Компиляция схемы: " + t.TabName);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Ошибка компиляции", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            this._binFile = this._compiller.Make(MR901_DEVICE_NAME, Common.VersionConverter(this._device.DeviceVersion));
            // During emulation start-up only the binary and the compiler state are needed, so the
            // checks and dialogs below are skipped.
            if (_isCompileScheme) return true;
          
                float koef = this._compiller.Binarysize * 100.0f / 2047;
                string er = "Пpоцент заполнения схемы: " + myRound(koef, 1) + "%.";
                this.OutMessage("Пpоцент заполнения схемы: " + myRound(koef, 1) + "%.");
                // Above 95% the user may still write. Yes returns true without the empty-binary
                // check, and No also leaves debug mode.
                if (koef > 95.0)
                {
                    DialogResult dr = MessageBox.Show(er + "\nПревышен критический объем логики (95%)!\n Хотите записать логику в устройство?",
                        "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (dr == DialogResult.Yes)
                    {
                        return true;
                    }
                    if (dr == DialogResult.No)
                    {
                        this.OnStop();
                        return false;
                    }
                    return false;
                }
                if (this._binFile.LongLength == 0)
                {
                    MessageBox.Show("Бинарный файл логической программы нулевой !", "Ошибка компиляции", MessageBoxButtons.OK);
                    return false;
                }
                if (MessageBox.Show(er + "\nХотите записать логику в устройство?", "Загрузка логической программы в устройство", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return false;
            return true;
        }

        /// <summary>
        /// Starts the page loop after the old archive is handled. It switches every sheet into
        /// debug mode, writes page number 0 and sets simulation mode.
        /// </summary>
        private void SaveCompiledProject()
        {
            this._pageIndex = 0;
            foreach (BSBGLTab t in _filler.TabPages)
            {
                t.Schematic.StartDebugMode();
            }
            OneWordStruct page = new OneWordStruct(this._pageIndex);
            this._currentProgramPage.Value = page;
            this._currentProgramPage.SaveStruct();
            this._isOnSimulateMode = true;

            this._formCheck.SetProgressBarStyle(ProgressBarStyle.Blocks);
            this._formCheck.SetMaxProgramBar(COUNT_EXCHANGES_PROGRAM);
            this._formCheck.ShowMessage("Сохранение логической программы в устройство.\n\r");
        }

        #endregion
        #endregion

        #region Управление режимом отладки

        /// <summary>
        /// Toolbar handler that forwards to the parameterless OnStop.
        /// </summary>
        private void OnStop(object sender, System.EventArgs e)
        {
            this.OnStop();
        }

        /// <summary>
        /// Leaves simulation mode, removes the polling queries so no more rounds run, and stops
        /// debug drawing on every sheet.
        /// </summary>
        private void OnStop()
        {
            this._isOnSimulateMode = false;
            this._currentSignalsStruct.RemoveStructQueries();
            foreach (BSBGLTab tab in _filler.TabPages)
            {
                tab.Schematic.StopDebugEvent();
            }          
        }

      
        #endregion

        #region Работа с файлами

        #region Сохранение Документов и проекта

        /// <summary>
        /// Writes the selected sheet as a BSBGL_DocFile XML document. It returns false when the
        /// check fails, the dialog is cancelled or no BSBGLTab is selected.
        /// </summary>
        private bool SaveDocument()
        {            
            if (!Checking.Check(false, this._filler)) return false;
            this.saveFileDialog.Filter = "dcm файлы(*.dcm)|*.dcm";
            this.saveFileDialog.FileName = this._docName;
            DialogResult dRes = this.saveFileDialog.ShowDialog();
            this._docName = this.saveFileDialog.FileName;
            if (dRes != System.Windows.Forms.DialogResult.OK) return false;
            // The XML is built in memory first, so the file is created only after the document has
            // been written in full.
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xw = new XmlTextWriter(ms, Encoding.UTF8);
            xw.Formatting = System.Xml.Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("BSBGL_DocFile");
            var tab = this._filler.SelectedTab as BSBGLTab;
            if (tab != null)
                tab.Schematic.WriteXml(xw, MR901_DEVICE_NAME);
            else
                return false;
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();
            byte[] output = ms.ToArray();
            ms.Close();
            FileStream fs = new FileStream(this.saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.None, output.Length, false);
            fs.Write(output, 0, output.Length);
            fs.Close();
            return true;
        }

        /// <summary>
        /// Writes every sheet as a Source element under BSBGL_ProjectFile, which is the layout
        /// OnFileOpenProject reads. It returns false on a failed check or a cancelled dialog.
        /// </summary>
        private bool SaveProject()
        {
            if (!Checking.Check(true, this._filler)) return false;
            this.saveFileDialog.Filter = "prj файлы(*.prj)|*.prj";
            this.saveFileDialog.FileName = this._projName;
            DialogResult dRes = this.saveFileDialog.ShowDialog();
            this._projName = this.saveFileDialog.FileName;
            if (dRes != DialogResult.OK) return false;
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xw = new XmlTextWriter(ms, Encoding.UTF8);
            xw.Formatting = System.Xml.Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("BSBGL_ProjectFile");
            foreach (BSBGLTab bt in this._filler.TabPages)
            {
                xw.WriteStartElement("Source");
                xw.WriteAttributeString("name", bt.TabName);
                bt.Schematic.WriteXml(xw, MR901_DEVICE_NAME);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();
            byte[] output = ms.ToArray();
            ms.Close();
            FileStream fs = new FileStream(this.saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.None, output.Length, false);
            fs.Write(output, 0, output.Length);
            fs.Close();
            return true;
        }
        #endregion

        #region Update Journals

        /// <summary>
        /// Parses jlist.xml bytes as windows-1251, which matches the 1251 encoding used by
        /// StartWriteList, and replaces this device's journal and alarm lists.
        /// </summary>
        private void SetLists(byte[] readBytes)
        {
            using (var reader = new StreamReader(new MemoryStream(readBytes), Encoding.GetEncoding("windows-1251")))
            {
                using (var xmlReader = new XmlTextReader(reader))
                {
                    xmlReader.XmlResolver = null;
                    try
                    {
                        var lists = new ListsOfJournals(MR901_DEVICE_NAME);
                        lists.XmlFromFile(xmlReader);
                        PropFormsStrings.JournalDictionary[this._device].Clear();
                        PropFormsStrings.JournalDictionary[this._device].AddRange(lists.SysJournal.MessagesList);
                        PropFormsStrings.AlarmDictionary[this._device].Clear();
                        PropFormsStrings.AlarmDictionary[this._device].AddRange(lists.AlarmJournal.MessagesList);
                    }
                    catch (System.Exception e)
                    {
                        MessageBox.Show(e.Message + "\nСписки будут сформированны по умолчанию");
                        PropFormsStrings.JournalDictionary[this._device].Clear();
                        PropFormsStrings.JournalDictionary[this._device].AddRange(PropFormsStrings.GetNewJournalList());
                        PropFormsStrings.AlarmDictionary[this._device].Clear();
                        PropFormsStrings.AlarmDictionary[this._device].AddRange(PropFormsStrings.GetNewAlarmList());
                    }
                }
            }

        }

        #endregion
        #region ПрочитатьСМикропроцессора
        /// <summary>
        /// Reads the journal lists and then the archive from the device into new tabs. Open sheets
        /// are closed first, and the user can cancel at that point.
        /// </summary>
        private void OpenFromDeviceBtnClick(object sender, EventArgs e)
        {

            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (this._filler.TabPages.Count != 0)
            {
                if (this.FileCloseProject() == DialogResult.Cancel)
                {
                    return;
                }
            }
            if (this._device.MB.BaudeRate <= RST_BAUDE_RATE && !this._device.MB.NetworkEnabled)
            {
                MessageBox.Show("Запись и чтение логики не поддерживается по интерфейсу RS-485", "Внимание", MessageBoxButtons.OK);
                return;
            }
            if (MessageBox.Show("Прочитать архив логической программы из устройства?", "Прочитать архив", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            // A new dialog is used so the state left by an earlier operation does not carry over.
            this._formCheck = new MessageBoxForm();
            // ReadFile returns false when the file is busy. Otherwise the modal dialog stays open
            // until a later callback shows the result.
            if (!this._fileDriver.ReadFile(this.ReadStarted, JOURNAL_LIST_FILE_NAME))
            {
                MessageBox.Show("Файл \"jlist.xml\" уже используется. Дождитесь завершения предыдущей операции или перезагрузите устройство", "Внимание", MessageBoxButtons.OK);
            }
            else
            {
                this._formCheck.Caption = "Загрузка списка";
                this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                this._formCheck.OkBtnVisibility = false;
                this._formCheck.ShowDialog("Идет загрузка списка сигналов ЖА и ЖС");
            }

        }

        /// <summary>
        /// The archive is read even when the lists could not be read, in which case the lists keep
        /// their current contents.
        /// </summary>
        private void ReadStarted(byte[] readBytes, string mes)
        {
            if (readBytes != null && readBytes.Length > 0)
            {
                this.SetLists(readBytes);
            }
            else
            {
                MessageBox.Show(
                    $"Невозможно прочитать файл {JOURNAL_LIST_FILE_NAME}. {mes}", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (!this._fileDriver.ReadFile(this.OnArchRead, ARH_NANE))
            {
                MessageBox.Show($"Файл \"{ARH_NANE}\" уже используется. Дождитесь завершения предыдущей операции или перезагрузите устройство", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                this._formCheck.Caption = "Чтение архива";
                this._formCheck.ShowMessage("Идет загрузка архива. Пожалуйста, подождите");
            }
        }

        /// <summary>
        /// Decompresses the archive and builds tabs from it. An empty read is turned into an
        /// exception so the device message is shown through the general handler.
        /// </summary>
        private void OnArchRead(byte[] readBytes, string mess)
        {
            try
            {
                if (readBytes.Length != 0)
                {
                    this.LoadProjectFromBin(this.Uncompress(readBytes));
                    this._formCheck.ShowResultMessage("Проект успешно загружен из устройства");
                }
                else
                {
                    throw new Exception(mess);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                mess = "Ошибка разархивирования схемы. Файл архива поврежден";
                this._formCheck.Caption = "Ошибка";
                this._formCheck.ShowResultMessage(mess);
            }
            catch (System.Exception)
            {
                this._formCheck.Caption = "Ошибка";
                this._formCheck.ShowResultMessage(mess);
            }
        }
        #endregion

        #region СохранитьВМикропроцессор

        /// <summary>
        /// Checks the connection, the sheets and the port speed, then builds the archive, compiles
        /// and starts the write chain with the journal lists.
        /// </summary>
        private void StartWriteToDeviceMainArchive(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if(!Checking.Check(true, this._filler)) return;
            if (this._device.MB.BaudeRate <= RST_BAUDE_RATE && !this._device.MB.NetworkEnabled)
            {
                MessageBox.Show("Запись и чтение логики не поддерживается по интерфейсу RS-485", "Внимание", MessageBoxButtons.OK);
                return;
            }
          
            
            // The archive is made before compiling, so it reflects the sheets as they are at this
            // moment. With no sheets it is empty and nothing happens.
            this._compressedZip = this.CompresseProject();
                if (this._compressedZip.Length == 0)
                    return;
                if (!this.CompileProject())
                    return;
                this.StartWriteList();
           
        }

        /// <summary>
        /// Serialises this device's journal and alarm lists, together with the device version, and
        /// uploads them as jlist.xml. ListsWritten then continues the chain.
        /// </summary>
        private void StartWriteList()
        {
            var lists = new ListsOfJournals(MR901_DEVICE_NAME)
            {
                SysJournal = { MessagesList = PropFormsStrings.JournalDictionary[this._device] },
                AlarmJournal =
                {
                    MessagesList = PropFormsStrings.AlarmDictionary[this._device]
                }
            };
            lists.Version = Common.VersionConverter(this._device.DeviceVersion);
            using (var writer = new MemoryStream())
            {
                using (var xmlWriter = new XmlTextWriter(writer, Encoding.GetEncoding(1251)))
                {
                    xmlWriter.Formatting = Formatting.Indented;
                    lists.XmlToFile(xmlWriter);
                    // GetBuffer returns the whole internal buffer, so it is cut to the written
                    // length before upload.
                    byte[] writeBytes = writer.GetBuffer().Take((int) writer.Length).ToArray();
                    this._fileDriver.WriteFile(this.ListsWritten, writeBytes, JOURNAL_LIST_FILE_NAME);
                    this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                    this._formCheck.OkBtnVisibility = false;
                    this._formCheck.Caption = "Запись списка";
                    // The write is started before the modal dialog opens, and the callbacks update
                    // this dialog while it is shown.
                    this._formCheck.ShowDialog("Запись списка подписей сигналов ЖС и ЖА СПЛ");
                }
            }
        }

        /// <summary>
        /// After the lists are written, the old archive is deleted. Any failure ends the chain with
        /// the device message.
        /// </summary>
        private void ListsWritten(bool sucсess, string mes)
        {
            if (sucсess)
            {
                this._fileDriver.DeleteFile(this.OnFileDeleted, ARH_NANE);
                this._formCheck.Caption = "Запись архива";
                this._formCheck.ShowMessage("Удаление старого архива логической программы");
            }
            else
            {
                this._formCheck.ShowResultMessage(mes);
            }
        }

        /// <summary>
        /// Continues to the page writes when the delete succeeds or when the archive was not there.
        /// Any other failure ends the chain.
        /// </summary>
        private void OnFileDeleted(bool res, string message)
        {
            if (res || string.Equals(message, FILE_NOT_FOUND,StringComparison.CurrentCultureIgnoreCase))
            {
                this.SaveCompiledProject();
            }
            else
            {
                this._formCheck.ShowResultMessage(message);
            }
        }

        /// <summary>
        /// After the archive upload succeeds, signal polling starts. A failure shows the device
        /// message, and simulation mode stays set.
        /// </summary>
        private void OnFileWriten(bool res, string message)
        {
            if (res)
            {
                this._formCheck.ShowResultMessage("Логическая программа загружена в устройство.\r\nАрхив логической программы загружен в устройство\r\nЭмулятор запущен.\r\nНажмите Ок для продолжения.");
                this.StartLoadCurrentSignals();
            }
            else
            {
                this._formCheck.ShowResultMessage(message);
            }
        }
        #endregion
        #region ЗапуститьЭмуляцию

        /// <summary>
        /// Starts emulation from the device's own archive, first confirming with the user. When no
        /// sheets are open, the user is asked to load them from the device.
        /// </summary>
        private void StartSplEmulBtnClick(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (!Checking.Check(true, _filler)) return;
            if (this._device.MB.BaudeRate <= RST_BAUDE_RATE && !this._device.MB.NetworkEnabled)
            {
                MessageBox.Show("Запись и чтение логики не поддерживается по интерфейсу RS-485", "Внимание", MessageBoxButtons.OK);
                return;
            }
            if (this._filler.TabPages.Count == 0)
            {
                if (MessageBox.Show("Нет текущей схемы. Загрузить из устройства и запустить \nэмуляцию логической программы?", "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            }
            else
            {
                if (MessageBox.Show("Запустить эмуляцию логической программы?", "Запуск эмуляции", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            }
            if (!this._fileDriver.ReadFile(this.EmulReadStarted, JOURNAL_LIST_FILE_NAME))
            {
                MessageBox.Show("Файл \"jlist.xml\" уже используется. Дождитесь завершения предыдущей операции или перезагрузите устройство", "Внимание", MessageBoxButtons.OK);
            }
            else
            {
                this._formCheck.Caption = "Загрузка списка";
                this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                this._formCheck.OkBtnVisibility = false;
                this._formCheck.ShowDialog("Идет загрузка списка сигналов ЖА и ЖС");
            }
        }

        /// <summary>
        /// Unlike ReadStarted, this path stops when the lists cannot be read.
        /// </summary>
        private void EmulReadStarted(byte[] readBytes, string mes)
        {
            // Goes on only when the driver's message dictionary maps this message to key 0. First
            // throws if no entry has this message as its value.
            if (readBytes != null && readBytes.Length > 0 && this._fileDriver.MessagesDictionary.First(m => m.Value == mes).Key == 0)
            {
                this.SetLists(readBytes);
            }
            else
            {
                MessageBox.Show(
                    $"Невозможно прочитать файл {JOURNAL_LIST_FILE_NAME}. {mes}", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!this._fileDriver.ReadFile(this.OnArchEmulReaded, ARH_NANE))
            {
                MessageBox.Show($"Архив \"{ARH_NANE}\" уже используется. Дождитесь завершения предыдущей операции или перезагрузите устройство", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                this._formCheck.Caption = "Чтение архива";
                this._formCheck.ShowMessage("Идет загрузка архива. Пожалуйста, подождите");
            }
        }

        /// <summary>
        /// Replaces the sheets with the device archive, compiles it quietly, switches the sheets to
        /// debug mode and starts polling. When sheets were open and differ from the archive, the
        /// user is asked first.
        /// </summary>
        private void OnArchEmulReaded(byte[] readBytes, string mess)
        {
            if (readBytes.Length != 0 && this._fileDriver.MessagesDictionary.First(m => m.Value == mess).Key == 0)
            {
                var decompress = this.Uncompress(readBytes);
                if (this._filler.TabPages.Count != 0)
                {
                    // CompareScheme returns true when the two differ.
                    if (CompareScheme(decompress))
                    {
                        DialogResult d =
                            MessageBox.Show(
                                "Архив логической программы, загруженной из устройства, не совпадает с проектом, открытым в униконе. Продолжить эмуляцию с загруженным архивом?", "ВНИМАНИЕ",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (d == DialogResult.No)
                        {
                            this._formCheck.ShowResultMessage("Отменено пользователем");
                            return;
                        }
                    }
                    // Open sheets are cleared only after the user agrees, or when the sheets match
                    // the archive.
                    this._filler.TabPages.Clear();
                }
                this.LoadProjectFromBin(decompress);
                this._isOnSimulateMode = true;
                // The flag makes CompileProject skip its dialogs, so this compile only prepares
                // the compiler for StartLoadCurrentSignals.
                this._isCompileScheme = true;
                this.CompileProject();
                foreach (BSBGLTab tab in _filler.TabPages)
                {
                    tab.Schematic.StartDebugMode();
                }
                this._isCompileScheme = false;
                this.StartLoadCurrentSignals();
            }
            else
            {
                this._formCheck.Caption = "Ошибка";
                this._formCheck.ShowResultMessage($"Невозможно загрузить архив \"{ARH_NANE}\"\n" + mess);
            }
        }


        #endregion

        #region Приватные функции чтения и записи схемы в/из устройства

        /// <summary>
        /// Packs the zipped project XML into words: word 0 holds the byte count, word 1 is 1, word
        /// 2 is 0, and the payload starts at word 3 with the even-indexed byte in the low half. An
        /// empty project returns an empty array.
        /// </summary>
        private ushort[] CompresseProject()
        {
            ZIPCompressor zc = new ZIPCompressor();
            byte[] output = this.MakeBinFromXml();
            if (output.Length == 0) return new ushort[0];
            byte[] compressedSource = zc.Compress(output);
            // Three header words plus half the byte count rounded up. For example, both 9 and 10
            // bytes give 5 + 3 = 8 words.
            ushort[] compressedZip = new ushort[(compressedSource.Length + 1) / 2 + 3];
            compressedZip[0] = (ushort)compressedSource.Length;
            compressedZip[1] = 1;
            compressedZip[2] = 0;
            for (int i = 3; i < (compressedSource.Length + 1) / 2 + 3; i++)
            {
                if ((i - 2) * 2 + 1 < compressedSource.Length)
                {
                    compressedZip[i] = (ushort)(compressedSource[(i - 3) * 2 + 1] << 8);
                }
                else
                {
                    compressedZip[i] = 0;
                }
                compressedZip[i] += compressedSource[(i - 3) * 2];
            }
            return compressedZip;
        }

        /// <summary>
        /// Serialises every sheet under BSBGL_ProjectFile with the name-less WriteXml overload. It
        /// is used both for the archive and for comparison with the device copy.
        /// </summary>
        private byte[] MakeBinFromXml()
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xw = new XmlTextWriter(ms, Encoding.UTF8);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("BSBGL_ProjectFile");
            if (this._filler.TabPages.Count == 0)
            {
                // With no sheets it returns an empty array, which callers treat as "nothing to
                // send" or as a mismatch.
                return new byte[0];
            }
            foreach (BSBGLTab bt in _filler.TabPages)
            {
                xw.WriteStartElement("Source");
                xw.WriteAttributeString("name", bt.TabName);
                bt.Schematic.WriteXml(xw);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();
            return ms.ToArray();
        }

        /// <summary>
        /// Builds one tab for each opening Source element of the archive XML. Each tab is added
        /// before its content is read, and the result of ReadXml is not checked.
        /// </summary>
        private void LoadProjectFromBin(byte[] uncompressed)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(uncompressed, 0, uncompressed.Length);
            ms.Seek(0, SeekOrigin.Begin);
            XmlTextReader xr = new XmlTextReader(ms);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;

            while (xr.Read())
            {
                if (xr.Name != "Source") continue;
                // Closing Source tags have the same name and are skipped, so that no empty tab is
                // created for them.
                if (xr.NodeType == XmlNodeType.EndElement) continue;
                BSBGLTab tab = new BSBGLTab();
                tab.InitializeBSBGLSheet(xr.GetAttribute("name"), SheetFormat.ELHAM, this._device, this._manager);
                tab.Selected = true;
                this._filler.TabPages.Add(tab);
               
                tab.Schematic.ReadXml(xr);

            }
            xr.Close();
        }

        /// <summary>
        /// Returns true when the sheets differ from the device archive: when the local XML is
        /// empty, when the lengths differ or when any byte differs. Equal bytes of equal length
        /// give false.
        /// </summary>
        private bool CompareScheme (byte [] fromDevice)
        {
            byte[] bld = this.MakeBinFromXml();
            return !(bld.Length != 0 && bld.Length == fromDevice.Length) || bld.Where((t, i) => t != fromDevice[i]).Any();
        }

        /// <summary>
        /// Reverses CompresseProject. It reads the byte count from word 0, unpacks the payload from
        /// word 3 with the same low and high byte layout, and decompresses the result.
        /// </summary>
        private byte[] Uncompress(byte[] readBytes)
        {
            ushort[] readWords = Common.TOWORDS(readBytes, false);
            ZIPCompressor zc = new ZIPCompressor();
            // The byte count comes from the device data, and the loop reads readWords only up to
            // the word that holds the last byte.
            byte[] zippedData = new byte[readWords[0]];
            for (int i = 3; i < (zippedData.Length + 1) / 2 + 3; i++)
            {
                if ((i - 2) * 2 + 1 < zippedData.Length)
                {
                    zippedData[(i - 3) * 2 + 1] = (byte)(readWords[i] >> 8);
                }
                zippedData[(i - 3) * 2] = (byte)readWords[i];
            }
            return zc.Decompress(zippedData);
        }
        #endregion
        #endregion


        #region Реализация интерфейсов
        /// <summary>
        /// Host metadata: the form belongs to Mr902New and appears as the "Программирование" node
        /// with the programming icon, no children and no delete.
        /// </summary>
        public Type FormDevice { get { return typeof(Mr902New); } }
        public bool Multishow { get; private set; }
        public Type ClassType { get { return typeof(BSBGLEF); } }
        public bool ForceShow { get { return false; } }
        public Image NodeImage { get { return Resources.programming.ToBitmap(); } }
        public string NodeName { get { return "Программирование"; } }
        public INodeView[] ChildNodes { get { return new INodeView[0]; } }
        public bool Deletable { get { return false; } }
        /// <summary>
        /// Disposes the designer container when there is one, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer code that creates the file, print and page setup dialogs, routes PrintPage to
        /// printDocument_PrintPage and hooks the Load and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BSBGLEF));
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // printDocument
            // 
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog.Enabled = true;
            this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.printPreviewDialog.Visible = false;
            // 
            // BSBGLEF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 623);
            this.MaximizeBox = false;
            this.Name = "BSBGLEF";
            this.Text = "BSBGLEF";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BSBGLEF_FormClosing);
            this.Load += new System.EventHandler(this.BSBGLEF_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
