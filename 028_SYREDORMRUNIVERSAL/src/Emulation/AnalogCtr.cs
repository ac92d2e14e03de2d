/*
 * A user control of three columns (label, box, + and − buttons) for amplitude, phase and
 * frequency. AnalogCtrI and AnalogCtrU only fix the name suffixes and expose the protected GetData
 * and SetData. Values move as a double[3] in column order, parsed and formatted in the current
 * culture. The + and − buttons get no handlers here.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SYREDOR.MRUNIVERSAL.Emulation
{
    /// <summary>
    /// Строка аналогового канала эмуляции: амплитуда, фаза, частота - по подписи, полю и кнопкам
    /// больше/меньше. The form finds the boxes by name: amplitude "&lt;I|U&gt;..IMTB/UMTB", phase
    /// "..faza", frequency "..F" with 'A' for currents, 'R' for voltages.
    /// </summary>
    public class AnalogCtr : UserControl
    {
        public AnalogCtr(string amplitude, string phase, string frequency, string kind, string freqMark)
        {
            this.Size = new Size(360, 26);
            string[] captions = { amplitude, phase, frequency };
            // The box names are built from the captions. For example, AnalogCtrI with "Ia", "φa",
            // "Fa" names its boxes "IaIMTB", "φafaza" and "FaFA"; AnalogCtrU with "Ua" names the
            // first box "UaUMTB".
            string[] names = { amplitude + kind + "MTB", phase + "faza", frequency + "F" + freqMark };
            for (int i = 0; i < 3; i++)
            {
                // Each column is 120 px wide, holding the label at x, the box at x+30, + at x+82
                // and − at x+99. The third column's − button ends at 355, inside the 360 px width.
                this.Labels[i] = new Label { Text = captions[i], Location = new Point(i * 120, 5), Size = new Size(30, 16) };
                this.TextBoxes[i] = new MaskedTextBox { Name = names[i], Text = "0", Location = new Point(i * 120 + 30, 2), Size = new Size(50, 20) };
                this.UpButtons[i] = new Button { Text = "+", Location = new Point(i * 120 + 82, 1), Size = new Size(16, 22) };
                this.DownButtons[i] = new Button { Text = "-", Location = new Point(i * 120 + 99, 1), Size = new Size(16, 22) };
                this.Controls.AddRange(new Control[] { this.Labels[i], this.TextBoxes[i], this.UpButtons[i], this.DownButtons[i] });
            }
        }

        public Label[] Labels { get; } = new Label[3];
        public MaskedTextBox[] TextBoxes { get; } = new MaskedTextBox[3];
        public Button[] UpButtons { get; } = new Button[3];
        public Button[] DownButtons { get; } = new Button[3];

        protected double[] GetData()
        {
            double[] data = new double[3];
            // Text that does not parse leaves its slot at 0, because TryParse sets the out value
            // to 0 on failure.
            for (int i = 0; i < 3; i++) double.TryParse(this.TextBoxes[i].Text, NumberStyles.Any, CultureInfo.CurrentCulture, out data[i]);
            return data;
        }

        protected void SetData(double[] data)
        {
            // A null array changes nothing. Otherwise the array must hold at least three values,
            // and only the first three are shown.
            for (int i = 0; i < 3 && data != null; i++) this.TextBoxes[i].Text = data[i].ToString(CultureInfo.CurrentCulture);
        }
    }

    public class AnalogCtrI : AnalogCtr
    {
        public AnalogCtrI(string amplitude, string phase, string frequency) : base(amplitude, phase, frequency, "I", "A") { }
        public double[] GetDataI() => this.GetData();
        public void SetDataI(double[] data) => this.SetData(data);
    }

    public class AnalogCtrU : AnalogCtr
    {
        public AnalogCtrU(string amplitude, string phase, string frequency) : base(amplitude, phase, frequency, "U", "R") { }
        public double[] GetDataU() => this.GetData();
        public void SetDataU(double[] data) => this.SetData(data);
    }
}
