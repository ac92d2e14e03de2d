using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Crownwood.Magic.Common;
using Crownwood.Magic.Docking;
using SchemeEditorSystem;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Interfaces;
using Unicon.Common.Connection;
using VELLATEC.СompilationScheme.Compilers;
using TabControl = Crownwood.Magic.Controls.TabControl;

namespace SYREDOR.MR550.BSBGL
{
    /// <summary>
    /// Программирование логики МР550 в редакторе схем: листы схемы, проект в файле (*.prj), запись
    /// программы (1024 слова, компилятор дискретной логики) и её запуск в устройстве, затем эмуляция -
    /// циклическое чтение переменных программы на схему.
    /// </summary>
    public class BSBGLEF : Form, IFormView, INodeView
    {
        private const string DEVICE_NAME = "MR550";
        private readonly Mr550Device _device;
        private readonly DockingManager _manager;
        private readonly TabControl _filler;
        private readonly OutputWindow _outputWindow;
        private readonly Compiler _compiler;

        public BSBGLEF() { }

        public BSBGLEF(Mr550Device device)
        {
            this._device = device;
            this._outputWindow = new OutputWindow();
            this._compiler = new Compiler(DEVICE_NAME);
            this.Text = this.NodeName;
            this.ClientSize = new Size(800, 600);
            this._filler = new TabControl { Appearance = TabControl.VisualAppearance.MultiDocument, Dock = DockStyle.Fill, Style = VisualStyle.IDE };
            this.Controls.Add(this._filler);
            ToolStrip tools = new ToolStrip { Dock = DockStyle.Top };
            tools.Items.Add("Новый лист", null, (s, e) => this.NewSheet());
            tools.Items.Add("Открыть проект", null, (s, e) => this.ShowFileDialog(new OpenFileDialog(), this.OpenProject));
            tools.Items.Add("Сохранить проект", null, (s, e) => this.ShowFileDialog(new SaveFileDialog(), this.SaveProject));
            tools.Items.Add("Записать в устройство", null, (s, e) => this.WriteProgram());
            tools.Items.Add("Остановить эмуляцию", null, (s, e) => this.StopEmulation());
            this.Controls.Add(tools);
            this._manager = new DockingManager(this, VisualStyle.IDE) { InnerControl = this._filler, OuterControl = tools };
            this._manager.AddContentWithState(this._manager.Contents.Add(this._outputWindow, "Сообщения"), State.DockBottom);
            this._manager.AddContentWithState(this._manager.Contents.Add(new LibraryBox(AssemblyResources.Resources.BlockLib, device.Info), "Библиотека"), State.DockRight);

            Handler programOk = HandlerHelper.CreateReadArrayHandler(this, this.StartProgram);
            Handler startOk = HandlerHelper.CreateReadArrayHandler(this, this.StartEmulation);
            Handler signalsOk = HandlerHelper.CreateReadArrayHandler(this, this.ShowSignals);
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, () => this.OutMessage("Ошибка обмена с устройством."));
            device.SourceProgramStruct.AllWriteOk += programOk;
            device.SourceProgramStruct.AllWriteFail += fail;
            device.ProgramStartStruct.AllWriteOk += startOk;
            device.ProgramStartStruct.AllWriteFail += fail;
            device.ProgramSignalsStruct.AllReadOk += signalsOk;
            this.FormClosed += (s, e) =>
            {
                device.ProgramSignalsStruct.RemoveStructQueries();
                device.SourceProgramStruct.AllWriteOk -= programOk;
                device.SourceProgramStruct.AllWriteFail -= fail;
                device.ProgramStartStruct.AllWriteOk -= startOk;
                device.ProgramStartStruct.AllWriteFail -= fail;
                device.ProgramSignalsStruct.AllReadOk -= signalsOk;
            };
        }

        private void OutMessage(string message) => this._outputWindow.AddMessage(message + "\r\n");

        private void ShowFileDialog(FileDialog dialog, Action<string> action)
        {
            dialog.Filter = "prj файлы(*.prj)|*.prj";
            if (dialog.ShowDialog() == DialogResult.OK) action(dialog.FileName);
        }

        private BSBGLTab AddSheet(string name)
        {
            BSBGLTab tab = new BSBGLTab();
            tab.InitializeBSBGLSheet(name, SheetFormat.ELHAM, this._device, this._manager);
            this._filler.TabPages.Add(tab);
            tab.Selected = true;
            return tab;
        }

