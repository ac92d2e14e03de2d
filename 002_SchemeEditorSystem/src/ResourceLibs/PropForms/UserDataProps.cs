/*
 * Builds a property dialog with a name row and one text row per key given to the constructor;
 * subclasses only choose the keys. OnShown fills the rows from PropFormDescriptor each time the
 * form appears. Only OkClick writes the name and trimmed values back and sets okClicked, so
 * Cancel, Escape or closing the window leaves the descriptor untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SchemeEditorSystem.managers;
using SYREDOR.Devices;

namespace SchemeEditorSystem.ResourceLibs.PropForms
{
    /// <summary>
    /// Окно свойств блока: имя блока и поля его пользовательских данных (ключи - те, что читают
    /// компиляторы). Изменения переходят в описание блока только по "Ок".
    /// </summary>
    public class UserDataProps : PropForm
    {
        /// <summary>
        /// Key order sets the row order under the name row.
        /// </summary>
        private readonly string[] _keys;
        private readonly TextBox _nameBox = new TextBox();
        private readonly Dictionary<string, TextBox> _boxes = new Dictionary<string, TextBox>();

        /// <summary>
        /// Subclasses without a constructor call this with no keys, so they get only the name row.
        /// </summary>
        public UserDataProps(params string[] keys)
        {
            this._keys = keys;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            this.AddRow(table, "Имя", this._nameBox);
            foreach (string key in keys)
            {
                TextBox box = new TextBox();
                // Dictionary.Add throws ArgumentException if a key is repeated.
                this._boxes.Add(key, box);
                this.AddRow(table, key, box);
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            // Unlike cancel, ok has no DialogResult; OkClick closes the form after saving.
            Button ok = new Button { Text = "Ок" };
            ok.Click += this.OkClick;
            // With right-to-left flow, cancel, added first, sits at the right edge with ok to its
            // left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // Enter triggers OkClick and Escape triggers cancel.
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.Add(table);
            this.Controls.Add(buttons);
            // The height allows for the name row plus the key rows: with two keys, 60 + 28 * 3 =
            // 144.
            this.ClientSize = new Size(300, 60 + 28 * (keys.Length + 1));
        }

        private void AddRow(TableLayoutPanel table, string caption, TextBox box)
        {
            box.Width = 180;
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(box);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Resetting on each show keeps an earlier Ok from counting for this opening.
            this.okClicked = false;
            this.Text = this.PropFormDescriptor.description + " - свойства";
            this._nameBox.Text = this.PropFormDescriptor.name;
            foreach (KeyValuePair<string, TextBox> box in this._boxes)
            {
                string value;
                // A key missing from userData shows empty, and Ok then stores an empty string for
                // it.
                box.Value.Text = this.PropFormDescriptor.userData.TryGetValue(box.Key, out value) ? value : string.Empty;
            }
        }

        private void OkClick(object sender, EventArgs e)
        {
            // The name is stored as typed, while values are trimmed.
            this.PropFormDescriptor.name = this._nameBox.Text;
            foreach (KeyValuePair<string, TextBox> box in this._boxes)
            {
                // The indexer adds missing keys and overwrites existing ones.
                this.PropFormDescriptor.userData[box.Key] = box.Value.Text.Trim();
            }
            this.okClicked = true;
            this.Close();
        }
    }

    /// <summary>Сравнение (">", "&lt;"): сдвиг и уставка возврата.</summary>
    public class MoreLesProps : UserDataProps
    {
        public MoreLesProps() : base("shiftR", "ustavkaVozvr") { }
    }

    /// <summary>Умножение и деление: сдвиг результата.</summary>
    public class MulDivProps : UserDataProps
    {
        public MulDivProps() : base("shiftR") { }
    }

    /// <summary>Логические блоки с несколькими входами.</summary>
    public class SimpleProps : UserDataProps
    {
    }

    /// <summary>Таймер: тип и время в секундах.</summary>
    public class TimerProps : UserDataProps
    {
        public TimerProps() : base("timerType", "time") { }
    }

    /// <summary>Блоки без параметров (инверсия, триггеры).</summary>
    public class FixedProps : UserDataProps
    {
    }

    /// <summary>Текст на схеме.</summary>
    public class TextProps : UserDataProps
    {
    }

    /// <summary>Мультиплексор.</summary>
    public class MsProps : UserDataProps
    {
    }

    /// <summary>16-разрядный мультиплексор: маска и адрес.</summary>
    public class MS16Props : UserDataProps
    {
        public MS16Props() : base("mask", "addr") { }
    }

    /// <summary>Дешифратор: маска и адрес.</summary>
    public class DProps : UserDataProps
    {
        public DProps() : base("mask", "addr") { }
    }

    /// <summary>
    /// 16-разрядные вход и выход: база, номер сигнала, константа (база 2 входа).
    /// </summary>
    public class InOut16Props : UserDataProps
    {
        public InOut16Props(string deviceName) : base("baseNum", "inOutType", "const") { }

        public InOut16Props(Device deviceObj) : base("baseNum", "inOutType", "const") { }
    }
}
