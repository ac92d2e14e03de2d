/*
 * Shows schematic sheets as tabs beside a block library, compiles them, and on pages joined to
 * program memory writes the program and then displays live program variables on the sheets.
 * Compile chooses the compiler by whether a page-number entity was joined, and keeps that
 * compiler's RAM-size and value-update methods as delegates. WriteProgram starts a chain driven by
 * write acknowledgements: page number, page data, next page or start word, then StartEmulation,
 * whose cyclic reads call ShowSignals on each completion. The chain shares _bin and _pageIndex,
 * and emulation uses the delegates left by the last Compile.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SchemeEditorSystem;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms.DevicePages;
using Unicon.Common.Connection;
using VELLATEC.MR771;
using VELLATEC.СompilationScheme.Compilers;

namespace VELLATEC.Forms
{
    /// <summary>
    /// Общая основа страниц логической программы: листы редактора схем (BSBGLTab) с библиотекой блоков
    /// устройства компилируются компилятором дискретной логики. С областями программы устройства страница
    /// хранит проект в файле (*.prj), пишет программу, после записи - слово запуска, затем эмулирует:
    /// читает переменные программы в цикле на схему. Без них - только компилирует листы и подаёт команды
    /// запуска и остановки логики. Программа в несколько страниц (WriteByPages) пишется по странице
    /// в 1024 слова и компилируется NewLogicCompiler. Лежит в 001, а не в редакторе схем (002): компилятор
    /// ссылается на 002.
    /// </summary>
    public class LogicProgramBaseForm : DevicePageForm
    {
        /// <summary>
        /// Passed to both compilers and to each schematic's XML read and write, so a project is
        /// saved and loaded under the same compiler name.
        /// </summary>
        private readonly string _compilerName;
        /// <summary>
        /// Every sheet operation walks this control's tab pages, keeping only the BSBGLTab ones.
        /// </summary>
        private readonly Crownwood.Magic.Controls.TabControl _filler;
        /// <summary>
        /// Stays null on compile-only pages; set by JoinProgram.
        /// </summary>
        private MemoryEntity<SourceProgramStruct> _sourceProgram;
        private MemoryEntity<StartStruct> _programStart;
        /// <summary>
        /// Set only by WriteByPages; when it is not null, Compile uses NewLogicCompiler and
        /// WriteProgram sends a page number before each page.
        /// </summary>
        private MemoryEntity<OneWordStruct> _programPage;
        /// <summary>
        /// The three signal delegates are set by JoinProgram and close over the signals entity; the
        /// buttons that reach them are added there too.
        /// </summary>
        private Action<int> _readSignals;
        private Func<ushort[]> _signalValues;
        private Action _stopSignals;
        /// <summary>
        /// Set by each Compile to methods of that compiler instance, so emulation reads and decodes
        /// variables for the program last compiled.
        /// </summary>
        private Func<int> _ramRequired;
        private Action<ushort[]> _updateValues;
        /// <summary>
        /// Программа последней компиляции и номер страницы её записи
        /// </summary>
        private ushort[] _bin;
        /// <summary>
        /// Zero-based page being written; WriteProgram resets it and SourceWritten advances it
        /// after each acknowledged page.
        /// </summary>
        private int _pageIndex;

        public LogicProgramBaseForm() { }

        /// <summary>
        /// The compile flag adds the Compile button; the program-writing constructor passes false
        /// because WriteProgram compiles on its own.
        /// </summary>
        private LogicProgramBaseForm(Device device, string compilerName, string blockLib, bool compile)
        {
            this._device = device;
            this._compilerName = compilerName;
            this._filler = new Crownwood.Magic.Controls.TabControl();
            this.SetContent(this._filler);
            LibraryBox library = new LibraryBox(blockLib, device.Info) { Dock = DockStyle.Left, Width = 200 };
            this.Controls.Add(library);
            library.BringToFront();
            // Windows Forms lays out docked controls by z-order, so raising the tab control after
            // the library puts it in front of the library.
            this._filler.BringToFront();
            this.AddButton("Новый лист", (s, e) => this.NewSheet());
            // The dialog's action runs only when the user confirms with OK.
            this.AddButton("Открыть проект", (s, e) => ShowFileDialog(new OpenFileDialog(), this.OpenProject));
            this.AddButton("Сохранить проект", (s, e) => ShowFileDialog(new SaveFileDialog(), this.SaveProject));
            this._filler.ClosePressed += (s, e) => this.CloseSheet();
            if (compile) this.AddButton("Компилировать", (s, e) => this.Compile());
            this.SetTitle();
        }

        /// <summary>
        /// Страница, которая только компилирует листы
        /// </summary>
        public LogicProgramBaseForm(Device device, string compilerName, string blockLib) : this(device, compilerName, blockLib, true) { }

        /// <summary>
        /// Страница, которая только компилирует листы; start и stop - команды запуска и остановки логики
        /// </summary>
        public LogicProgramBaseForm(Device device, string compilerName, string blockLib, MemoryEntity<OneWordStruct> start, MemoryEntity<OneWordStruct> stop)
            : this(device, compilerName, blockLib, true)
        {
            // Both buttons write 0xFF into a one-word command entity; the status text comes from
            // the write handlers registered below.
            this.AddButton("Запустить программу", (s, e) => Command(start));
            this.AddButton("Остановить программу", (s, e) => Command(stop));
            this.OnWrite(start, () => this._statusLabel.Text = "Выполнение свободно программируемой логики запущено", "Невозможно выполнить команду");
            this.OnWrite(stop, () => this._statusLabel.Text = "Выполнение свободно программируемой логики остановлено", "Невозможно выполнить команду");
            // Called from the constructor, so a derived override runs before the derived
            // constructor's own body and sees only fields set by initialisers or by base
            // constructors.
            this.JoinProgramAreas();
        }

        /// <summary>
        /// Страница устройства, у которого есть области программы, соединяет их здесь (WriteByPages)
        /// </summary>
        protected virtual void JoinProgramAreas() { }

        /// <summary>
        /// Страница, которая пишет программу в sourceProgram, слово запуска в programStart и читает переменные
        /// программы из programSignals
        /// </summary>
        public LogicProgramBaseForm(Device device, string compilerName, string blockLib, MemoryEntity<SourceProgramStruct> sourceProgram,
            MemoryEntity<StartStruct> programStart, MemoryEntity<ProgramSignalsStruct> programSignals)
            : this(device, compilerName, blockLib, false)
        {
            this.JoinProgram(sourceProgram, programStart, programSignals);
        }

        /// <summary>
        /// Программа пишется страницами по 1024 слова: номер страницы в programPage, затем страница в
        /// sourceProgram; после последней - слово запуска в programStart. Переменные - из programSignals.
        /// </summary>
        protected void WriteByPages(MemoryEntity<OneWordStruct> programPage, MemoryEntity<SourceProgramStruct> sourceProgram,
            MemoryEntity<StartStruct> programStart, MemoryEntity<LogicProgramSignals> programSignals)
        {
            // Registering the page-number write makes each acknowledged page number trigger the
            // data write for that page.
            this._programPage = programPage;
            this.OnWrite(programPage, this.WriteSource, "Ошибка обмена с устройством.");
            this.JoinProgram(sourceProgram, programStart, programSignals);
        }

        /// <summary>
        /// Generic so that both ProgramSignalsStruct and LogicProgramSignals can supply the
        /// variables.
        /// </summary>
        private void JoinProgram<T>(MemoryEntity<SourceProgramStruct> sourceProgram, MemoryEntity<StartStruct> programStart, MemoryEntity<T> programSignals)
            where T : StructBase
        {
            this._sourceProgram = sourceProgram;
            this._programStart = programStart;
            // The lambda reads Values when called, so it sees the array that _readSignals
            // replaces.
            this._signalValues = () => programSignals.Values;
            this._stopSignals = programSignals.RemoveStructQueries;
            this._readSignals = count =>
            {
                // Each emulation start sizes the read to the count it is given, passes 64 to
                // SetSlots with the entity's start address, and then reads in a cycle until
                // RemoveStructQueries.
                programSignals.Values = new ushort[count];
                programSignals.Slots = HelperFunctions.SetSlots(programSignals.Values, programSignals.StartAddress, 64);
                programSignals.LoadStructCycle();
            };
            this.AddButton("Записать в устройство", (s, e) => this.WriteProgram());
            this.AddButton("Остановить эмуляцию", (s, e) => this.StopEmulation());
            // An acknowledged page leads to SourceWritten and an acknowledged start word to
            // StartEmulation, which keeps the write order without a waiting loop.
            this.OnWrite(sourceProgram, this.SourceWritten, "Ошибка обмена с устройством.");
            this.OnWrite(programStart, this.StartEmulation, "Ошибка обмена с устройством.");
            // Each completed read of all variables refreshes the sheets through ShowSignals.
            Handler signalsOk = HandlerHelper.CreateReadArrayHandler(this, this.ShowSignals);
            programSignals.AllReadOk += signalsOk;
            // Closing the form stops the cyclic read and detaches the handler, so the entity no
            // longer calls into the closed form.
            this.FormClosed += (s, e) =>
            {
                programSignals.RemoveStructQueries();
                programSignals.AllReadOk -= signalsOk;
            };
        }

        /// <summary>
        /// Success runs done and failure puts fail in the status line; both handlers are removed
        /// when the form closes.
        /// </summary>
        private void OnWrite<T>(MemoryEntity<T> entity, Action done, string fail) where T : StructBase
        {
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, done);
            Handler failed = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = fail);
            entity.AllWriteOk += ok;
            entity.AllWriteFail += failed;
            this.FormClosed += (s, e) =>
            {
                entity.AllWriteOk -= ok;
                entity.AllWriteFail -= failed;
            };
        }

        private static void Command(MemoryEntity<OneWordStruct> command)
        {
            command.Value.Word = 0xFF;
            command.SaveStruct5();
        }

        private static void ShowFileDialog(FileDialog dialog, Action<string> action)
        {
            // Only *.prj files are offered.
            dialog.Filter = "prj файлы(*.prj)|*.prj";
            if (dialog.ShowDialog() == DialogResult.OK) action(dialog.FileName);
        }

        /// <summary>
        /// Returns the new tab so OpenProject can load the schematic into it; the new sheet becomes
        /// the selected one.
        /// </summary>
        private BSBGLTab AddSheet(string name, SheetFormat format)
        {
            BSBGLTab tab = new BSBGLTab();
            tab.InitializeBSBGLSheet(name, format, this._device, null);
            this._filler.TabPages.Add(tab);
            tab.Selected = true;
            return tab;
        }

        /// <summary>
        /// Кнопка закрытия на ярлыках закрывает выбранный лист
        /// </summary>
        private void CloseSheet()
        {
            // Does nothing when no tab is selected or the selected tab is not a sheet.
            if (!(this._filler.SelectedTab is BSBGLTab tab)) return;
            this._filler.TabPages.Remove(tab);
            // The sheet's blocks are removed from the lists before the tab is disposed.
            tab.RemoveDeletedBlocksFromLists();
            tab.Dispose();
        }

        private void NewSheet()
        {
            NewSchematicForm nameOfSchema = new NewSchematicForm(this._filler.TabPages);
            if (nameOfSchema.ShowDialog() != DialogResult.OK) return;
            this.AddSheet(nameOfSchema.NameOfSchema, nameOfSchema.SheetFormat);
        }

        /// <summary>
        /// Проект - элемент BSBGL_ProjectFile с элементом Source (имя листа) на каждый лист.
        /// </summary>
        public void SaveProject(string fileName)
        {
            // XmlTextWriter creates or overwrites the file and writes UTF-8 with indentation.
            using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8) { Formatting = Formatting.Indented })
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("BSBGL_ProjectFile");
                // Sheets are saved in tab order, which is the order OpenProject recreates them.
                foreach (BSBGLTab tab in this._filler.TabPages.OfType<BSBGLTab>())
                {
                    writer.WriteStartElement("Source");
                    writer.WriteAttributeString("name", tab.TabName);
                    // The schematic writes its own content inside its Source element.
                    tab.Schematic.WriteXml(writer, this._compilerName);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        public void OpenProject(string fileName)
        {
            // Existing sheets are dropped before loading, so opening replaces the project instead
            // of adding to it.
            this._filler.TabPages.Clear();
            // With no resolver, external resources named in the file are not fetched; whitespace
            // nodes are skipped.
            using (XmlTextReader reader = new XmlTextReader(fileName) { XmlResolver = null, WhitespaceHandling = WhitespaceHandling.None })
            {
                while (reader.Read())
                {
                    // Each Source start element becomes one sheet named by its name attribute;
                    // every other node is passed over.
                    if (reader.Name != "Source" || reader.NodeType != XmlNodeType.Element) continue;
                    // Sheets are always created with the ELHAM format, and the schematic reads its
                    // content from the reader's current position.
                    this.AddSheet(reader.GetAttribute("name"), SheetFormat.ELHAM).Schematic.ReadXml(reader, this._compilerName, true);
                }
            }
        }

        /// <summary>
        /// Проверяет листы и компилирует их; результат - в строке состояния
        /// </summary>
        public ushort[] Compile()
        {
            // A failed check returns null, which callers tell apart from an empty array meaning
            // the program does not fit.
            if (!Checking.Check(true, this._filler)) return null;
            BSBGLTab[] tabs = this._filler.TabPages.OfType<BSBGLTab>().ToArray();
            ushort[] bin;
            int size;
            // Without a page-number entity the single-area compiler is used; with it the paged
            // one, which also gets the converted device version.
            if (this._programPage == null)
            {
                Compiler compiler = new Compiler(this._compilerName);
                foreach (BSBGLTab tab in tabs) compiler.AddSource(tab.TabName, tab.Schematic);
                bin = compiler.Make();
                size = compiler.Binarysize;
                // Method groups bind to this compiler instance, so the next StartEmulation and
                // ShowSignals use the program just compiled.
                this._ramRequired = compiler.GetRamRequired;
                this._updateValues = compiler.DiskretUpdateVol;
            }
            else
            {
                NewLogicCompiler compiler = new NewLogicCompiler(this._compilerName);
                foreach (BSBGLTab tab in tabs) compiler.AddSource(tab.TabName, tab.Schematic);
                bin = compiler.Make(this._compilerName, Common.VersionConverter(this._device.DeviceVersion));
                size = compiler.Binarysize;
                this._ramRequired = compiler.GetRamRequired;
                this._updateValues = compiler.UpdateVol;
            }
            // An empty result means the program does not fit; otherwise the status shows
            // Binarysize in words.
            this._statusLabel.Text = bin.Length == 0 ? "Программа не помещается в устройство" : "Размер программы: " + size + " слов";
            return bin;
        }

        /// <summary>
        /// Компилирует листы и пишет программу в устройство; после записи - слово запуска (StartProgram).
        /// </summary>
        public void WriteProgram()
        {
            // Nothing happens unless the base page allows device exchange.
            if (!this.CanExchange) return;
            // Cyclic variable reads and the debug display stop before the new program is sent.
            this.StopEmulation();
            ushort[] bin = this.Compile();
            // The status line set by Compile stays as the message when checking fails or the
            // program is too large.
            if (bin == null || bin.Length == 0) return;
            this._bin = bin;
            this._pageIndex = 0;
            // Single-area pages send the program data at once; paged ones first send page number 0
            // and wait for its acknowledgement.
            if (this._programPage == null) this.WriteSource(); else this.WritePage();
            // The write runs in the background, so this message appears first and the acknowledge
            // handlers replace it.
            this._statusLabel.Text = "Запись логической программы в устройство.";
        }

        private void WritePage()
        {
            this._programPage.Value.Word = (ushort)this._pageIndex;
            this._programPage.SaveStruct();
        }

        /// <summary>
        /// Страница программы: 1024 слова с номера _pageIndex * 1024
        /// </summary>
        private void WriteSource()
        {
            // Page n covers words n*1024 to n*1024+1023 of _bin, so page 1 holds words 1024 to
            // 2047.
            ushort[] page = new ushort[1024];
            Array.Copy(this._bin, this._pageIndex * 1024, page, 0, 1024);
            // The page is turned into bytes by Common.TOBYTES before InitStruct.
            this._sourceProgram.Value.InitStruct(Common.TOBYTES(page, false));
            this._sourceProgram.SaveStruct();
        }

        /// <summary>
        /// После страницы - следующая, после последней - слово запуска
        /// </summary>
        private void SourceWritten()
        {
            // With a 3072-word program, page 0's acknowledgement sets the index to 1 and 1024 <
            // 3072 sends page 1; after page 2 the index is 3, 3072 is not less than 3072, and the
            // start word follows. A program of at most 1024 words goes straight to the start word.
            this._pageIndex++;
            if (this._pageIndex * 1024 < this._bin.Length) this.WritePage(); else this.StartProgram();
        }

        private void StartProgram()
        {
            // The start word is 0x00FF.
            this._programStart.Value.InitStruct(Common.TOBYTES(new ushort[] { 0x00FF }, false));
            this._programStart.SaveStruct5();
        }

        /// <summary>
        /// Переменные программы (столько слов, сколько требует последняя компиляция) читаются в цикле.
        /// </summary>
        private void StartEmulation()
        {
            this._statusLabel.Text = "Логическая программа записана. Эмулятор запущен.";
            foreach (BSBGLTab tab in this._filler.TabPages.OfType<BSBGLTab>())
            {
                // Every sheet enters debug mode before the first read is started.
                tab.Schematic.StartDebugMode();
            }
            // The read size is the RAM requirement reported by the last compile.
            this._readSignals(this._ramRequired());
        }

        private void ShowSignals()
        {
            // A copy of the read values goes to the compiler's update method, then each sheet is
            // redrawn.
            this._updateValues(this._signalValues().ToArray());
            foreach (BSBGLTab tab in this._filler.TabPages.OfType<BSBGLTab>())
            {
                tab.Schematic.RedrawSchematic();
            }
        }

        private void StopEmulation()
        {
            // Queries stop first, then each sheet leaves debug mode.
            this._stopSignals();
            foreach (BSBGLTab tab in this._filler.TabPages.OfType<BSBGLTab>())
            {
                tab.Schematic.StopDebugEvent();
            }
        }

        public override string NodeName => "Логическая программа";

        public override Image NodeImage => SYREDOR.Forms.Properties.Resources.programming.ToBitmap();
    }
}