        private void NewSheet()
        {
            NewSchematicForm form = new NewSchematicForm(this._filler.TabPages);
            if (form.ShowDialog() != DialogResult.OK) return;
            this.AddSheet(form.NameOfSchema);
            this.OutMessage("Создан новый лист схемы: " + form.NameOfSchema);
        }

        /// <summary>
        /// Проект - элемент BSBGL_ProjectFile с элементом Source (имя листа) на каждый лист.
        /// </summary>
        public void SaveProject(string fileName)
        {
            using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8) { Formatting = Formatting.Indented })
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("BSBGL_ProjectFile");
                foreach (BSBGLTab tab in this._filler.TabPages)
                {
                    writer.WriteStartElement("Source");
                    writer.WriteAttributeString("name", tab.TabName);
                    tab.Schematic.WriteXml(writer, DEVICE_NAME);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        public void OpenProject(string fileName)
        {
            this._filler.TabPages.Clear();
            using (XmlTextReader reader = new XmlTextReader(fileName) { XmlResolver = null, WhitespaceHandling = WhitespaceHandling.None })
            {
                while (reader.Read())
                {
                    if (reader.Name != "Source" || reader.NodeType != XmlNodeType.Element) continue;
                    this.AddSheet(reader.GetAttribute("name")).Schematic.ReadXml(reader, DEVICE_NAME, true);
                }
            }
        }

        /// <summary>
        /// Компилирует листы и пишет программу в устройство; после записи - слово запуска (StartProgram).
        /// </summary>
        public void WriteProgram()
        {
            if (!(this._device.IsConnect || this._device.DeviceDlgInfo.IsConnectionMode) || !Checking.Check(true, this._filler)) return;
            this.StopEmulation();
            this._compiler.ResetCompiller();
            foreach (BSBGLTab tab in this._filler.TabPages)
            {
                this._compiler.AddSource(tab.TabName, tab.Schematic);
            }
            ushort[] bin = this._compiler.Make();
            if (bin.Length == 0)
            {
                this.OutMessage("Программа не помещается в память устройства.");
                return;
            }
            this._device.SourceProgramStruct.Value.InitStruct(Common.TOBYTES(bin, false));
            this._device.SourceProgramStruct.SaveStruct();
            this.OutMessage("Запись логической программы в устройство.");
        }

        private void StartProgram()
        {
            this._device.ProgramStartStruct.Value.InitStruct(Common.TOBYTES(new ushort[] { 0x00FF }, false));
            this._device.ProgramStartStruct.SaveStruct5();
        }

        /// <summary>
        /// Переменные программы (столько слов, сколько требует последняя компиляция) читаются в цикле.
        /// </summary>
        private void StartEmulation()
        {
            this.OutMessage("Логическая программа записана. Эмулятор запущен.");
            MemoryEntity<ProgramSignalsStruct> signals = this._device.ProgramSignalsStruct;
            signals.Values = new ushort[this._compiler.GetRamRequired()];
            signals.Slots = HelperFunctions.SetSlots(signals.Values, signals.StartAddress, 64);
            foreach (BSBGLTab tab in this._filler.TabPages)
            {
                tab.Schematic.StartDebugMode();
            }
            signals.LoadStructCycle();
        }

        private void ShowSignals()
        {
            this._compiler.DiskretUpdateVol(this._device.ProgramSignalsStruct.Values.ToArray());
            foreach (BSBGLTab tab in this._filler.TabPages)
            {
                tab.Schematic.RedrawSchematic();
            }
        }

        private void StopEmulation()
        {
            this._device.ProgramSignalsStruct.RemoveStructQueries();
            foreach (BSBGLTab tab in this._filler.TabPages)
            {
                tab.Schematic.StopDebugEvent();
            }
        }

        public Type FormDevice => typeof(Mr550Device);
        public bool Multishow => false;
        public Type ClassType => typeof(BSBGLEF);
        public bool ForceShow => false;
        public Image NodeImage => AssemblyResources.Resources.programming.ToBitmap();
        public string NodeName => "Программирование";
        public INodeView[] ChildNodes => new INodeView[0];
        public bool Deletable => false;
    }
}
