using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SchemeEditorSystem;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using VELLATEC.СompilationScheme.Compilers;
using Unicon.Common.Connection;

namespace SYREDOR.MR7LDP.BSBGL
{
    /// <summary>
    /// Логическая программа МР801LDP: листы схемы (BSBGLTab) компилируются в программу устройства;
    /// программа запускается и останавливается командами 0x0D0D и 0x0D0C. The device names its program
    /// entities (page word 0x4000, source 0x4300, start 0x0E00), but no line of the first commit shows
    /// how the program is paged into them, so the page does not write the program itself.
    /// </summary>
    public class BSBGLEF : DevicePageForm
    {
        private readonly Crownwood.Magic.Controls.TabControl _filler;

        public BSBGLEF() { }

        public BSBGLEF(Mr7LDP device)
        {
            this._device = device;
            this._filler = new Crownwood.Magic.Controls.TabControl();
            this.SetContent(this._filler);
            LibraryBox library = new LibraryBox(null, device.Info) { Dock = DockStyle.Left, Width = 200 };
            this.Controls.Add(library);
            library.BringToFront();
            this._filler.BringToFront();
            this.AddButton("Новый лист", (s, e) => this.NewSheet());
            this.AddButton("Компилировать", (s, e) => this.Compile());
            this.AddButton("Запустить программу", (s, e) => Command(device.StartSpl));
            this.AddButton("Остановить программу", (s, e) => Command(device.StopSpl));
            this.Subscribe(device.StartSpl, "Выполнение свободно программируемой логики запущено");
            this.Subscribe(device.StopSpl, "Выполнение свободно программируемой логики остановлено");
            this.SetTitle();
        }

        private void Subscribe(MemoryEntity<OneWordStruct> command, string done)
        {
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = done);
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно выполнить команду");
            command.AllWriteOk += ok;
            command.AllWriteFail += fail;
            this.FormClosed += (s, e) =>
            {
                command.AllWriteOk -= ok;
                command.AllWriteFail -= fail;
            };
        }

        private static void Command(MemoryEntity<OneWordStruct> command)
        {
            command.Value.Word = 0xFF;
            command.SaveStruct5();
        }

        private void NewSheet()
        {
            NewSchematicForm nameOfSchema = new NewSchematicForm(this._filler.TabPages);
            if (nameOfSchema.ShowDialog() != DialogResult.OK) return;
            BSBGLTab tab = new BSBGLTab();
            tab.InitializeBSBGLSheet(nameOfSchema.NameOfSchema, nameOfSchema.SheetFormat, this._device, null);
            this._filler.TabPages.Add(tab);
            tab.Selected = true;
        }

        /// <summary>
        /// Проверяет листы и компилирует их; результат - в строке состояния
        /// </summary>
        public ushort[] Compile()
        {
            if (!Checking.Check(true, this._filler)) return null;
            Compiler compiler = new Compiler(this._device.DeviceType);
            foreach (BSBGLTab tab in this._filler.TabPages.OfType<BSBGLTab>())
            {
                compiler.AddSource(tab.TabName, tab.Schematic);
            }
            ushort[] bin = compiler.Make();
            this._statusLabel.Text = bin.Length == 0 ? "Программа не помещается в устройство" : "Размер программы: " + compiler.Binarysize + " слов";
            return bin;
        }

        public override Type FormDevice => typeof(Mr7LDP);

        public override string NodeName => "Логическая программа";

        public override Image NodeImage => Resources.programming.ToBitmap();
    }
}
