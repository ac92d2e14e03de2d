/*
 * Lets the user pick a configuration source, either the device or an XML file parsed into FileXml,
 * by setting FromDevice and an OK DialogResult. Each successful choice hides the form instead of
 * closing it, so the same instance can be shown again, and the last-choice button, enabled after
 * the first success, repeats the stored choice.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace SYREDOR.Forms
{
    public partial class ChoiceForm : Form
    {
        /// <summary>
        /// Stays null until a choice succeeds: true for the device, false for a loaded file.
        /// </summary>
        public bool? FromDevice { get; private set; }

        public XmlDocument FileXml { get; private set; }

        public ChoiceForm()
        {
            InitializeComponent();
        }

        private void _fileBtn_Click(object sender, EventArgs e)
        {
            var ofd = new OpenFileDialog
            {
                Filter = "(*.xml)|*.xml"
            };

            if (ofd.ShowDialog() != DialogResult.OK)
                return;

            // If loading or parsing fails, FileXml, FromDevice and DialogResult are left as they
            // were and the form stays open.
            try
            {
                var xml = new XmlDocument();
                xml.Load(ofd.FileName);
                FileXml = xml;
                FromDevice = false;
                DialogResult = DialogResult.OK;
                _lastChoiceBtn.Enabled = true;
                Hide();
            }
            catch
            {
                MessageBox.Show("Не удалось загрузить файл!", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void _deviceBtn_Click(object sender, EventArgs e)
        {
            FromDevice = true;
            DialogResult = DialogResult.OK;
            _lastChoiceBtn.Enabled = true;
            Hide();
        }

        private void _lastChoiceBtn_Click(object sender, EventArgs e)
        {
            // A null value means no earlier choice, so the form stays open; the true and false
            // cases reassign the same value.
            switch (FromDevice)
            {
                case true:
                    FromDevice = true;
                    break;
                case false:
                    FromDevice = false;
                    break;
                default:
                    return;
            }

            DialogResult = DialogResult.OK;
            Hide();
        }
    }
}
