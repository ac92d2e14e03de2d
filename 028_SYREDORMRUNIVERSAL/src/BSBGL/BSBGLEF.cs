/*
 * Main part of the logic-program editor form for an MRUniversal device. The constructor wires
 * memory-entity events so that each device write triggers the next step. Load builds the tab
 * control, docking manager, status bar, tool strip, menu, output and library windows, and on fast
 * links reads the signature file. A program write runs SaveCompiledProject, then ProgramPageSaveOk
 * and ProgramStructWriteOk in turn for four 1024-word pages, then the start word, and then
 * ProgramStartOk, which writes the archive or starts signal polling. The rest covers .dcm and .prj
 * files, PDF export, printing, editing and compilation.
 */
namespace SYREDOR.MRUNIVERSAL.BSBGL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using SYREDOR.Devices;
    using SYREDOR.Devices.Structures;
    using SYREDOR.Devices.Structures.FreeLogicStructures;
    using SYREDOR.Forms;
    using SYREDOR.Interfaces;
    using Unicon.Common.Connection;
    using Crownwood.Magic.Common;
    using Crownwood.Magic.Controls;
    using Crownwood.Magic.Docking;
    using Crownwood.Magic.Menus;
    using SchemeEditorSystem;
    using SchemeEditorSystem.descriptors;
    using SchemeEditorSystem.ResourceLibs;
    using SYREDOR.Devices.MemoryEntityClasses;
    using SYREDOR.Devices.FileOperationsForFileSharing;
    using VELLATEC.MR771;
    using SYREDOR.MBServer;

    public partial class BSBGLEF : Form, IFormView, INodeView
    {
        #region Fields
        /// <summary>
        /// Start word written after the last program page. Its write result leads to ProgramStartOk
        /// or ProgramStartSaveFail.
        /// </summary>
        private readonly MemoryEntity<StartStruct> _startProgramStruct; //программа запуск программы   
        private readonly MemoryEntity<SourceProgramStruct> _currentSourceProgramStruct;
        private readonly MemoryEntity<LogicProgramSignals> _currentSignalsStruct;
        /// <summary>
        /// Trimmed signal names read from commonp.xml. Each successful read appends to the existing
        /// entries rather than replacing them.
        /// </summary>
        private readonly List<string> _signatures = new List<string>();
        private readonly MemoryEntity<OneWordStruct> _currentProgramPage;
        private MessageBoxForm _formCheck;
        /// <summary>
        /// Number of exchanges. It is the progress-bar maximum during the page write and the slot
        /// count passed to SetSlots for signal polling.
        /// </summary>
        private const int COUNT_EXCHANGES_PROGRAM = 64 ;
        /// <summary>
        /// Signature file on the device, read in BSBGLEF_Load and written by
        /// WriteSignaturesForConfig.
        /// </summary>
        private const string LIST_FILE_NAME = "commonp.xml";
        private OutputWindow _outputWindow;
        private Content _outputContent;
        private readonly MRUniversal _device;
        /// <summary>
        /// Driver for every file transfer here (commonp.xml, jlist.xml and logarch.zip), including
        /// closing files when the form closes.
        /// </summary>
        private readonly FileDriver _fileDriver;
        private DockingManager _manager;
        private NewLogicCompiler _compiller;
        /// <summary>
        /// Set when a program write or an emulation load starts, and cleared by OnStop. While it is
        /// false, signal reads are ignored and read failures print nothing.
        /// </summary>
        private bool _isOnSimulateMode;
        /// <summary>
        /// True only while the emulation load compiles, so CompileProject skips its size report and
        /// prompts.
        /// </summary>
        private bool _isCompileScheme = false;
        private LibraryBox _libraryWindow;
        private Content _libraryContent;
        private VisualStyle _style;
        private StatusBar _statusBar;
        private Crownwood.Magic.Controls.TabControl _filler;
        /// <summary>
        /// Packed project in the layout built by CompresseProject. It is filled once per write and
        /// reused for every archive write or retry.
        /// </summary>
        private ushort[] _compressedZip;//упакованный массив для записи в устройство
        /// <summary>
        /// Compiled program words from NewLogicCompiler.Make. ProgramPageSaveOk cuts it into
        /// 1024-word pages.
        /// </summary>
        private ushort[] _binFile;
        /// <summary>
        /// Current program page, from 0 to 3 while writing. It reaches 4 once all pages are done.
        /// </summary>
        private ushort _pageIndex;
        private ToolStrip _toolStrip;
        private MenuControl _mainMenu;
        /// <summary>
        /// Default names for the document and project save dialogs. They are overwritten with the
        /// dialog's file name after each dialog, even when it is cancelled.
        /// </summary>
        private string _docName;
        private string _projName;
        /// <summary>
        /// PDF export state: while _isSaveToPDF is set, printDocument_PrintPage draws the tab at
        /// _indexForSave instead of the selected tab.
        /// </summary>
        private int _indexForSave;
        private bool _isSaveToPDF;
        #endregion //Fields

        /// <summary>
        /// This constructor leaves _device and every readonly field unset and does not call
        /// InitializeComponent.
        /// </summary>
        public BSBGLEF()
        {
        }

        public BSBGLEF(MRUniversal device)
        {
            this._device = device;//устройство
            InitializeComponent();//инициализация компонентов
            this._device.InitDefaultList();
            #region initprops
            // The shared lists are rebuilt from defaults when they were never set, or when they
            // were built for a different Plant. The defaults are then also stored in this device's
            // DictionarySignatures, which BSBGLEF_Activated copies back on later activations.
            if (PropFormsStrings.MRUniversalSignals == null || PropFormsStrings.Info.Plant != this._device.Info.Plant)
            {
                PropFormsStrings.Info = device.Info;
                PropFormsStrings.MRUniversalSignals = PropFormsStrings.MRUniversalSignalsDefault();
                PropFormsStrings.MRSSLList = PropFormsStrings.MRSSLListDefault();
                this._device.DictionarySignatures.MRSSLList = PropFormsStrings.MRSSLListDefault();
                this._device.DictionarySignatures.MRUniversalSignals = PropFormsStrings.MRUniversalSignals;
            }
            InitForm();
            #endregion
            #region FirstDownloadInitSome
    
            this._currentSourceProgramStruct = this._device.SourceProgramStruct;
            this._startProgramStruct = this._device.ProgramStartStruct;
            this._currentSignalsStruct = this._device.ProgramSignalsStruct;
            this._currentProgramPage = this._device.ProgramPageStruct;
            // Once the page number has been written, ProgramPageSaveOk writes the matching
            // 1024-word slice of the program. A failed page-number write ends in ProgramSaveFail.
            this._currentProgramPage.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, this.ProgramPageSaveOk);
            this._currentProgramPage.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, this.ProgramSaveFail);

            // A full page write advances to the next page in ProgramStructWriteOk, and each
            // partial write steps the progress bar. A partial failure removes the struct's queued
            // queries before reporting.
            this._currentSourceProgramStruct.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, this.ProgramStructWriteOk);
            this._currentSourceProgramStruct.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, this.ProgramSaveFail);
            this._currentSourceProgramStruct.WriteOk += HandlerHelper.CreateHandler(this, this.ProgressbarPerformStep);
            this._currentSourceProgramStruct.WriteFail += HandlerHelper.CreateHandler(this, () =>
            {
                this._currentSourceProgramStruct.RemoveStructQueries();
                this.ProgramSaveFail();
            });
            // The file driver receives both the device and this form.
            this._fileDriver = new FileDriver(this._device, this);
            #endregion // FirstDownloadInitSome

            // The start word is written after the last page. Its success continues to the archive
            // write or to polling, and its failure reports and stops.
            this._startProgramStruct.AllWriteOk+= HandlerHelper.CreateReadArrayHandler(this, this.ProgramStartOk);
            this._startProgramStruct.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, this.ProgramStartSaveFail);
            this._device.StopSpl.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, () => MessageBox.Show("Выполнение свободно программируемой логики остановлено", "Останов СПЛ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk));
            this._device.StopSpl.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, () => MessageBox.Show("Невозможно выполнить команду", "", MessageBoxButtons.OK, MessageBoxIcon.Error));
            // A successful start command triggers a read of the logic state, whose handler below
            // shows the outcome.
            this._device.StartSpl.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, this._device.StateSpl.LoadStruct);
            this._device.StartSpl.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, () => MessageBox.Show("Невозможно выполнить команду", "", MessageBoxButtons.OK, MessageBoxIcon.Error));
            this._device.StateSpl.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, () =>
            {
                // An error is reported when bit 3 of word 0 is clear and any of bits 8 to 12 of
                // word 3 is set, as tested by Common.GetBit. For example, with bit 3 of word 0
                // clear and word 3 equal to 0x0100, bit 8 is set and "ERROR" is shown. Whenever
                // bit 3 of word 0 is set, the logic is reported as started.
                bool isError = !(Common.GetBit(this._device.StateSpl.Value.Values[0], 3))
                && (Common.GetBit(this._device.StateSpl.Value.Values[3], 8)
                || Common.GetBit(this._device.StateSpl.Value.Values[3], 9)
                || Common.GetBit(this._device.StateSpl.Value.Values[3], 10)
                || Common.GetBit(this._device.StateSpl.Value.Values[3], 11)
                || Common.GetBit(this._device.StateSpl.Value.Values[3], 12));
                if (isError)
                {
                    MessageBox.Show("Состояние логики: ОШИБКА", "Запуск логики", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show("Состояние логики: ЗАПУЩЕНА", "Запуск логики", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            });
            this._device.StateSpl.AllReadFail += HandlerHelper.CreateReadArrayHandler(this, () => MessageBox.Show("Невозможно прочитать состояние логики", "Запуск логики", MessageBoxButtons.OK, MessageBoxIcon.Error));
            // Every cyclic read of the program signals ends in one of these two handlers until the
            // struct's queries are removed.
            this._currentSignalsStruct.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, this.ProgramSignalsLoadOk);
            this._currentSignalsStruct.AllReadFail += HandlerHelper.CreateReadArrayHandler(this, this.ProgramSignalsLoadFail);
            this._docName = "Документ";
            this._projName = "Проект";
        }
        #region SomeFomMethods

        /// <summary>
        /// Инициализация формы
        /// </summary>
        private void InitForm()
        {
            // The compiler is created for this device type. The _formCheck created here is used by
            // the write and emulation paths, and OpenFromDeviceBtnClick replaces it with a new
            // one.
            this._style = VisualStyle.IDE;
            this._compiller = new NewLogicCompiler(this._device.DeviceType);
            this._formCheck = new MessageBoxForm();
        }
        /// <summary>
        /// Обработка закрытия формы
        /// </summary>
        private void BSBGLEF_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This device's journal and alarm entries are removed first, which matches the Add
            // calls in BSBGLEF_Load, so a later form for the same device can add them again.
            PropFormsStrings.JournalDictionary.Remove(this._device);
            PropFormsStrings.AlarmDictionary.Remove(this._device);
            // The save question appears only when tabs exist, and this handler never cancels the
            // closing itself.
            if (this._filler.TabPages.Count != 0)
            {
                if (MessageBox.Show("Сохранить текущий проект на диске ?", "Закрытие проекта", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.SaveProjectDoc();
                }
            }
            // Signal polling is stopped before the device is asked to close its files.
            // OnClosedFiles reports only a failure.
            this._currentSignalsStruct.RemoveStructQueries();
            this._fileDriver.CloseAll(this.OnClosedFiles);
        }
        
        
        /// <summary>
        /// Увеличение шкалы прогресс бара
        /// </summary>
        private void ProgressbarPerformStep()
        {
            this._formCheck.ProgramExchangeOk();
        }
        
        private void OnClosedFiles(bool res, string message)
        {
            if (!res) MessageBox.Show("Не удалось закрыть открытые файлы в устройстве. " + message);
        }


        #endregion //SomeFomMethods
        #region Load

        /// <summary>
        /// Загрузка формы
        /// </summary>
        private void BSBGLEF_Load(object sender, EventArgs e)
        {
            // The tab control is built here rather than in the designer. Double-clicking a tab
            // renames it, and its close button runs OnFileClose.
            this._filler = new Crownwood.Magic.Controls.TabControl()
            {
                Appearance = Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument,
                Dock = DockStyle.Fill,
                Style = this._style,
                IDEPixelBorder = true
            };
            this.Controls.Add(this._filler);
            this._filler.DoubleClick += this.RenameTab;
            this._filler.ClosePressed += this.OnFileClose;

            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // The tab control is the docking manager's inner control, and the status bar becomes
            // the outer control only after the status bar, tool strip and menu have been added to
            // the form.
            this._manager = new DockingManager(this, this._style)
            {
                InnerControl = this._filler
            };

            //Строка состояния
            this._statusBar = new StatusBar();
            this._statusBar.Dock = DockStyle.Bottom;
            this._statusBar.ShowPanels = true;
            StatusBarPanel panel = new StatusBarPanel { AutoSize = StatusBarPanelAutoSize.Spring };
            this._statusBar.Panels.Add(panel);
            this.Controls.Add(this._statusBar);

            //Кнопки
            this._toolStrip = this.CreateToolStrip();

            this.Controls.Add(this._toolStrip);

            //Создание меню
            this._mainMenu = this.CreateMenus();
            this.Controls.Add(this._mainMenu);

            this._manager.OuterControl = this._statusBar;

            this.CreateOutputWindow();
            this.CreateLibraryWindow();

            // A fixed 800 by 600 size replaces the designer's client size.
            this.Width = 800;
            this.Height = 600;

            // Default journal and alarm lists for this device, replaced later by SetLists when the
            // lists are read from the device.
            PropFormsStrings.JournalDictionary.Add(_device, PropFormsStrings.GetNewJournalList());
            PropFormsStrings.AlarmDictionary.Add(_device, PropFormsStrings.GetNewAlarmList());
            #region GotSignals
            // Here both a connection and connection mode are required, whereas the toolbar actions
            // accept either one.
            if (!_device.IsConnect || !_device.DeviceDlgInfo.IsConnectionMode)
            {
                return;
            }
            // ModbusOnTcp only shows a notice, ModbusTcp reads commonp.xml, and RTU reads it only
            // at 921600 baud or more.
            switch (_device.MB.ModbusType)
            {
                case ModbusType.ModbusOnTcp:
                    new InfoForm(SYREDOR.Forms.Message.SoftSignalNotGot767NoFblock).Show();
                    break;
                case ModbusType.ModbusTcp:
                    OutMessage("Чтение подписей сигналов");
                    this._fileDriver.ReadFile(this.SignaturesListRead, LIST_FILE_NAME);
                    break;
                case ModbusType.ModbusRtu:
                    if (this._device.MB.BaudeRate >= 921600)
                    {
                        OutMessage("Чтение подписей сигналов");
                        this._fileDriver.ReadFile(this.SignaturesListRead, LIST_FILE_NAME);
                    }
                    else
                    {
                        new InfoForm(SYREDOR.Forms.Message.SoftSignalNotGotAsuTP).Show();
                    }
                    break;
            }
            #endregion
        }
        #endregion //Load
        /// <summary>
        /// The logic program archive file on the device, written, read and deleted by the write,
        /// read and emulation chains.
        /// </summary>
        private const string ARH_NAME = "logarch.zip";
        /// <summary>
        /// Driver message for a missing file, compared as text.
        /// </summary>
        private const string FILE_NOT_FOUND = "Файл не найден";
        
        private void SignaturesListRead(byte[] readBytes, string mes)
        {
            try
            {
                // Success requires non-empty bytes and the exact success text. The file is decoded
                // as windows-1251 and deserialized with XmlSerializer, using the root name that
                // FileDriver.DeviceType gives for this device type.
                if (readBytes != null && readBytes.Length != 0 && mes == "Операция успешно выполнена")
                {
                    using (StreamReader xmlFile = new StreamReader(new MemoryStream(readBytes), Encoding.GetEncoding("windows-1251")))
                    {
                        using (XmlTextReader reader = new XmlTextReader(xmlFile))
                        {
                            XmlRootAttribute deviceSignals = new XmlRootAttribute(this._fileDriver.DeviceType(this._device.DeviceType));
                            XmlSerializer serializer = new XmlSerializer(typeof(ListsOfConfigurations), deviceSignals);
                            ListsOfConfigurations listsOfConfigurations =
                                (ListsOfConfigurations)serializer.Deserialize(reader);
                            this._signatures.AddRange(listsOfConfigurations.SignalsList.MessagesList);
                            // Trimming runs over the whole list, so entries from earlier reads are
                            // trimmed again.
                            for (int i = 0; i < this._signatures.Count; i++)
                            {
                                var str = this._signatures[i].Trim();
                                this._signatures[i] = str;
                            }
                            // The shared lists are rebuilt from the untrimmed messages, not from
                            // _signatures.
                            PropFormsStrings.MRSSLList = PropFormsStrings.MRSSLListSignatures(listsOfConfigurations.SignalsList.MessagesList);
                            PropFormsStrings.MRUniversalSignals = PropFormsStrings.MRUniversalSignalsSignatures(this._device.Info, listsOfConfigurations.SignalsList.MessagesList);
                            // Kept in the device too, which BSBGLEF_Activated restores them from.
                            this._device.DictionarySignatures.MRSSLList = PropFormsStrings.MRSSLList;
                            this._device.DictionarySignatures.MRUniversalSignals = PropFormsStrings.MRUniversalSignals;
                            OutMessage("Подписи сигналов успешно прочитаны");
                        }
                    }
                }
                else if (mes == FILE_NOT_FOUND)
                {
                    OutMessage("Файла с подписями сигналов не найден. Список будет сформирован по умолчанию");
                }
                else
                {
                    // Any other driver message is thrown as an exception so the catch reports it,
                    // together with the message text, and the default lists stay in use.
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                OutMessage("Ошибка чтения подписей сигналов. "+mes+". Список будет сформирован по умолчанию");
            }
        }
        #region Title



        /// <summary>
        /// Установка параметров документа
        /// </summary>
        protected void DefineContentState(Content c)
        {
            // Both docked windows get a caption bar and a close button.
            c.CaptionBar = true;
            c.CloseButton = true;
        }
        #endregion //Title
        /// <summary>
        /// после записи шаблонов
        /// </summary>
        private void ProgramPageSaveOk()
        {
            try
            {
                // Runs after the device accepts a page number. It copies words from _pageIndex ×
                // 1024 to _pageIndex × 1024 + 1023 of _binFile into a new source struct and writes
                // it. For example, page 2 copies words 2048 to 3071. Any exception is swallowed:
                // if _binFile is shorter than the slice, ConstrainedCopy throws and the chain ends
                // without a message.
                if (this._pageIndex < 4)
                {
                    SourceProgramStruct temp = new SourceProgramStruct();
                    ushort[] temparray = new ushort[1024];
                    Array.ConstrainedCopy(this._binFile, this._pageIndex * 1024, temparray, 0, 1024);
                    temp.InitStruct(Common.TOBYTES(temparray, false));
                    this._currentSourceProgramStruct.Value = temp;
                    this._currentSourceProgramStruct.SaveStruct();
                }
            }
            catch (Exception)
            {
            }
        }

        private void ProgramSaveFail()
        {
            // The failure is shown in both the output window and _formCheck, and OnStop then
            // clears emulation state and polling.
            OutMessage("Ошибка записи логической программы в устройство.");
            this._formCheck.Fail = true;
            this._formCheck.ShowResultMessage("Ошибка записи логической программы в устройство.");
            this.OnStop();
        }
        /// <summary>
        /// После записи каждой страницы
        /// </summary>
        private void ProgramStructWriteOk()
        {
            // Four pages make 4096 words. After page 3 the index becomes 4, and the start word is
            // written instead of another page number.
            this._pageIndex++;
            if (this._pageIndex < 4)
            {
                ushort[] temp = new ushort[] { this._pageIndex };
                OneWordStruct pageStruct = new OneWordStruct();
                pageStruct.InitStruct(Common.TOBYTES(temp, false));
                this._currentProgramPage.Value = pageStruct;
                this._currentProgramPage.SaveStruct();
            }
            else//Записали все
            {
                this._formCheck.ShowMessage("Логическая программа сохранена успешно.");
                ushort[] temp = new ushort[1];
                // A single word 0x00FF is written with SaveStruct5, the same value and call the
                // start and stop buttons use on their structs.
                temp[0] = 0x00FF;
                StartStruct temp4 = new StartStruct();
                temp4.InitStruct(Common.TOBYTES(temp, false));
                this._startProgramStruct.Value = temp4;
                this._startProgramStruct.SaveStruct5();
            }
        }
        /// <summary>
        /// после сохранения программы
        /// </summary>
        private void ProgramStartOk()
        {
            // On fast links the archive is written next, and OnFileWriten starts polling when it
            // succeeds. Slow RTU skips the archive and starts polling at once. ModbusOnTcp goes no
            // further.
            switch (this._device.MB.ModbusType)
            {
                case ModbusType.ModbusOnTcp:
                    break;
                case ModbusType.ModbusTcp:
                    this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                    this._formCheck.ShowMessage("Сохранение архива логической программы в устройство.\r\n");
                    byte[] saveBytes = Common.TOBYTES(this._compressedZip, false);
                    this._fileDriver.WriteFile(this.OnFileWriten, saveBytes, ARH_NAME);
                    break;
                case ModbusType.ModbusRtu:
                    if (this._device.MB.BaudeRate >= 921600)
                    {
                        this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                        this._formCheck.ShowMessage("Сохранение архива логической программы в устройство.\r\n");
                        byte[] bytes = Common.TOBYTES(this._compressedZip, false);
                        this._fileDriver.WriteFile(this.OnFileWriten, bytes, ARH_NAME);
                    }
                    else
                    {
                        this.StartLoadCurrentSignals();
                    }
                    break;
            }
        }
        /// <summary>
        /// Ошибка при записи программы
        /// </summary>
        private void ProgramStartSaveFail()
        {
            OutMessage("Ошибка запуска программы.");
            this._formCheck.Fail = true;
            this._formCheck.ShowResultMessage("Ошибка запуска программы.");
            this.OnStop();
        }
        /// <summary>
        /// Запуск переменных
        /// </summary>
        private void StartLoadCurrentSignals()
        {
            //++это должно быть в конце всех записей, начала чтения переменных++
            LogicProgramSignals temp = new LogicProgramSignals(this._compiller.GetRamRequired());
            // The value array is sized by the compiler's GetRamRequired, so it reflects the last
            // compile. Slots are built by SetSlots over these values from 0x4100 with
            // COUNT_EXCHANGES_PROGRAM. Cyclic loading then runs until RemoveStructQueries is
            // called, in OnStop or on form closing.
            this._currentSignalsStruct.Value = temp;
            this._currentSignalsStruct.Values = temp.Values;
            this._currentSignalsStruct.Slots = HelperFunctions.SetSlots(temp.Values, 0x4100, COUNT_EXCHANGES_PROGRAM);
            this._currentSignalsStruct.LoadStructCycle();
            // After a successful archive write this message follows the one OnFileWriten has
            // already shown.
            this._formCheck.ShowResultMessage("Логическая программа записана. Эмулятор запущен.");
        }
        /// <summary>
        /// Ошибка чтения переменных
        /// </summary>
        private void ProgramSignalsLoadFail()
        {
            // Each failed read stops the debug display on every tab. It leaves _isOnSimulateMode
            // and the polling unchanged, so later successful reads still update the display.
            foreach (BSBGLTab bsbglSchematic in this._filler.TabPages)
            {
                bsbglSchematic.Schematic.StopDebugEvent();
            }
            if (this._isOnSimulateMode)
            {
                OutMessage("Ошибка загрузки переменных.");
            }
        }
        /// <summary>
        /// Успешное чтение переменных
        /// </summary>
        private void ProgramSignalsLoadOk()
        {
            // Reads count only in simulate mode. The read words update the compiler's variable
            // values, and then every tab is redrawn. An exception shows a message box, which can
            // happen again on each polling cycle.
            if (this._isOnSimulateMode)
            {
                try
                {
                    this._compiller.UpdateVol(this._currentSignalsStruct.Values);
                    foreach (BSBGLTab bsbglSchematic in this._filler.TabPages)
                    {
                        bsbglSchematic.Schematic.RedrawBack();
                        bsbglSchematic.Schematic.RedrawSchematic();
                    }
                    this.OutMessage("Переменные обновлены.");
                }
                catch (Exception)
                {
                    MessageBox.Show("В процессе работы в режиме отладки логики возникла ошибка");
                }
            }
        }
        #region Редактор
        /// <summary>
        /// Вывод сообщения в окно вывода
        /// </summary>
        /// <param name="str">Сообщение</param>
        private void OutMessage(string str)
        {
            // The output window is created in BSBGLEF_Load, so messages can only be written after
            // the form has loaded.
            this._outputWindow.AddMessage(str + "\r\n");
        }
        /// <summary>
        /// Окно вывода
        /// </summary>
        private void CreateOutputWindow()
        {
            this._outputWindow = new OutputWindow();
            this._outputContent = this._manager.Contents.Add(this._outputWindow, "Сообщения");
            this.DefineContentState(this._outputContent);
            this._manager.AddContentWithState(this._outputContent, State.DockBottom);
        }
        /// <summary>
        /// Библиотека элементов
        /// </summary>
        private void CreateLibraryWindow()
        {
            // The block library is built from the BlockLib resource and the device info, and
            // docked on the right with a width of 230.
            this._libraryWindow = new LibraryBox(Properties.Resources.BlockLib, this._device.Info);
            this._libraryContent = this._manager.Contents.Add(this._libraryWindow, "Библиотека");
            this._libraryContent.DisplaySize = new Size(230, 1000);
            this.DefineContentState(this._libraryContent);
            this._manager.AddContentWithState(this._libraryContent, State.DockRight);
        }
        /// <summary>
        /// Панель иструментов
        /// </summary>
        protected ToolStrip CreateToolStrip()
        {
            // Nine separators are made. The last three, indexes 6 to 8, get a 20-pixel left margin
            // that sets apart the device write, emulation, device start/stop and check groups.
            List<ToolStripSeparator> _separator = new List<ToolStripSeparator>();
            for (int i = 0; i < 9; i++)
            {
                ToolStripSeparator t = new ToolStripSeparator
                {
                    Name = "toolStripSeparator" + i.ToString(),
                    Size = new Size(6, 25)
                };
                if (i >= 6)
                    t.Margin = new Padding(20, 0, 0, 0);
                _separator.Add(t);
            }

            ToolStrip ts = new ToolStrip();
            ToolStripButton newButton = new ToolStripButton();
            ToolStripButton openButton = new ToolStripButton();
            ToolStripButton openProjButton = new ToolStripButton();
            ToolStripButton saveButton = new ToolStripButton();
            ToolStripButton saveProjButton = new ToolStripButton();
            ToolStripButton printButton = new ToolStripButton();
            ToolStripButton undoButton = new ToolStripButton();
            ToolStripButton redoButton = new ToolStripButton();
            ToolStripButton cut = new ToolStripButton();
            ToolStripButton copy = new ToolStripButton();
            ToolStripButton paste = new ToolStripButton();
            ToolStripButton loadAndCompil = new ToolStripButton();
            ToolStripButton compilToDeviceButton = new ToolStripButton();
            ToolStripButton startEmulBtn = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Properties.Resources.startemul,
                ImageTransparentColor = Color.Magenta,
                Size = new Size(23, 22),
                Text = "Запустить эмуляцию СПЛ"
            };
            startEmulBtn.Click += this.StartSplEmulBtnClick;
            ToolStripButton openFromDeviceBtn = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Properties.Resources.openfromdevice,
                ImageTransparentColor = Color.Magenta,
                Size = new Size(23, 22),
                Text = "Загрузить архив логической программы из устройства"
            };
            openFromDeviceBtn.Click += this.OpenFromDeviceBtnClick;
            ToolStripButton startLogicProgram = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Properties.Resources.go,
                ImageTransparentColor = Color.Magenta,
                Size = new Size(23, 22),
                Text = "Запустить СПЛ в устройстве"
            };
            startLogicProgram.Click += this.StartLogicProgram;
            ToolStripButton stopLogicProgram = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Properties.Resources.stop1,
                ImageTransparentColor = Color.Magenta,
                Size = new Size(23, 22),
                Text = "Остановить выполнение СПЛ в устройстве"
            };
            stopLogicProgram.Click += this.StopLogicProgram;
            ToolStripButton compileOfflineButton = new ToolStripButton();
            ToolStripButton changeSize = new ToolStripButton();
            ts.Items.Add(newButton);
            ts.Items.Add(_separator[0]);
            ts.Items.Add(openButton);
            ts.Items.Add(openProjButton);
            ts.Items.Add(_separator[1]);
            ts.Items.Add(saveButton);
            ts.Items.Add(saveProjButton);
            ts.Items.Add(_separator[2]);
            ts.Items.Add(printButton);
            ts.Items.Add(_separator[3]);
            //Undo Redo
            ts.Items.Add(undoButton);
            ts.Items.Add(redoButton);
            ts.Items.Add(_separator[4]);
            //Cut Copy Paste
            ts.Items.Add(cut);
            ts.Items.Add(copy);
            ts.Items.Add(paste);
            ts.Items.Add(_separator[5]);
            //Запись в устройство и загрузка из устройства
            ts.Items.Add(loadAndCompil);
            ts.Items.Add(openFromDeviceBtn);
            ts.Items.Add(_separator[6]);
            //Эмуляция
            ts.Items.Add(startEmulBtn);
            ts.Items.Add(compilToDeviceButton);
            ts.Items.Add(_separator[7]);
            //Запуск и останов СПЛ в устройстве
            ts.Items.Add(startLogicProgram);
            ts.Items.Add(stopLogicProgram);
            ts.Items.Add(_separator[8]);
            //Проверка заполнения и размер схемы
            ts.Items.Add(compileOfflineButton);
            ts.Items.Add(changeSize);
            //Общее
            ts.Location = new System.Drawing.Point(0, 0);
            ts.Name = "MainToolStrip";
            ts.Size = new Size(816, 25);
            ts.TabIndex = 0;
            ts.Text = "toolStrip1";
            //
            newButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            newButton.Image = Properties.Resources.filenew;
            newButton.ImageTransparentColor = Color.Magenta;
            newButton.Name = "newToolStripButton";
            newButton.Size = new Size(23, 22);
            newButton.Text = "Новая схема";
            newButton.Click += this.OnFileNew;
            //
            openButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            openButton.Image = Properties.Resources.fileopen;
            openButton.ImageTransparentColor = Color.Magenta;
            openButton.Name = "openToolStripButton";
            openButton.Size = new Size(23, 22);
            openButton.Text = "Открыть документ";
            openButton.Click += this.OnFileOpen;
            //
            openProjButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            openProjButton.Image = Properties.Resources.fileopenproject;
            openProjButton.ImageTransparentColor = Color.Magenta;
            openProjButton.Name = "openProjToolStripButton";
            openProjButton.Size = new Size(23, 22);
            openProjButton.Text = "Открыть проект";
            openProjButton.Click += this.OnFileOpenProject;
            //
            saveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            saveButton.Image = Properties.Resources.filesave;
            saveButton.ImageTransparentColor = Color.Magenta;
            saveButton.Name = "saveToolStripButton";
            saveButton.Size = new Size(23, 22);
            saveButton.Text = "Сохранить документ";
            saveButton.Click += this.OnFileSave;
            //
            saveProjButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            saveProjButton.Image = Properties.Resources.filesaveproject;
            saveProjButton.ImageTransparentColor = Color.Magenta;
            saveProjButton.Name = "saveProjToolStripButton";
            saveProjButton.Size = new Size(23, 22);
            saveProjButton.Text = "Сохранить проект";
            saveProjButton.Click += this.OnFileSaveProject;
            //
            printButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            printButton.Image = Properties.Resources.print;
            printButton.ImageTransparentColor = Color.Magenta;
            printButton.Name = "printToolStripButton";
            printButton.Size = new Size(23, 22);
            printButton.Text = "Печать";
            printButton.Click += this.printToolStripButton_Click;
            //
            undoButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            undoButton.Image = Properties.Resources.undo;
            undoButton.ImageTransparentColor = Color.Magenta;
            undoButton.Name = "undoToolStripButton";
            undoButton.Size = new Size(23, 22);
            undoButton.Text = "Отмена";
            undoButton.Click += this.OnUndo;
            //
            redoButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            redoButton.Image = Properties.Resources.redo;
            redoButton.ImageTransparentColor = Color.Magenta;
            redoButton.Name = "redoToolStripButton";
            redoButton.Size = new Size(23, 22);
            redoButton.Text = "Восстановить отмененое";
            redoButton.Click += this.OnRedo;
            //
            cut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cut.Image = Properties.Resources.cut;
            cut.ImageTransparentColor = Color.Magenta;
            cut.Name = "cutToolStripButton";
            cut.Size = new Size(23, 22);
            cut.Text = "Вырезать";
            cut.Click += this.OnEditCut;
            //
            copy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            copy.Image = Properties.Resources.copy;
            copy.ImageTransparentColor = Color.Magenta;
            copy.Name = "copyToolStripButton";
            copy.Size = new Size(23, 22);
            copy.Text = "Копировать";
            copy.Click += this.OnEditCopy;
            //
            paste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            paste.Image = Properties.Resources.paste;
            paste.ImageTransparentColor = Color.Magenta;
            paste.Name = "pasteToolStripButton";
            paste.Size = new Size(23, 22);
            paste.Text = "Вставить";
            paste.Click += this.OnEditPaste;
            //
            loadAndCompil.DisplayStyle = ToolStripItemDisplayStyle.Image;
            loadAndCompil.Image = Properties.Resources.compileanddownload;
            loadAndCompil.ImageTransparentColor = Color.Magenta;
            loadAndCompil.Name = "CompilToolStripButton";
            loadAndCompil.Size = new Size(23, 22);
            loadAndCompil.Text = "Загрузить логическую программу и архив в устройство. Запустить эмулятор";
            loadAndCompil.Click += this.StartWriteToDeviceMainArchive;
            //
            compilToDeviceButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            compilToDeviceButton.Image = Properties.Resources.stop;
            compilToDeviceButton.ImageTransparentColor = Color.Magenta;
            compilToDeviceButton.Name = "CompilToDeviceToolStripButton";
            compilToDeviceButton.Size = new Size(23, 22);
            compilToDeviceButton.Text = "Остановка эмуляции";
            compilToDeviceButton.Click += this.OnStop;
            //
            compileOfflineButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // The calculator resource is converted with ToBitmap, as the node image is, before
            // being used as a button image.
            compileOfflineButton.Image = Properties.Resources.calculator.ToBitmap();
            compileOfflineButton.ImageTransparentColor = Color.Magenta;
            compileOfflineButton.Name = "CompilOfflineToolStripButton";
            compileOfflineButton.Size = new Size(23, 22);
            compileOfflineButton.Text = "Проверка заполнения схемы";
            compileOfflineButton.Click += this.OnCompileOffline;
            //
            changeSize.DisplayStyle = ToolStripItemDisplayStyle.Image;
            changeSize.Image = Properties.Resources.resize1;
            changeSize.Size = new Size(23, 22);
            changeSize.Text = "Изменить размер схемы";
            changeSize.Click += this.ChangeShemeSize;

            return ts;
        }
        /// <summary>
        /// Создание меню
        /// </summary>
        protected MenuControl CreateMenus()
        {
            // Three top-level menus share their handlers with the tool strip. The Edit menu has
            // copy and paste but no cut.
            MenuControl mainMenu = new MenuControl()
            {
                Style = this._style,
                MultiLine = false
            };

            MenuCommand menuFile = new MenuCommand("&Файл");
            MenuCommand menuEdit = new MenuCommand("Правка");
            MenuCommand menuView = new MenuCommand("Вид");
            //
            mainMenu.MenuCommands.AddRange(new MenuCommand[] { menuFile, menuEdit, menuView });
            //
            MenuCommand menuFileNew = new MenuCommand("Новый", this.OnFileNew);
            MenuCommand menuFileOpen = new MenuCommand("Открыть документ", this.OnFileOpen);
            MenuCommand menuFileOpenProject = new MenuCommand("Открыть проект", this.OnFileOpenProject);
            MenuCommand menuFileClose = new MenuCommand("Закрыть документ", this.OnFileClose);
            MenuCommand menuFileCloseProject = new MenuCommand("Закрыть проект", this.OnFileCloseProject);
            MenuCommand menuFileSave = new MenuCommand("Сохранить документ", this.OnFileSave);
            MenuCommand menuFileSaveToPDF = new MenuCommand("Сохранить схемы в PDF", this.OnFileSaveToPDF);
            MenuCommand menuFileSaveProject = new MenuCommand("Сохранить проект", this.OnFileSaveProject);
            //
            menuFile.MenuCommands.AddRange(
                new MenuCommand[]
                    {
                        menuFileNew, menuFileOpen, menuFileOpenProject, menuFileClose, menuFileCloseProject,
                        menuFileSave, menuFileSaveToPDF, menuFileSaveProject
                    });
            //
            MenuCommand menuEditCopy = new MenuCommand("Копировать", this.OnEditCopy);
            MenuCommand menuEditPaste = new MenuCommand("Вставить", this.OnEditPaste);
            //
            menuEdit.MenuCommands.AddRange(
                new MenuCommand[]
                    {
                       menuEditCopy, menuEditPaste
                    });
            //
            MenuCommand menuViewTools = new MenuCommand("Библиотека", this.OnViewToolWindow);
            //
            menuView.MenuCommands.AddRange(
                new MenuCommand[] { menuViewTools });
            //
            mainMenu.Dock = DockStyle.Top;
            return mainMenu;
        }
       
        protected void OnFileNew(object sender, EventArgs e)
        {
            // The dialog gets the existing tabs. The new tab takes the chosen name and sheet
            // format, is added as selected and receives focus.
            NewSchematicForm nameOfSchema = new NewSchematicForm(this._filler.TabPages);
            nameOfSchema.ShowDialog();
            if (DialogResult.OK != nameOfSchema.DialogResult) return;
            //
            BSBGLTab newBsbglTab = new BSBGLTab();
            newBsbglTab.InitializeBSBGLSheet(nameOfSchema.NameOfSchema, nameOfSchema.SheetFormat, this._device, this._manager);
            newBsbglTab.Selected = true;
            this._filler.TabPages.Add(newBsbglTab);
            this.OutMessage("Создан новый лист схемы: " + nameOfSchema.NameOfSchema);
            newBsbglTab.Schematic.Focus();
        }

        /// <summary>
        /// Запускает свободно программируемую логику в устройстве
        /// </summary>
        private void StartLogicProgram(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (MessageBox.Show("Запустить свободно программируемую логику в устройстве?", "Запуск СПЛ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Bit 3341 (0xD0D) is set only after the user confirms, through StartSpl so that its
                // result handlers fire.
                this._device.StartSpl.Value.Word = 0xFF;
                this._device.StartSpl.SaveStruct5();
            }
        }

        /// <summary>
        /// Принудительно останавливает свободно программируемую логику в устройстве
        /// </summary>
        private void StopLogicProgram(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (MessageBox.Show("Остановить свободно программируемую логику в устройстве? ВНИМАНИЕ! Это может привести к выводу из работы важных функций устройства", "Останов СПЛ", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // Bit 3340 (0xD0C) is set through StopSpl; local emulation state is left as it is.
                this._device.StopSpl.Value.Word = 0xFF;
                this._device.StopSpl.SaveStruct5();
            }
        }
        
        /// <summary>
        /// Печать и предпросмотр схемы
        /// </summary>
        private void printToolStripButton_Click(object sender, EventArgs e)
        {
            BSBGLTab tP = this._filler.SelectedTab as BSBGLTab;
            if (tP != null)
            {
                // Orientation follows the selected tab's schematic, and the same print document
                // serves preview, printing and PDF export.
                this.printDocument.DefaultPageSettings.Landscape = tP.Schematic.IsLandscape;
                this.printPreviewDialog.Document = this.printDocument;
                ToolStripButton printButton = new ToolStripButton()
                {
                    Image = Properties.Resources.print,
                    DisplayStyle = ToolStripItemDisplayStyle.Image,
                    ImageTransparentColor = Color.Magenta
                };
                // The preview's first tool strip item is replaced by a button that opens the
                // printer dialog before printing. The strip is found by its type: Mono's preview
                // has a ToolBar instead, whose own print button is then kept. Each call removes
                // item 0, so only one replacement button remains.
                printButton.Click += this.SelectPrinterAfterPreview;
                //
                ToolStrip previewStrip = this.printPreviewDialog.Controls.OfType<ToolStrip>().FirstOrDefault();
                if (previewStrip != null)
                {
                    previewStrip.Items.RemoveAt(0);
                    previewStrip.Items.Insert(0, printButton);
                }
                this.printPreviewDialog.ShowDialog();
            }
        }

         private void SelectPrinterAfterPreview(object sender, EventArgs e)
        {
            // Cancelling the printer dialog prints nothing. Otherwise the chosen printer settings
            // are applied, the job is named after the selected tab's title, and Print raises
            // printDocument_PrintPage.
            if (this.printDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            this.printDocument.PrinterSettings = this.printDialog.PrinterSettings;
            this.printDocument.DocumentName = "Схема программирования - " + this._filler.SelectedTab.Title;
            this.printDocument.Print();
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (this._filler.SelectedTab is BSBGLTab)
            {
                // The selected tab must be a BSBGLTab even during PDF export, when the tab at
                // _indexForSave is drawn instead. The zoom fits the schematic to the page width: a
                // page 850 wide and a schematic SizeX of 1700 give a zoom of 0.5. HasMorePages
                // stays at its default false, so each print job has one page.
                BSBGLTab selectedTab = this._isSaveToPDF ? (BSBGLTab)this._filler.TabPages[this._indexForSave] : (BSBGLTab)this._filler.SelectedTab;
                var zoom = (float)e.PageBounds.Width / selectedTab.Schematic.SizeX;
                selectedTab.Schematic.DrawIntoGraphic(e.Graphics, zoom);
            }
        }


        /// <summary>
        /// Отменяет последнее действие
        /// </summary>
        protected void OnUndo(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab is BSBGLTab)
            {
                BSBGLTab selectedTab = (BSBGLTab)this._filler.SelectedTab;
                selectedTab.Schematic.Undo();
            }
        }
        /// <summary>
        /// Повтор последнего действия
        /// </summary>
        protected void OnRedo(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab is BSBGLTab)
            {
                BSBGLTab selectedTab = (BSBGLTab)this._filler.SelectedTab;
                selectedTab.Schematic.Redo();
            }
        }
        /// <summary>
        /// Вырезать
        /// </summary>
        protected void OnEditCut(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab is BSBGLTab)
            {
                BSBGLTab selectedTab = (BSBGLTab)this._filler.SelectedTab;
                // Cut copies the selection to XML and then deletes it.
                selectedTab.Schematic.CopyFromXML();
                selectedTab.Schematic.DeleteEvent();
            }
        }
        /// <summary>
        /// Скопировать
        /// </summary>
        protected void OnEditCopy(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab is BSBGLTab)
            {
                BSBGLTab selectedTab = (BSBGLTab)this._filler.SelectedTab;
                selectedTab.Schematic.CopyFromXML();
            }
        }
        /// <summary>
        /// Вставить
        /// </summary>
        protected void OnEditPaste(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab is BSBGLTab)
            {
                BSBGLTab selectedTab = (BSBGLTab)this._filler.SelectedTab;
                selectedTab.Schematic.PasteFromXML(2);
            }
        }
        /// <summary>
        /// Открыть документ
        /// </summary>
        protected void OnFileOpen(object sender, EventArgs e)
       { 
            this.openFileDialog.Filter = "dcm файлы(*.dcm)|*.dcm";
            this.openFileDialog.FileName = "Документ";
            if (DialogResult.OK != this.openFileDialog.ShowDialog()) return;
            //
            BSBGLTab tempschema = new BSBGLTab {Selected = true};
            // The tab is first named by the full file path, and UpdateTitle replaces the title
            // after a successful read.
            tempschema.InitializeBSBGLSheet(this.openFileDialog.FileName, SheetFormat.New, this._device, this._manager);
            using (var reader = new XmlTextReader(this.openFileDialog.FileName))
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // The two reads move past the XML declaration onto the BSBGL_DocFile root, which
                // is how SaveDocument writes the file.
                reader.Read();
                reader.Read();
                // If ReadXml returns false, the tab is dropped and nothing is added.
                if (tempschema.Schematic.ReadXml(reader, this._device.DeviceType, false))
                {
                    tempschema.UpdateTitle();
                }
                else
                {
                    return;
                }
            }
            // The check covers the existing tabs plus the new one, and the new tab is added after
            // it.
            List<BSBGLTab> list = new List<BSBGLTab>(this._filler.TabPages.Cast<BSBGLTab>()) {tempschema};
            if (this.CheckOutputs(list))
            {
                tempschema.UpdateLists();
                this._filler.TabPages.Add(tempschema);
            }
        }

        private bool CheckOutputs(List<BSBGLTab> tabs)
        {
            // Collects block descriptions whose userData has an "inOutType" entry. Two
            // descriptions form a pair when both inOutType and TypeElem are equal and TypeElem is
            // "out", "journal" or "journalA". The second of each pair is removed, so it is not
            // reported again. For three "out" blocks A, B and C with the same value, the pairs are
            // A and B, then A and C. A warning lists the pairs, and the method returns true in
            // every case.
            List<BlockDesc> channels = new List<BlockDesc>();
            foreach (BSBGLTab tab in tabs)
            {
                channels.AddRange(tab.Schematic.BlockManager.GetBlockList().Select(b => b.GetDescription()).Where(bd => bd.userData.ContainsKey("inOutType")));
            }
            List<BlockDesc[]> doubles = new List<BlockDesc[]>();
            int total = channels.Count;
            for (int i = 0; i < total; i++)
            {
                for (int j = 0; j < total; j++)
                {
                    // The same description is skipped by reference.
                    if (channels[i] == channels[j])
                        continue;
                    if (channels[i].userData["inOutType"] == channels[j].userData["inOutType"] && (channels[i].TypeElem == channels[j].TypeElem) &&
                        ((channels[i].TypeElem == "out" || channels[i].TypeElem == "journal") || channels[i].TypeElem == "journalA"))
                    {
                        doubles.Add(new [] { channels[i], channels[j] });
                        channels.Remove(channels[j]);
                        total--;
                        j--;
                    }
                }
            }
            if (doubles.Count != 0)
            {
                string str = string.Empty;
                for (int i = 0; i < doubles.Count; i++)
                {
                    str += (i == doubles.Count - 1) ? $"{doubles[i][0].name} и {doubles[i][1].name}" : $"{doubles[i][0].name} и {doubles[i][1].name}, ";
                }
                MessageBox.Show($"Следующие выходные элементы имеют одинаковые значения ССЛ: {str}. Это может привести к некорректной работе логической программы! Измените значение ССЛ на не занятое другим элементом.", "ВНИМАНИЕ!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return true;
        }
        /// <summary>
        /// Открыть проект
        /// </summary>
        protected void OnFileOpenProject(object sender, EventArgs e)
        {
            // The file is chosen before anything is closed. With tabs open, Yes clears them only
            // after a successful save, No clears them, and Cancel or a failed save keeps them.
            // Tabs from the file are collected first and added together, so if any sheet fails to
            // read, none are added, although the old tabs may already be gone.
            this.openFileDialog.Filter = "prj файлы(*.prj)|*.prj";
            this.openFileDialog.FileName = "Проект";
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (this._filler.SelectedTab != null)
                {
                    switch (MessageBox.Show("Сохранить текущий проект на диске ?", "Закрытие проекта",
                                            MessageBoxButtons.YesNoCancel))
                    {
                        case DialogResult.Yes:
                            if (this.SaveProjectDoc())
                            {
                                this._filler.TabPages.Clear();
                            }
                            else
                            {
                                return;
                            }
                            break;
                        case DialogResult.No:
                            this._filler.TabPages.Clear();
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }

                using (XmlTextReader reader = new XmlTextReader(this.openFileDialog.FileName))
                {
                    List<BSBGLTab> newTabs = new List<BSBGLTab>();
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    while (reader.Read())
                    {
                        if (reader.Name == "Source")
                        {
                            string tempName = reader.GetAttribute("name");
                            var schema = new BSBGLTab();
                            schema.InitializeBSBGLSheet(tempName, SheetFormat.New, this._device, this._manager);
                            schema.Selected = true;
                            if (schema.Schematic.ReadXml(reader, this._device.DeviceType, true))
                            {
                                schema.UpdateTitle();
                                newTabs.Add(schema);
                                schema.UpdateLists();
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    this.OutMessage("Загружен проект.");
                    this._filler.TabPages.AddRange(newTabs.ToArray());
                }
            }
        }
        /// <summary>
        /// Закрыть документ
        /// </summary>
        protected void OnFileClose(object sender, EventArgs e)
        {
            // Also runs from the tab close button. With Yes, the tab is removed only when
            // SaveDocument returns true. The removed tab is disposed after it leaves the control.
            if (this._filler.SelectedTab == null) return;
            switch (MessageBox.Show("Сохранить документ на диске ?", "Закрытие документа", MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Yes:
                    if (this.SaveDocument())
                    {
                        BSBGLTab removeTabPage = (BSBGLTab)this._filler.SelectedTab;
                        this._filler.TabPages.Remove(removeTabPage);
                        removeTabPage.Dispose();
                    }
                    break;
                case DialogResult.No:
                    BSBGLTab a = (BSBGLTab)this._filler.SelectedTab;
                    this._filler.TabPages.Remove(a);
                    a.Dispose();
                    break;
                case DialogResult.Cancel:
                    break;
            }
        }
        /// <summary>
        /// Закрыть проект
        /// </summary>
        private void OnFileCloseProject(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab != null)
            {
                this.FileCloseProject();
            }
        }
        private DialogResult FileCloseProject()
        {
            // Returns the user's choice, except that Yes with a failed save returns Cancel.
            // OpenFromDeviceBtnClick relies on that to stop. Tabs are disposed before the
            // collection is cleared.
            switch (MessageBox.Show("Сохранить проект на диске ?", "Закрытие проекта", MessageBoxButtons.YesNoCancel))
            {

                case DialogResult.Yes:
                    if (!this.SaveProjectDoc()) return DialogResult.Cancel;
                    foreach (BSBGLTab tabSource in this._filler.TabPages)
                    {
                        tabSource.Dispose();
                    }
                    this._filler.TabPages.Clear();
                    return DialogResult.Yes;

                case DialogResult.No:
                    foreach (BSBGLTab tabSource in this._filler.TabPages)
                    {
                        tabSource.Dispose();
                    }
                    this._filler.TabPages.Clear();
                    return DialogResult.No;

                case DialogResult.Cancel:
                    return DialogResult.Cancel;
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Сохранить документ
        /// </summary>
        protected void OnFileSave(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab == null)
            {
                MessageBox.Show("Проект пуст", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else this.SaveDocument();
        }
        /// <summary>
        /// Сохранить схемы в PDF
        /// </summary>
        protected void OnFileSaveToPDF(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab == null)
            {
                MessageBox.Show("Проект пуст", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                this.OutMessage("Сохранение файлов");
                this.SaveDocumentToPDF();
            }
        }
        /// <summary>
        /// Сохранить проект
        /// </summary>
        protected void OnFileSaveProject(object sender, EventArgs e)
        {
            if (this._filler.SelectedTab == null)
            {
                MessageBox.Show("Проект пуст", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else this.SaveProjectDoc();
        }
        /// <summary>
        /// Отображение библиотеки
        /// </summary>
        protected void OnViewToolWindow(object sender, EventArgs e)
        {
            this._manager.ShowContent(this._libraryContent);
        }

        private void OnCompileOffline(object sender, EventArgs e)
        {
            this.CompileProjectOffline();
        }

        private void ChangeShemeSize(object sender, EventArgs e)
        {
            // Only tabs marked Selected are resized, and any exception is shown in an error box.
            if (this._filler.TabPages.Count == 0) return;
            try
            {
                foreach (BSBGLTab tabL in this._filler.TabPages)
                {
                    if (tabL.Selected)
                        tabL.Schematic.ChangeShemeSize();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Ошибка изменения размера", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static double myRound(double x, int precision)
        {
            // The cast to int truncates toward zero. For example, myRound(12.37, 1) computes
            // 123.7, truncates it to 123 and returns 12.3.
            return (int)(x * Math.Pow(10, precision)) / Math.Pow(10, precision);
        }

        private void CompileProjectOffline()
        {
            // Compiles without writing anything. The fill percentage is Binarysize × 100 / 2047: a
            // Binarysize of 1024 gives about 50.02, shown as 50%. Above 95% a warning is shown and
            // OnStop runs. Otherwise an empty binary shows an error and the percentage is still
            // reported.
            if (this._filler.TabPages.Count == 0) return;
            this._compiller.ResetCompiller();
            try
            {
                foreach (BSBGLTab newtab in this._filler.TabPages)
                {
                    this._compiller.AddSource(newtab.TabName, newtab.Schematic);
                    this.OutMessage("Компиляция схемы: " + newtab.TabName);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Ошибка компиляции", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.OnStop();
                return;
            }
            this._binFile = this._compiller.Make(this._device.DeviceType, Common.VersionConverter(this._device.DeviceVersion));
            double size = this._compiller.Binarysize * 100f / 2047f;
            string mesg = "Пpоцент заполнения схемы: " + myRound(size, 1) + "%.";
            this.OutMessage("Пpоцент заполнения схемы: " + myRound(size, 1) + "%.");

            if (size > 95)
            {
                MessageBox.Show(mesg + "\nПревышен критический объем логики (95%)!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.OnStop();
            }
            else
            {
                if (this._binFile.Length == 0)
                {
                    MessageBox.Show("Бинарный файл логической программы нулевой !", "Ошибка компиляции", MessageBoxButtons.OK);
                }
                MessageBox.Show(mesg, "Результат компиляции схемы", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        protected bool CompileProject()
        {
            // Returns false when there are no tabs, when a source fails to compile, or when Make
            // throws.
            if (this._filler.TabPages.Count == 0) return false;
            this._compiller.ResetCompiller();
            try
            {
                foreach (BSBGLTab newtab in this._filler.TabPages)
                {
                    this._compiller.AddSource(newtab.TabName, newtab.Schematic);
                    this.OutMessage("Компиляция схемы: " + newtab.TabName);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Ошибка компиляции", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Debug mode is switched on in every tab before Make and stays on even if the method
            // later returns false.
            foreach (BSBGLTab bsbglSchematic in this._filler.TabPages)
            {
                bsbglSchematic.Schematic.StartDebugMode();
            }
            try
            {
                this._binFile = this._compiller.Make(this._device.DeviceType, Common.VersionConverter(this._device.DeviceVersion));
            }
            catch (Exception)
            {
                return false;
            }
            // During a normal write: above 95% a Yes/No question lets the user write anyway, while
            // No also runs OnStop. An empty binary fails. Otherwise an OK/Cancel confirmation
            // decides the result.
            if (!this._isCompileScheme)
            {
                double size = this._compiller.Binarysize * 100f / 2047f;
                string mesg = "Пpоцент заполнения схемы: " + myRound(size, 1) + "%.";
                this.OutMessage("Пpоцент заполнения схемы: " + myRound(size, 1) + "%.");

                if (size > 95)
                {
                    DialogResult dr = MessageBox.Show(mesg + "\nПревышен критический объем логики (95%)!\n Хотите записать логику в устройство?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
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
                if (this._binFile.Length == 0)
                {
                    MessageBox.Show("Бинарный файл логической программы нулевой !", "Ошибка компиляции", MessageBoxButtons.OK);
                    return false;
                }
                if (MessageBox.Show(mesg + "\nХотите записать логику в устройство?", "Загрузка логической программы в устройство", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return false;
            }
            return true;
        }
        private void SaveCompiledProject()
        {
            // Starts the page chain by writing page number 0. ProgramPageSaveOk continues it when
            // the device accepts the number. The method returns at once, and the rest of the write
            // runs in the event handlers, while the progress bar counts COUNT_EXCHANGES_PROGRAM
            // steps from WriteOk.
            foreach (BSBGLTab bsbglSchematic in this._filler.TabPages)
            {
                bsbglSchematic.Schematic.StartDebugMode();
            }
            this._pageIndex = 0;
            ushort[] temp = new ushort[] { this._pageIndex };
            OneWordStruct pageStruct = new OneWordStruct();
            pageStruct.InitStruct(Common.TOBYTES(temp, false));
            this._currentProgramPage.Value = pageStruct;
            this._currentProgramPage.SaveStruct();
            this._isOnSimulateMode = true;
            this._formCheck.SetProgressBarStyle(ProgressBarStyle.Blocks);
            this._formCheck.SetMaxProgramBar(COUNT_EXCHANGES_PROGRAM);
            this._formCheck.ShowMessage("Сохранение логической программы в устройство.\n\r");
        }
        /// <summary>
        /// остановка отладки
        /// </summary>
        private void OnStop(object sender, EventArgs e)
        {
            this.OnStop();
        }

        private void OnStop()
        {
            // Clears simulate mode, removes signal polling and stops the debug display on every
            // tab. Logic running in the device is not touched.
            this._isOnSimulateMode = false;
            this._currentSignalsStruct.RemoveStructQueries();
            foreach (BSBGLTab bsbglSchematic in this._filler.TabPages)
            {
                bsbglSchematic.Schematic.StopDebugEvent();
            }
        }
        /// <summary>
        ///  Сохранение документа в PDF
        /// </summary>
        private void SaveDocumentToPDF()
        {
            // Each file is written by printing to file with PrintToFile and PrintFileName set on
            // the print document's printer settings. A single tab is saved through a local save
            // dialog, named after its title. With several tabs, SavePdfListForm chooses the tabs
            // and folder, and each chosen index is printed to Title.pdf in that folder, with
            // _indexForSave telling printDocument_PrintPage which tab to draw.
            this._isSaveToPDF = true;
            if (this._filler.TabPages.Count == 1)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                BSBGLTab tP = this._filler.SelectedTab as BSBGLTab;
                sfd.FileName = tP.Title;
                sfd.Filter = "PDF files (*.pdf)|*.pdf";
                this.saveFileDialog.RestoreDirectory = true;
                switch (sfd.ShowDialog())
                {
                    case DialogResult.OK:
                        this.printDocument.PrinterSettings.PrinterName = "Microsoft Print to PDF";
                        this.printDocument.PrinterSettings.PrintToFile = true;
                        this.printDocument.PrinterSettings.PrintFileName = sfd.FileName;
                        this.printDocument.DefaultPageSettings.Landscape = tP.Schematic.IsLandscape;
                        this.printDocument.Print();
                        this._isSaveToPDF = false;
                        this._indexForSave = 0;
                        this.OutMessage("Сохранение завершено.");
                        MessageBox.Show("Сохранение завершено!", "Внимание!", MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                        break;
                    case DialogResult.Cancel:
                        this.OutMessage("Сохранение отменено.");
                        break;
                    default:
                        this.OutMessage("Ошибка сохранения");
                        MessageBox.Show("Ошибка сохранения!", "Ошибка!", MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        break;
                }
            }
            else
            {
                this._isSaveToPDF = true;
                SavePdfListForm save = new SavePdfListForm(this._filler.TabPages) {Name = "Сохранение в PDF"};
                switch (save.ShowDialog())
                {
                    case DialogResult.OK:
                        for (int i = 0; i < this._filler.TabPages.Count; i++)
                        {
                            if (save.Indexes.Any(elem => elem == i))
                            {
                                BSBGLTab tP = this._filler.TabPages[i] as BSBGLTab;
                                this.printDocument.PrinterSettings.PrinterName = "Microsoft Print to PDF";
                                this.printDocument.PrinterSettings.PrintToFile = true;
                                this.printDocument.PrinterSettings.PrintFileName = Path.Combine(save.Path,
                                    this._filler.TabPages[i].Title + ".pdf");
                                this.printDocument.DefaultPageSettings.Landscape = tP.Schematic.IsLandscape;
                                this._indexForSave = i;
                                this.printDocument.Print();
                            }
                        }
                        this._indexForSave = 0;
                        this._isSaveToPDF = false;
                        this.OutMessage("Сохранение завершено.");
                        MessageBox.Show("Сохранение завершено!", "Внимание!", MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                        break;
                    default:
                        this.OutMessage("Сохранение отменено.");
                        break;
                }
            }
            // The flag is cleared on every path, including cancel.
            this._isSaveToPDF = false;
        }
        /// <summary>
        /// Сохранение документа
        /// </summary>
        /// <returns></returns>
        private bool SaveDocument()
        {

            // Saves only the selected tab, under the root BSBGL_DocFile. The XML is built in
            // memory and written in one FileStream call, with the buffer sized to the document.
            // _docName takes the dialog's file name even when the dialog is cancelled.
            if (!Checking.Check(false, this._filler, this._device.Info)) return false;

            this.saveFileDialog.Filter = "dcm файлы(*.dcm)|*.dcm";
            this.saveFileDialog.FileName = this._docName;

            DialogResult result = this.saveFileDialog.ShowDialog();
            this._docName = this.saveFileDialog.FileName;
            if (result == DialogResult.OK)
            {
                MemoryStream stream = new MemoryStream();

                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("BSBGL_DocFile");
                if (this._filler.SelectedTab is BSBGLTab)
                {
                    BSBGLTab selectedTab = this._filler.SelectedTab as BSBGLTab;
                    selectedTab.Schematic.WriteXml(writer, this._device.DeviceType);
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
                byte[] doc = stream.ToArray();
                stream.Close();

                FileStream file = new FileStream(this.saveFileDialog.FileName, FileMode.Create, FileAccess.Write,
                                                 FileShare.None, doc.Length, false);
                file.Write(doc, 0, doc.Length);
                file.Close();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Сохранение проекта
        /// </summary>
        /// <returns></returns>
        private bool SaveProjectDoc()
        {
            // Uses the same layout as MakeBinFromXml, except that WriteXml gets the device type.
            // Returns false when the check fails or the dialog is cancelled, and callers use that
            // result to decide whether to clear their tabs.
            if (!Checking.Check(true, this._filler, this._device.Info)) return false;
            this.saveFileDialog.Filter = "prj файлы(*.prj)|*.prj";
            this.saveFileDialog.FileName = this._projName;

            DialogResult result = this.saveFileDialog.ShowDialog();
            this._projName = this.saveFileDialog.FileName;
            if (result != DialogResult.OK) return false;
            MemoryStream stream = new MemoryStream();

            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("BSBGL_ProjectFile");
            foreach (BSBGLTab tabsource in this._filler.TabPages)
            {
                writer.WriteStartElement("Source");
                writer.WriteAttributeString("name", tabsource.TabName);
                tabsource.Schematic.WriteXml(writer, this._device.DeviceType);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            byte[] doc = stream.ToArray();
            stream.Close();
            FileStream file = new FileStream(this.saveFileDialog.FileName, FileMode.Create, FileAccess.Write,
                                             FileShare.None, doc.Length, false);
            file.Write(doc, 0, doc.Length);
            file.Close();
            return true;
        }

        private void SetLists(byte[] readBytes)
        {
            // The file is decoded as windows-1251. MR771 uses the "MR771" root and every other
            // type "MR76X", the same roots WriteSignalsAjSj writes. Both lists are cleared and
            // refilled in place. If parsing fails, both are reset to the defaults from
            // GetNewJournalList and GetNewAlarmList.
            using (StreamReader xmlFile = new StreamReader(new MemoryStream(readBytes), Encoding.GetEncoding("windows-1251")))
            {
                using (XmlTextReader reader = new XmlTextReader(xmlFile))
                {
                    switch (_device.DeviceType)
                    {
                        case "MR771":
                            try
                            {
                                ListsOfJournals listsOfJournals = new ListsOfJournals("MR771");
                                listsOfJournals.XmlFromFile(reader);
                                PropFormsStrings.JournalDictionary[_device].Clear();
                                PropFormsStrings.JournalDictionary[_device].AddRange(listsOfJournals.SysJournal.MessagesList);
                                PropFormsStrings.AlarmDictionary[_device].Clear();
                                PropFormsStrings.AlarmDictionary[_device].AddRange(listsOfJournals.AlarmJournal.MessagesList);
                            }
                            catch (Exception)
                            {
                                PropFormsStrings.JournalDictionary[_device].Clear();
                                PropFormsStrings.JournalDictionary[_device].AddRange(PropFormsStrings.GetNewJournalList());
                                PropFormsStrings.AlarmDictionary[_device].Clear();
                                PropFormsStrings.AlarmDictionary[_device].AddRange(PropFormsStrings.GetNewAlarmList());
                            }
                            break;
                        default:
                            try
                            {
                                ListsOfJournals listsOfJournals = new ListsOfJournals("MR76X");
                                listsOfJournals.XmlFromFile(reader);
                                PropFormsStrings.JournalDictionary[_device].Clear();
                                PropFormsStrings.JournalDictionary[_device].AddRange(listsOfJournals.SysJournal.MessagesList);
                                PropFormsStrings.AlarmDictionary[_device].Clear();
                                PropFormsStrings.AlarmDictionary[_device].AddRange(listsOfJournals.AlarmJournal.MessagesList);
                            }
                            catch (Exception)
                            {
                                PropFormsStrings.JournalDictionary[_device].Clear();
                                PropFormsStrings.JournalDictionary[_device].AddRange(PropFormsStrings.GetNewJournalList());
                                PropFormsStrings.AlarmDictionary[_device].Clear();
                                PropFormsStrings.AlarmDictionary[_device].AddRange(PropFormsStrings.GetNewAlarmList());
                            }
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
