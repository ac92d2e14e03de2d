/*
 * A WinForms user control for editing one voltage-transformer channel: measurement type, display
 * side, three phase input selectors, a ratio with a multiplier, and a fault-input signal. The
 * constructor builds the designer layout, then saves the starting positions and the Ua label text.
 * IsUnChannel uses these saved values to switch between a compact single-input layout and the full
 * one. Init must be called after construction to create GroupUabcValidator, which ties each editor
 * to its allowed strings or text rule for KanalTransUStruct. Until Init runs, GroupUabcValidator
 * is null.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.Validators;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;
using SYREDOR.Forms.ValidatingClasses.Rules;

namespace SYREDOR.MR7LDP.Configuration
{
    public class GroupParamSideControl : UserControl
    {
        /// <summary>
        /// Backing field for IsUnChannel. It starts false, which matches the designer layout, so
        /// setting IsUnChannel to false first does nothing because of the setter's early return.
        /// </summary>
        private bool _isUnChannel =false;
        private Label _measureLabel;
        [Browsable(true)]
        public bool IsUn1Channel { get; set; } = false;
        private Label _displayLabel;

        /// <summary>
        /// Designer text of the Ua label, put back when single-input mode is switched off.
        /// </summary>
        private string _inUaLabelText;
        private Label _inUaLabel;
        private Label _inUbLabel;
        private Label _inUcLabel;
        private Label _ktnLabel;

        /// <summary>
        /// These positions are captured once in the constructor from the designer layout and are
        /// the restore targets for the full layout.
        /// </summary>
        private Point _displayLabelLocation;
        private Point _inUaLabelLocation;
        private Point _ktnLabelLocation;

        private Point _inFaultTnLabelLocation;
        private Label _xLabel;
        private Point _xLabelLocation;
        private Point _displayComboBoxLocation;
        private Point _kthTextBoxLocation;
        private Point _koefComboBoxLocation;
        private Point _inUaComboBoxLocation;
        private Point _inFaultTnComboBoxLocation;

        private ComboBox _measureComboBox;

        private ComboBox _displayComboBox;

        private ComboBox _inUaComboBox;
        private ComboBox _inUbComboBox;
        private ComboBox _inUcComboBox;

        private MaskedTextBox _kthTextBox;
        private ComboBox _koefComboBox;

        private Label _inFaultTnLabel;
        private ComboBox _inFaultTnComboBox;

        public GroupParamSideControl()
        {
            this.InitializeComponent();

            // Must come after InitializeComponent, because the controls do not exist before it
            // runs.
            this._displayLabelLocation = this._displayLabel.Location;
            this._inUaLabelText = this._inUaLabel.Text;
            this._inUaLabelLocation = this._inUaLabel.Location;
            this._ktnLabelLocation = this._ktnLabel.Location;

            this._inFaultTnLabelLocation = this._inFaultTnLabel.Location;
            this._xLabelLocation = this._xLabel.Location;

            this._inUaComboBoxLocation = this._inUaComboBox.Location;
            this._displayComboBoxLocation = this._displayComboBox.Location;
            this._kthTextBoxLocation = this._kthTextBox.Location;
            this._koefComboBoxLocation = this._koefComboBox.Location;
            this._inFaultTnComboBoxLocation = this._inFaultTnComboBox.Location;
        }

        public void Init()
        {
            // Calling Init again builds a fresh validator and ToolTip over the same editors. The
            // ratio box is checked by a text rule, and every other editor is checked against a
            // string list.
            this.GroupUabcValidator = new NewStructValidator<KanalTransUStruct>
            (
                new ToolTip(),
                new ControlInfoCombo(this._measureComboBox, StringsConfig.KanalUtype),
                new ControlInfoCombo(this._displayComboBox, StringsConfig.KanalUside),
                new ControlInfoCombo(this._inUaComboBox, StringsConfig.NumberInputU),
                new ControlInfoCombo(this._inUbComboBox, StringsConfig.NumberInputU),
                new ControlInfoCombo(this._inUcComboBox, StringsConfig.NumberInputU),
                new ControlInfoText(this._kthTextBox, RulesContainer.Ustavka128),
                new ControlInfoCombo(this._koefComboBox, StringsConfig.KthKoefs),
                new ControlInfoCombo(this._inFaultTnComboBox, StringsConfig.SwitchSignals)
            );
        }

        public NewStructValidator<KanalTransUStruct> GroupUabcValidator { get; private set; }

        [Browsable(true)]
        public bool IsUnChannel
        {
            get { return this._isUnChannel; }
            set
            {
                // Leaving early on an unchanged value avoids needless moves and a repaint.
                if (this._isUnChannel == value) return;
                this._isUnChannel = value;

                // Single-input mode hides the measurement row and the phase B and C rows.
                this._measureLabel.Visible = !this._isUnChannel;
                this._measureComboBox.Visible = !this._isUnChannel;
                this._inUbLabel.Visible = !this._isUnChannel;
                this._inUbComboBox.Visible = !this._isUnChannel;
                this._inUcLabel.Visible = !this._isUnChannel;
                this._inUcComboBox.Visible = !this._isUnChannel;

                if (this._isUnChannel)
                {
                    // The Un1 variant also hides the display row. The row is still moved below, so
                    // it lands in the right place if it is shown again.
                    if (this.IsUn1Channel)
                    {
                        this._displayLabel.Visible = false;
                        this._displayComboBox.Visible = false;
                    }
                    // The compact layout steps rows by 25 pixels from y=12, with each editor 4
                    // pixels above its label. For example, the ratio row moves from label 137 and
                    // box 133 up to 62 and 58, and the fault row moves from 162/158 to 87/83.
                    this._displayLabel.Location = new Point(16, 12);
                    this._displayComboBox.Location = new Point(113, 8);

                    this._inUaLabel.Text = this.IsUn1Channel ? "Вх. Un1" : "Вх. Un";
                    this._inUaLabel.Location = new Point(16, 37);
                    this._inUaComboBox.Location = new Point(113, 33);

                    this._ktnLabel.Location = new Point(16, 62);
                    this._kthTextBox.Location = new Point(113, 58);
                    this._xLabel.Location = new Point(208, 61);
                    this._koefComboBox.Location = new Point(224, 58);

                    this._inFaultTnLabel.Text = "Вх. неиспр TH";
                    this._inFaultTnLabel.Location = new Point(16, 87);
                    this._inFaultTnComboBox.Location = new Point(113, 83);
                }
                else
                {
                    // The display row is shown unconditionally because the Un1 variant may have
                    // hidden it.
                    this._displayLabel.Visible = this._displayComboBox.Visible = true;
                    this._displayLabel.Location = this._displayLabelLocation;
                    this._displayComboBox.Location = this._displayComboBoxLocation;

                    this._inUaLabel.Text = this._inUaLabelText;
                    this._inUaLabel.Location = this._inUaLabelLocation;
                    this._inUaComboBox.Location = this._inUaComboBoxLocation;

                    this._ktnLabel.Location = this._ktnLabelLocation;
                    this._kthTextBox.Location = this._kthTextBoxLocation;
                    this._xLabel.Location = this._xLabelLocation;
                    this._koefComboBox.Location = this._koefComboBoxLocation;

                    // Written as a literal rather than a saved value. It matches the designer text
                    // set in InitializeComponent.
                    this._inFaultTnLabel.Text = "Вход неиспр. ТН";
                    this._inFaultTnLabel.Location = this._inFaultTnLabelLocation;
                    this._inFaultTnComboBox.Location = this._inFaultTnComboBoxLocation;
                }

                this.Refresh();
            }
        }


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When disposing, the components container is released if present, and then base disposal
        /// runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the full layout: labels at x=16 and editors at x=113, in rows 25 pixels apart
        /// from y=12. The constructor saves these positions.
        /// </summary>
        private void InitializeComponent()
        {
            this._measureLabel = new System.Windows.Forms.Label();
            this._displayLabel = new System.Windows.Forms.Label();
            this._inUaLabel = new System.Windows.Forms.Label();
            this._inUbLabel = new System.Windows.Forms.Label();
            this._inUcLabel = new System.Windows.Forms.Label();
            this._ktnLabel = new System.Windows.Forms.Label();
            this._measureComboBox = new System.Windows.Forms.ComboBox();
            this._displayComboBox = new System.Windows.Forms.ComboBox();
            this._inUaComboBox = new System.Windows.Forms.ComboBox();
            this._inUbComboBox = new System.Windows.Forms.ComboBox();
            this._inUcComboBox = new System.Windows.Forms.ComboBox();
            this._xLabel = new System.Windows.Forms.Label();
            this._kthTextBox = new System.Windows.Forms.MaskedTextBox();
            this._koefComboBox = new System.Windows.Forms.ComboBox();
            this._inFaultTnLabel = new System.Windows.Forms.Label();
            this._inFaultTnComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();

            this._measureLabel.AutoSize = true;
            this._measureLabel.Location = new System.Drawing.Point(16, 12);
            this._measureLabel.Name = "_measureLabel";
            this._measureLabel.Size = new System.Drawing.Size(68, 13);
            this._measureLabel.TabIndex = 0;
            this._measureLabel.Text = "Измерение ";

            this._displayLabel.AutoSize = true;
            this._displayLabel.Location = new System.Drawing.Point(16, 37);
            this._displayLabel.Name = "_displayLabel";
            this._displayLabel.Size = new System.Drawing.Size(76, 13);
            this._displayLabel.TabIndex = 1;
            this._displayLabel.Text = "Отображение";

            this._inUaLabel.AutoSize = true;
            this._inUaLabel.Location = new System.Drawing.Point(16, 62);
            this._inUaLabel.Name = "_inUaLabel";
            this._inUaLabel.Size = new System.Drawing.Size(39, 13);
            this._inUaLabel.TabIndex = 0;
            this._inUaLabel.Text = "Вх. Ua";

            this._inUbLabel.AutoSize = true;
            this._inUbLabel.Location = new System.Drawing.Point(16, 87);
            this._inUbLabel.Name = "_inUbLabel";
            this._inUbLabel.Size = new System.Drawing.Size(39, 13);
            this._inUbLabel.TabIndex = 1;
            this._inUbLabel.Text = "Вх. Ub";

            this._inUcLabel.AutoSize = true;
            this._inUcLabel.Location = new System.Drawing.Point(16, 112);
            this._inUcLabel.Name = "_inUcLabel";
            this._inUcLabel.Size = new System.Drawing.Size(39, 13);
            this._inUcLabel.TabIndex = 0;
            this._inUcLabel.Text = "Вх. Uc";

            this._ktnLabel.AutoSize = true;
            this._ktnLabel.Location = new System.Drawing.Point(16, 137);
            this._ktnLabel.Name = "_ktnLabel";
            this._ktnLabel.Size = new System.Drawing.Size(25, 13);
            this._ktnLabel.TabIndex = 1;
            this._ktnLabel.Text = "Ктн";

            this._measureComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._measureComboBox.FormattingEnabled = true;
            this._measureComboBox.Location = new System.Drawing.Point(113, 8);
            this._measureComboBox.Name = "_measureComboBox";
            this._measureComboBox.Size = new System.Drawing.Size(90, 21);
            this._measureComboBox.TabIndex = 13;

            this._displayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._displayComboBox.FormattingEnabled = true;
            this._displayComboBox.Location = new System.Drawing.Point(113, 33);
            this._displayComboBox.Name = "_displayComboBox";
            this._displayComboBox.Size = new System.Drawing.Size(90, 21);
            this._displayComboBox.TabIndex = 14;

            this._inUaComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inUaComboBox.FormattingEnabled = true;
            this._inUaComboBox.Location = new System.Drawing.Point(113, 58);
            this._inUaComboBox.Name = "_inUaComboBox";
            this._inUaComboBox.Size = new System.Drawing.Size(90, 21);
            this._inUaComboBox.TabIndex = 13;

            this._inUbComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inUbComboBox.FormattingEnabled = true;
            this._inUbComboBox.Location = new System.Drawing.Point(113, 83);
            this._inUbComboBox.Name = "_inUbComboBox";
            this._inUbComboBox.Size = new System.Drawing.Size(90, 21);
            this._inUbComboBox.TabIndex = 14;

            this._inUcComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inUcComboBox.FormattingEnabled = true;
            this._inUcComboBox.Location = new System.Drawing.Point(113, 108);
            this._inUcComboBox.Name = "_inUcComboBox";
            this._inUcComboBox.Size = new System.Drawing.Size(90, 21);
            this._inUcComboBox.TabIndex = 14;

            this._xLabel.AutoSize = true;
            this._xLabel.Location = new System.Drawing.Point(208, 136);
            this._xLabel.Name = "_xLabel";
            this._xLabel.Size = new System.Drawing.Size(12, 13);
            this._xLabel.TabIndex = 33;
            this._xLabel.Text = "x";

            this._kthTextBox.Location = new System.Drawing.Point(113, 133);
            this._kthTextBox.Name = "_kthTextBox";
            this._kthTextBox.Size = new System.Drawing.Size(90, 20);
            this._kthTextBox.TabIndex = 34;

            this._koefComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._koefComboBox.FormattingEnabled = true;
            this._koefComboBox.Location = new System.Drawing.Point(224, 133);
            this._koefComboBox.Name = "_koefComboBox";
            this._koefComboBox.Size = new System.Drawing.Size(51, 21);
            this._koefComboBox.TabIndex = 35;

            this._inFaultTnLabel.AutoSize = true;
            this._inFaultTnLabel.Location = new System.Drawing.Point(16, 162);
            this._inFaultTnLabel.Name = "_inFaultTnLabel";
            this._inFaultTnLabel.Size = new System.Drawing.Size(91, 13);
            this._inFaultTnLabel.TabIndex = 36;
            this._inFaultTnLabel.Text = "Вход неиспр. ТН";

            this._inFaultTnComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inFaultTnComboBox.FormattingEnabled = true;
            this._inFaultTnComboBox.Location = new System.Drawing.Point(113, 158);
            this._inFaultTnComboBox.Name = "_inFaultTnComboBox";
            this._inFaultTnComboBox.Size = new System.Drawing.Size(107, 21);
            this._inFaultTnComboBox.TabIndex = 14;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._inFaultTnLabel);
            this.Controls.Add(this._koefComboBox);
            this.Controls.Add(this._kthTextBox);
            this.Controls.Add(this._xLabel);
            this.Controls.Add(this._inFaultTnComboBox);
            this.Controls.Add(this._inUcComboBox);
            this.Controls.Add(this._inUbComboBox);
            this.Controls.Add(this._inUaComboBox);
            this.Controls.Add(this._displayComboBox);
            this.Controls.Add(this._measureComboBox);
            this.Controls.Add(this._ktnLabel);
            this.Controls.Add(this._inUcLabel);
            this.Controls.Add(this._inUbLabel);
            this.Controls.Add(this._inUaLabel);
            this.Controls.Add(this._displayLabel);
            this.Controls.Add(this._measureLabel);
            this.Name = "GroupParamSideControl";
            this.Size = new System.Drawing.Size(291, 201);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
