using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms.DevicePages;
using Unicon.Common.Connection;

namespace SYREDOR.MR5.BSBGL
{
    /// <summary>
    /// Логическая программа МР5: читает и записывает исходную программу свободной логики (0xB000),
    /// показывает её слова и сохраняет их файлом
    /// </summary>
    public class Bsbglef : ConfigurationBaseForm<SourceProgramStruct>
    {
        private readonly TextBox _words = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Font = new Font(FontFamily.GenericMonospace, 9) };

        public Bsbglef()
        {
        }

        public Bsbglef(MR5Device device) : base(device, device.SourceProgramStruct)
        {
            this._propertyGrid.Visible = false;
            this.SetContent(this._words);
        }

        protected override void OnReadOk()
        {
            base.OnReadOk();
            this.ShowWords();
        }

        /// <summary>
        /// Слова программы по 8 в строке с адресом первого
        /// </summary>
        private void ShowWords()
        {
            ushort[] words = this._configuration.Value.GetValues();
            this._words.Lines = Enumerable.Range(0, words.Length / 8)
                .Select(i => (this._configuration.StartAddress + i * 8).ToString("X4") + ": " + string.Join(" ", words.Skip(i * 8).Take(8).Select(w => w.ToString("X4")))).ToArray();
        }

        /// <summary>
        /// Программа - только слова: файл держит их массив
        /// </summary>
        public override void SaveToFile(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(ushort[])).Serialize(stream, this._configuration.Value.GetValues());
            }
        }

        public override void LoadFromFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                this._configuration.Value.InitStruct(Common.TOBYTES((ushort[])new XmlSerializer(typeof(ushort[])).Deserialize(stream), false));
            }
            this.ShowWords();
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Логическая программа";

        public override Image NodeImage => SYREDOR.Forms.Properties.Resources.programming.ToBitmap();
    }
}
