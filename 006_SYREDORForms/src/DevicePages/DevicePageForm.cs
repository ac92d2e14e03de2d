using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Interfaces;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Общая основа страниц устройства: кнопки сверху, содержимое, строка состояния снизу и члены IFormView.
    /// Страница устройства переопределяет FormDevice, NodeName и, если нужно, NodeImage.
    /// </summary>
    public class DevicePageForm : Form, IFormView
    {
        protected Device _device;

        protected readonly FlowLayoutPanel _buttonsPanel;

        protected readonly StatusStrip _statusStrip;

        protected readonly ToolStripStatusLabel _statusLabel;

        public DevicePageForm()
        {
            this._buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            this._statusLabel = new ToolStripStatusLabel();
            this._statusStrip = new StatusStrip();
            this._statusStrip.Items.Add(this._statusLabel);
            this.Controls.Add(this._buttonsPanel);
            this.Controls.Add(this._statusStrip);
            this.Size = new Size(700, 500);
        }

        /// <summary>
        /// Заголовок окна: подпись устройства и название страницы
        /// </summary>
        protected void SetTitle()
        {
            this.Text = string.IsNullOrEmpty(this._device?.Caption) ? this.NodeName : this._device.Caption + " - " + this.NodeName;
        }

        /// <summary>
        /// Обмен с устройством при открытии страницы: есть связь или включён режим связи
        /// </summary>
        protected bool CanExchange => this._device.IsConnect || this._device.DeviceDlgInfo.IsConnectionMode;

        protected Button AddButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            if (click != null)
            {
                button.Click += click;
            }
            this._buttonsPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Содержимое страницы на всё место между кнопками и строкой состояния
        /// </summary>
        protected void SetContent(Control content)
        {
            content.Dock = DockStyle.Fill;
            this.Controls.Add(content);
            content.BringToFront();
        }

        #region [IFormView]
        public virtual Type FormDevice => typeof(Device);

        public virtual bool Multishow => false;

        public virtual Type ClassType => this.GetType();

        public virtual bool ForceShow => false;

        public virtual Image NodeImage => SYREDOR.Forms.Properties.Resources.information_icon.ToBitmap();

        public virtual string NodeName => this.Text;

        public virtual INodeView[] ChildNodes => new INodeView[0];

        public virtual bool Deletable => false;
        #endregion [IFormView]
    }
}
