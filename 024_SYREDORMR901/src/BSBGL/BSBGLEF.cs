using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SchemeEditorSystem;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using VELLATEC.СompilationScheme.Compilers;

namespace SYREDOR.MR901.Old.BSBGL
{
    /// <summary>
    /// Логическая программа МР901: листы схемы (BSBGLTab) проверяются и компилируются в программу
    /// устройства; размер программы - в строке состояния.
    /// </summary>
    public class BSBGLEF : DevicePageForm
    {
        private readonly Crownwood.Magic.Controls.TabControl _filler;

        public BSBGLEF() { }

        public BSBGLEF(Mr901Device device)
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
            this.SetTitle();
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

        public override Type FormDevice => typeof(Mr901Device);

        public override string NodeName => "Логическая программа";

        public override Image NodeImage => Resources.programming.ToBitmap();
    }
}
