/*
 * Shows a modal dialog that edits the discrete and analog signal bindings of a diagram shape and,
 * on OK, exposes the chosen texts through read-only properties. The constructor builds the
 * controls. Init then fills the combo boxes from CommandsList using the values stored on the
 * shape. HideElement then hides whichever group does not apply and resizes the form. Each base
 * combo box drives its signal combo box: changing the base reloads the signal list through
 * InitInList. FindIndex turns a missing match into index 0, so an unknown stored value shows the
 * first list entry.
 */
namespace SYREDOR.NShape.WinFormsUI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using SYREDOR.NShape.GeneralShapes;
    using SYREDOR.NShape.Interfaces;

    /// <summary>
    /// Форма свойств
    /// </summary>
    public class CommandsPropsForm : Form
    {
        /// <summary>
        /// Имя устройства
        /// </summary>
        private readonly string _deviceName;

        /// <summary>
        /// Версия устройства
        /// </summary>
        private readonly double _deviceVers;

        /// <summary>
        /// Атрибут устройства
        /// </summary>
        private readonly string _devicePlant;

        /// <summary>
        /// фигура
        /// </summary>
        private readonly Shape _shape;

        /// <summary>
        /// Designer container; Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Form properties
        /// </summary>
        /// <param name="deviceName">
        /// Device name
        /// </param>
        /// <param name="deviceVersion">
        /// Device version
        /// </param>
        /// <param name="devicePlant">
        /// Device plant
        /// </param>
        /// <param name="shape">
        /// shape
        /// </param>
        public CommandsPropsForm(string deviceName, double deviceVersion, string devicePlant, Shape shape)
        {
            // Controls must exist before Init and HideElement touch them, and the fields must be
            // assigned before Init because it reads _shape.
            this.InitializeComponent();
            this._deviceName = deviceName;
            this._deviceVers = deviceVersion;
            this._devicePlant = devicePlant;
            this._shape = shape;
            // HideElement runs after Init, so the layout changes come after the combo boxes are
            // filled; HideElement also reads _deviceName.
            this.Init();
            this.HideElement();
        }

        #region Properties

        /// <summary>
        /// First Base
        /// </summary>
        public string FirstBase { get; private set; }

        /// <summary>
        /// Second base
        /// </summary>
        public string SecondBase { get; private set; }

        /// <summary>
        /// First Command
        /// </summary>
        public string FirstCommand { get; private set; }

        /// <summary>
        /// SecondCommand
        /// </summary>
        public string SecondCommand { get; private set; }

        /// <summary>
        /// Analog Sign
        /// </summary>
        public string Analog { get; private set; }

        /// <summary>
        /// Used commands
        /// </summary>
        public string UsedCommands { get; private set; }

        #endregion

        #region Functions

        /// <summary>
        /// Set attributes
        /// </summary>
        private void Init()
        {
            // Only the three shape kinds below get their combo boxes filled; for any other shape
            // every list stays empty.
            switch (this._shape)
            {
                case DynamicPictureBase _:
                case DynamicPolyline _:
                    this.FillComboBox();
                    // The caption comes from the template's ToString.
                    this.Text = _shape.Template.ToString();
                    break;
                case TextCompositeBase _:
                    this._analogSignalsComboBox.Items.AddRange(CommandsList.AnalogSignals.ToArray());
                    // Selects the first analog signal whose text contains the shape's template
                    // number as a decimal string, or index 0 when none does. For template 1009, an
                    // entry containing "1009" would be chosen. The cast requires the shape to
                    // implement IIdentityNumber.
                    this._analogSignalsComboBox.SelectedIndex =
                        this.FindIndex(CommandsList.AnalogSignals, i => i.Contains(((IIdentityNumber) _shape).IdNumberTemplate.ToString()));
                    this.FillComboBox();
                    // For text shapes the two discrete groups are retitled to direction and
                    // direction-error bits.
                    this._diskret1groupBox.Text = "Бит направления";
                    this._diskret2groupBox.Text = "Бит ошибки направления";
                    this.Text = ((TextCompositeBase) _shape).Text;
                    break;
            }
        }

        /// <summary>
        /// Fill ComboBox
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        private int FillAnalogComboBox(string analogSignal, params bool[] isCommand)
        {
            // The flags choose the mode. First needs at least one flag, and with a single flag
            // First and Last read the same value. So the offset branch below is reached only with
            // two or more flags whose last one is false.
            if (isCommand.First())
            {
                if (isCommand.Last())
                {
                    int ind = this.IndexForCommands(analogSignal);
                    // A missing entry (-1) becomes 0 here.
                    return ind != -1 ? ind : 0;
                }
                else
                {
                    int ind = analogSignal == CommandsList.AnalogSignals.First()
                ? 0
                : this.IndexForCommands(analogSignal);
                    // A found index is shifted by two and -1 is kept as is. The first analog
                    // signal gives 0 and thus 2; a signal found at Parameters index 5 gives 7.
                    return ind != -1 ? ind + 2 : ind;
                }
            }

            string parseString;
            // Builds a lookup prefix from the first two characters, or three when the third is
            // '1', so the signal needs at least three characters. For example, "Ia1x" gives "Ia1"
            // and "Ib2" gives "Ib".
            if (analogSignal[2] == '1')
                parseString = $"{analogSignal[0]}{analogSignal[1]}{analogSignal[2]}";
            else
                parseString = $"{analogSignal[0]}{analogSignal[1]}";
            // Calls List.FindIndex directly, so unlike the FindIndex helper this returns -1 when
            // nothing matches.
            return CommandsList.AnalogSignals.FindIndex(i => i.Contains(parseString));
        }

        /// <summary>
        /// Finds a Parameters entry for a signal. A recognised current name searches for its second
        /// character in upper case, so "Ia" searches for "A". Any other signal falls back to the
        /// entry containing "НЕТ", and so does one too short to index or null, since that throws
        /// inside the try. Returns -1 when no entry matches.
        /// </summary>
        private int IndexForCommands(string signal)
        {
            try
            {
                var parseString = $"{signal[1]}";
                return this.CheckedSignal(signal)
                    ? CommandsList.Parameters.FindIndex(i => i.Contains(parseString.ToUpper()))
                    : CommandsList.Parameters.FindIndex(i => i.Contains("НЕТ"));
            }
            catch (Exception)
            {
                return CommandsList.Parameters.FindIndex(i => i.Contains("НЕТ"));
            }
        }
        private bool CheckedSignal(string signal)
        {
            // Compares only the first two characters against six fixed names; a shorter string
            // throws, which IndexForCommands catches.
            switch ($"{signal[0]}{signal[1]}")
            {
                case "Ia":
                case "Ib":
                case "Ic":
                case "In":
                case "I0":
                case "I2":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Fill ComboBox
        /// </summary>
        private void FillComboBox()
        {
            // Both base boxes get the same list. AddRange appends, so calling this method a second
            // time would duplicate the entries.
            this._baseOneComboBox.Items.AddRange(CommandsList.Bases.ToArray());
            this._baseSecondComboBox.Items.AddRange(CommandsList.Bases.ToArray());
            this._commandsOneComboBox.MaxDropDownItems = 30;
            this._commandsSecondComboBox.MaxDropDownItems = 30;

            // Setting SelectedIndex raises the handler wired in InitializeComponent, which loads
            // the matching signal list into the commands box; that is why the switches below can
            // select by index. An empty stored base selects index 2, the Parameters list in
            // InitInList. The casts require the shape to implement IDiscretsInputProp.
            this._baseOneComboBox.SelectedIndex = ((IDiscretsInputProp) this._shape).BaseFirst == string.Empty
                ? 2
                : this.FindIndex(CommandsList.Bases, i => i.Equals(((IDiscretsInputProp) this._shape).BaseFirst));
            this._baseSecondComboBox.SelectedIndex = ((IDiscretsInputProp) this._shape).BaseSecond == string.Empty
                ? 2
                : this.FindIndex(CommandsList.Bases, i => i.Equals(((IDiscretsInputProp) this._shape).BaseSecond));

            // Case numbers mirror InitInList, so the index searched here lines up with the items
            // the handler just loaded. A stored signal that is absent from the list selects entry
            // 0.
            switch (this._baseOneComboBox.SelectedIndex)
            {
                case 0:
                    this._commandsOneComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.RelaysSignals,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretFirst));
                    break;
                case 1:
                    this._commandsOneComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.Faults,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretFirst));
                    break;
                case 2:
                    this._commandsOneComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.Parameters,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretFirst));
                    break;
                case 3:
                    this._commandsOneComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.Gooses,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretFirst));
                    break;
            }

            // Same lookup for the second pair, matching DiscretSecond against the list loaded for
            // the second base.
            switch (this._baseSecondComboBox.SelectedIndex)
            {
                case 0:
                    this._commandsSecondComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.RelaysSignals,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretSecond));
                    break;
                case 1:
                    this._commandsSecondComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.Faults,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretSecond));
                    break;
                case 2:
                    this._commandsSecondComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.Parameters,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretSecond));
                    break;
                case 3:
                    this._commandsSecondComboBox.SelectedIndex = this.FindIndex(
                        CommandsList.Gooses,
                        i => i.Equals(((IDiscretsInputProp) this._shape).DiscretSecond));
                    break;
            }
        }

    /// <summary>
    /// List Find
    /// </summary>
    /// <param name="list">
    /// The list.
    /// </param>
    /// <param name="match">
    /// The match.
    /// </param>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    private int FindIndex(List<string> list, Predicate<string> match)
    {
        // Returns the first matching index, or 0 when there is none; the predicate may run over
        // the list twice.
        return list.FindIndex(match) < 0 ? 0 : list.FindIndex(match);
    }

    /// <summary>
    /// selecting a list of items
    /// </summary>
    /// <param name="baseNum">
    /// The base num.
    /// </param>
    /// <returns>
    /// The <see cref="List"/>.
    /// </returns>
    public List<string> InitInList(int baseNum = 2)
    {
        // Indexes 0 to 3 select the relay, fault, parameter and goose lists, in the same order as
        // the switches in FillComboBox; any other value yields a new empty list.
        switch (baseNum)
        {
            case 0:
                return CommandsList.RelaysSignals;
            case 1:
                return CommandsList.Faults;
            case 2:
                return CommandsList.Parameters;
            case 3:
                return CommandsList.Gooses;
        }

        return new List<string>();
    }

    /// <summary>
    /// Hide Element
    /// </summary>
    private void HideElement()
    {
        // Text shapes keep only the analog group unless the template and Sign allow discretes.
        // Every other shape keeps only the discrete group, and the form is set to 348 by 274.
        switch (this._shape)
        {
            case TextCompositeBase _:
                ushort idNumberTemplate = ((TextCompositeBase) this._shape).IdNumberTemplate;
                bool sign = ((TextCompositeBase) this._shape).Sign;
                // Device "MR801" keeps the discrete group for templates 1010, 1011 and 1018 to
                // 1023 when Sign is true. Other devices do so only for 1010 and 1011. For example,
                // template 1018 with Sign true keeps discretes on MR801 but hides them elsewhere.
                switch (this._deviceName)
                {
                    case "MR801":
                        switch (idNumberTemplate)
                        {
                            case 1009:
                            case 1012:
                            case 1013:
                            case 1014:
                            case 1015:
                            case 1016:
                        case 1017:
                                this._diskretsGroupBox.Visible = false;
                                // Hiding the discrete group shrinks the form to 348 by 163 and
                                // moves the analog group to the top-left corner.
                                this.Size = new Size(348, 163);
                                this._analogsGroupBox.Location = new Point(5, 5);
                                break;
                            case 1010:
                            case 1011:
                            case 1018:
                            case 1019:
                            case 1020:
                            case 1021:
                            case 1022:
                             case 1023:
                                if (!sign)
                                {
                                    this._diskretsGroupBox.Visible = false;
                                    this.Size = new Size(348, 163);
                                    this._analogsGroupBox.Location = new Point(5, 5);
                                }
                                break;
                            default:
                                this._diskretsGroupBox.Visible = false;
                                this.Size = new Size(348, 163);
                                this._analogsGroupBox.Location = new Point(5, 5);
                                break;
                        }
                        break;
                    default:
                        switch (idNumberTemplate)
                        {
                            case 1009:
                            case 1012:
                            case 1013:
                            case 1014:
                            case 1015:
                            case 1016:
                        case 1017:
                                this._diskretsGroupBox.Visible = false;
                                this.Size = new Size(348, 163);
                                this._analogsGroupBox.Location = new Point(5, 5);
                                // Outside MR801 the analog combo box is also enabled for these
                                // templates; the MR801 branch leaves its Enabled state as it was.
                                this._analogSignalsComboBox.Enabled = true;
                                break;
                            case 1010:
                            case 1011:
                                if (!sign)
                                {
                                    this._diskretsGroupBox.Visible = false;
                                    this.Size = new Size(348, 163);
                                    this._analogsGroupBox.Location = new Point(5, 5);
                                    this._analogSignalsComboBox.Enabled = true;
                                }
                                break;
                            default:
                                this._diskretsGroupBox.Visible = false;
                                this.Size = new Size(348, 163);
                                this._analogsGroupBox.Location = new Point(5, 5);
                                break;
                        }
                        break;
                }
                break;

            default:
                // For non-text shapes the analog group is hidden and the discrete group keeps its
                // designer position.
                this._analogsGroupBox.Visible = false;
                this.Size = new Size(348, 274);
                break;
        }
    }

        /// <summary>
        /// Change base Commands Event
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void baseComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the first signal list for the new base and selects its first entry, which
            // needs a non-empty list. FillComboBox relies on this running when it sets the base
            // index.
            this._commandsOneComboBox.Items.Clear();
            this._commandsOneComboBox.Items.AddRange(this.InitInList(this._baseOneComboBox.SelectedIndex).ToArray());
            this._commandsOneComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Change base Commands Event
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void baseSecondComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rebuild for the second signal list, driven by the second base box.
            this._commandsSecondComboBox.Items.Clear();
            this._commandsSecondComboBox.Items.AddRange(this.InitInList(this._baseSecondComboBox.SelectedIndex).ToArray());
            this._commandsSecondComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Click on Ok
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Ok_Click(object sender, EventArgs e)
        {
            // Reads display texts, not indexes, so a box with no selection yields an empty string.
            // These properties stay null until OK is clicked.
            this.FirstBase = this._baseOneComboBox.Text;
            this.FirstCommand = this._commandsOneComboBox.Text;
            this.SecondBase = this._baseSecondComboBox.Text;
            this.SecondCommand = this._commandsSecondComboBox.Text;
            this.Analog = this._analogSignalsComboBox.Text;
            // UsedCommands is cleared on every OK.
            this.UsedCommands = string.Empty;
            // Setting DialogResult lets a ShowDialog caller see OK after the form closes.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cick on cancel
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            // This button is also the form's CancelButton with DialogResult Cancel, so pressing
            // Esc ends the dialog the same way.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Analog selection circuit
        /// </summary>
        /// <param name="sender">
        /// The sender. _analogSignalsComboBox
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void _analogSignalsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        ///Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">
        /// переменная, определяет полезны ли ресурсы
        ///</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on explicit disposal, then lets the base Form
            // release its controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows

        /// <summary>
        /// Инициализация компонентов.
        /// </summary>
        private void InitializeComponent()
        {
            this.Ok = new Button();
            this.labelSignal = new Label();
            this._commandsOneComboBox = new ComboBox();
            this._baseOneComboBox = new ComboBox();
            this._baseLabel = new Label();
            this.Cancel = new Button();
            this._diskret1groupBox = new GroupBox();
            this._diskret2groupBox = new GroupBox();
            this._baseSecondComboBox = new ComboBox();
            this._commandsSecondComboBox = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this._diskretsGroupBox = new GroupBox();
            this._analogsGroupBox = new GroupBox();
            this._analog1GroupBox = new GroupBox();
            this._analogSignalsComboBox = new ComboBox();
            this.label4 = new Label();
            this._bindingGroupBox = new GroupBox();
            this._bindingnumberText = new TextBox();
            this.label3 = new Label();
            this._diskret1groupBox.SuspendLayout();
            this._diskret2groupBox.SuspendLayout();
            this._diskretsGroupBox.SuspendLayout();
            this._analogsGroupBox.SuspendLayout();
            this._analog1GroupBox.SuspendLayout();
            this._bindingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // Ok
            // 
            this.Ok.Anchor = AnchorStyles.Bottom;
            this.Ok.Location = new Point(240, 329);
            this.Ok.Name = "Ok";
            this.Ok.Size = new Size(80, 24);
            this.Ok.TabIndex = 5;
            this.Ok.Text = "Принять";
            this.Ok.UseVisualStyleBackColor = true;
            this.Ok.Click += new EventHandler(this.Ok_Click);
            // 
            // labelSignal
            // 
            this.labelSignal.AutoSize = true;
            this.labelSignal.Location = new Point(11, 47);
            this.labelSignal.Name = "labelSignal";
            this.labelSignal.Size = new Size(43, 13);
            this.labelSignal.TabIndex = 12;
            this.labelSignal.Text = "Сигнал";
            // 
            // _commandsOneComboBox
            // 
            this._commandsOneComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._commandsOneComboBox.DropDownWidth = 330;
            this._commandsOneComboBox.FormattingEnabled = true;
            this._commandsOneComboBox.Location = new Point(60, 44);
            this._commandsOneComboBox.Name = "_commandsOneComboBox";
            this._commandsOneComboBox.Size = new Size(230, 21);
            this._commandsOneComboBox.TabIndex = 11;
            // 
            // _baseOneComboBox
            // 
            this._baseOneComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._baseOneComboBox.FormattingEnabled = true;
            this._baseOneComboBox.Location = new Point(160, 17);
            this._baseOneComboBox.Name = "_baseOneComboBox";
            this._baseOneComboBox.Size = new Size(130, 21);
            this._baseOneComboBox.TabIndex = 13;
            this._baseOneComboBox.SelectedIndexChanged += this.baseComboBox_SelectedIndexChanged;
            // 
            // _baseLabel
            // 
            this._baseLabel.AutoSize = true;
            this._baseLabel.Location = new Point(122, 20);
            this._baseLabel.Name = "_baseLabel";
            this._baseLabel.Size = new Size(32, 13);
            this._baseLabel.TabIndex = 14;
            this._baseLabel.Text = "База";
            // 
            // Cancel
            // 
            this.Cancel.Anchor = AnchorStyles.Bottom;
            this.Cancel.DialogResult = DialogResult.Cancel;
            this.Cancel.Location = new Point(12, 329);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new Size(80, 24);
            this.Cancel.TabIndex = 15;
            this.Cancel.Text = "Отмена";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new EventHandler(this.Cancel_Click);
            // 
            // _diskret1groupBox
            // 
            this._diskret1groupBox.Controls.Add(this._baseOneComboBox);
            this._diskret1groupBox.Controls.Add(this._commandsOneComboBox);
            this._diskret1groupBox.Controls.Add(this._baseLabel);
            this._diskret1groupBox.Controls.Add(this.labelSignal);
            this._diskret1groupBox.Location = new Point(6, 19);
            this._diskret1groupBox.Name = "_diskret1groupBox";
            this._diskret1groupBox.Size = new Size(296, 75);
            this._diskret1groupBox.TabIndex = 16;
            this._diskret1groupBox.TabStop = false;
            this._diskret1groupBox.Text = "Отключен";
            // 
            // _diskret2groupBox
            // 
            this._diskret2groupBox.Controls.Add(this._baseSecondComboBox);
            this._diskret2groupBox.Controls.Add(this._commandsSecondComboBox);
            this._diskret2groupBox.Controls.Add(this.label1);
            this._diskret2groupBox.Controls.Add(this.label2);
            this._diskret2groupBox.Location = new Point(6, 100);
            this._diskret2groupBox.Name = "_diskret2groupBox";
            this._diskret2groupBox.Size = new Size(296, 75);
            this._diskret2groupBox.TabIndex = 17;
            this._diskret2groupBox.TabStop = false;
            this._diskret2groupBox.Text = "Включен";
            // 
            // _baseSecondComboBox
            // 
            this._baseSecondComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._baseSecondComboBox.FormattingEnabled = true;
            this._baseSecondComboBox.Location = new Point(160, 17);
            this._baseSecondComboBox.Name = "_baseSecondComboBox";
            this._baseSecondComboBox.Size = new Size(130, 21);
            this._baseSecondComboBox.TabIndex = 13;
            this._baseSecondComboBox.SelectedIndexChanged += this.baseSecondComboBox_SelectedIndexChanged;
            // 
            // _commandsSecondComboBox
            // 
            this._commandsSecondComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._commandsSecondComboBox.DropDownWidth = 330;
            this._commandsSecondComboBox.FormattingEnabled = true;
            this._commandsSecondComboBox.Location = new Point(60, 44);
            this._commandsSecondComboBox.Name = "_commandsSecondComboBox";
            this._commandsSecondComboBox.Size = new Size(230, 21);
            this._commandsSecondComboBox.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(122, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(32, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "База";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(11, 47);
            this.label2.Name = "label2";
            this.label2.Size = new Size(43, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Сигнал";
            // 
            // _diskretsGroupBox
            // 
            this._diskretsGroupBox.Controls.Add(this._diskret1groupBox);
            this._diskretsGroupBox.Controls.Add(this._diskret2groupBox);
            this._diskretsGroupBox.Location = new Point(12, 12);
            this._diskretsGroupBox.Name = "_diskretsGroupBox";
            this._diskretsGroupBox.Size = new Size(308, 182);
            this._diskretsGroupBox.TabIndex = 18;
            this._diskretsGroupBox.TabStop = false;
            this._diskretsGroupBox.Text = "Дискретные";
            // 
            // _analogsGroupBox
            // 
            this._analogsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._analogsGroupBox.Controls.Add(this._analog1GroupBox);
            this._analogsGroupBox.Location = new Point(12, 198);
            this._analogsGroupBox.Name = "_analogsGroupBox";
            this._analogsGroupBox.Size = new Size(308, 71);
            this._analogsGroupBox.TabIndex = 19;
            this._analogsGroupBox.TabStop = false;
            this._analogsGroupBox.Text = "Аналоговые";
            // 
            // _analog1GroupBox
            // 
            this._analog1GroupBox.Controls.Add(this._analogSignalsComboBox);
            this._analog1GroupBox.Controls.Add(this.label4);
            this._analog1GroupBox.Location = new Point(6, 13);
            this._analog1GroupBox.Name = "_analog1GroupBox";
            this._analog1GroupBox.Size = new Size(296, 50);
            this._analog1GroupBox.TabIndex = 17;
            this._analog1GroupBox.TabStop = false;
            // 
            // _analogSignalsComboBox
            // 
            this._analogSignalsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._analogSignalsComboBox.DropDownWidth = 330;
            this._analogSignalsComboBox.FormattingEnabled = true;
            this._analogSignalsComboBox.Location = new Point(60, 19);
            this._analogSignalsComboBox.Name = "_analogSignalsComboBox";
            this._analogSignalsComboBox.Size = new Size(77, 21);
            this._analogSignalsComboBox.TabIndex = 11;
            this._analogSignalsComboBox.SelectedIndexChanged += this._analogSignalsComboBox_SelectedIndexChanged;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(11, 22);
            this.label4.Name = "label4";
            this.label4.Size = new Size(43, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Сигнал";
            // 
            // _bindingGroupBox
            // 
            this._bindingGroupBox.Controls.Add(this._bindingnumberText);
            this._bindingGroupBox.Controls.Add(this.label3);
            this._bindingGroupBox.Location = new Point(12, 277);
            this._bindingGroupBox.Name = "_bindingGroupBox";
            this._bindingGroupBox.Size = new Size(308, 45);
            this._bindingGroupBox.TabIndex = 20;
            this._bindingGroupBox.TabStop = false;
            this._bindingGroupBox.Visible = false;
            // 
            // _bindingnumberText
            // 
            this._bindingnumberText.Location = new Point(157, 13);
            this._bindingnumberText.MaxLength = 3;
            this._bindingnumberText.Name = "_bindingnumberText";
            this._bindingnumberText.Size = new Size(37, 20);
            this._bindingnumberText.TabIndex = 19;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(17, 16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(134, 13);
            this.label3.TabIndex = 18;
            this.label3.Text = "Привязка к элементу №:";
            // 
            // CommandsPropsForm
            // 
            this.AcceptButton = this.Ok;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new Size(332, 366);
            this.ControlBox = false;
            this.Controls.Add(this._bindingGroupBox);
            this.Controls.Add(this._analogsGroupBox);
            this.Controls.Add(this._diskretsGroupBox);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Ok);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommandsPropsForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Логический элемент  - свойства";
            this._diskret1groupBox.ResumeLayout(false);
            this._diskret1groupBox.PerformLayout();
            this._diskret2groupBox.ResumeLayout(false);
            this._diskret2groupBox.PerformLayout();
            this._diskretsGroupBox.ResumeLayout(false);
            this._analogsGroupBox.ResumeLayout(false);
            this._analog1GroupBox.ResumeLayout(false);
            this._analog1GroupBox.PerformLayout();
            this._bindingGroupBox.ResumeLayout(false);
            this._bindingGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private Button Ok;
        private Label labelSignal;
        private ComboBox _commandsOneComboBox;
        private ComboBox _baseOneComboBox;
        private Label _baseLabel;
        private Button Cancel;
        /// <summary>
        /// Retitled in Init for text shapes; holds the first base and signal pair.
        /// </summary>
        private GroupBox _diskret1groupBox;
        private GroupBox _diskret2groupBox;
        private ComboBox _baseSecondComboBox;
        private ComboBox _commandsSecondComboBox;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Holds both discrete groups; HideElement hides it for most text shapes.
        /// </summary>
        private GroupBox _diskretsGroupBox;
        /// <summary>
        /// Hidden for non-text shapes, and moved to (5, 5) when the discrete group is hidden.
        /// </summary>
        private GroupBox _analogsGroupBox;
        private GroupBox _analog1GroupBox;
        /// <summary>
        /// Filled only for text shapes; its Text becomes Analog on OK.
        /// </summary>
        private ComboBox _analogSignalsComboBox;
        private Label label4;
        private GroupBox _bindingGroupBox;
        /// <summary>
        /// Accepts at most three characters; its group is created hidden.
        /// </summary>
        private TextBox _bindingnumberText;
        private Label label3;
        #endregion
    }
}
