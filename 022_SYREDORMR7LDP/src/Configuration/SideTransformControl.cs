/*
 * A WinForms user control that holds the input fields for one side of a measuring-transformer
 * setup and ties them to a validator for SideStruct. The constructor builds the child controls
 * first, and then Init pairs each field with its allowed values or its numeric rule. SetValues
 * records which side this control shows and enables fields by a flag. IsTransDzl then shows, hides
 * or enables fields by branching on that stored side, so SetValues has to run before it. Neither
 * method changes field values; both only switch Visible and Enabled on label and field pairs.
 */
#region using
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;
using SYREDOR.Forms.ValidatingClasses.New.Validators;
using SYREDOR.Forms.ValidatingClasses.Rules;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
#endregion

namespace SYREDOR.MR7LDP.Configuration
{
    public class SideTransformControl : UserControl
    {
        /// <summary>
        /// Set only by SetValues. Until then it holds the enum's default value 0, which is FIRST,
        /// so the IsTransDzl setter acts as for the first side.
        /// </summary>
        private Side SideNumber;
        private bool _isSideN;
        private bool _isSide1;

        /// <summary>
        /// The integer passed to SetValues is cast straight to this enum, so 0 is FIRST and 1 is
        /// SECOND. Any other number gives an undefined value that matches neither switch case, and
        /// nothing changes.
        /// </summary>
        private enum Side { FIRST, SECOND }
        #region Окна


        private Point _unPolarLabelLocation;
        private Point _uabcPolarLabelLocation;
        private Point _groupLabelLocation;

        private Point _typeLabelLocation;

        private Point _unLabelLocation;
        private Point _unTextBoxLocation;
        private Point _unPolarComboBoxLocation;
        private Point _uabcPolarComboBoxLocation;
        private Point _groupComboBoxLocation;
        private Point _typeComboBoxLocation;
        
        #endregion

        private ComboBox _unPolarComboBox;
        private Label _unPolarLabel;
        private ComboBox _uabcPolarComboBox;
        private Label _uabcPolarLabel;
        private ComboBox _koefTtComboBox;
        private Label _koefTtLabel;
        private ComboBox _iTtnpComboBox;
        private MaskedTextBox _ittnpTextBox;
        private Label _ittnpLabel;
        private ComboBox _iTtComboBox;
        private MaskedTextBox _ittTextBox;
        private Label _ittLabel;
        private ComboBox _typeComboBox;
        private Label _typeLabel;
        private ComboBox _inlnComboBox;
        private ComboBox _inlcComboBox;
        private ComboBox _inlbComboBox;
        private ComboBox _inlaComboBox;
        private Label _inInLabel;
        private Label _inIcLabel;
        private Label _inIbLabel;
        private Label _inIaLabel;
        private Label _groupLabel;
        private ComboBox _groupComboBox;
        private Label _ttTypeLabel;
        private ComboBox _ttTypeComboBox;
        private Label _tokinLabel;
        private ComboBox _tokinComboBox;
        private MaskedTextBox _unTextBox;
        private Label _unLabel;
        private Label _snLabel;
        private MaskedTextBox _snTextBox;
        private System.ComponentModel.IContainer components = null;

        public SideTransformControl()
        {
            // Must come before Init, because Init passes the combo boxes and text boxes created
            // here into the control infos; in the other order they would still be null.
            this.InitializeComponent();
            this.Init();
        }

        public void Init()
        {
            // Combo boxes get a list of allowed strings, and text boxes get a rule. Sn and Un use
            // a CustomDoubleRule built with bounds 0 and 1024, and the two current text boxes use
            // the ushort rule. Calling Init again replaces the validator with a new one that has
            // its own ToolTip.
            this.SideStructValidator = new NewStructValidator<SideStruct>
                (
                    new ToolTip(),
                    new ControlInfoCombo(this._inlaComboBox, StringsConfig.NumberInputI),
                    new ControlInfoCombo(this._inlbComboBox, StringsConfig.NumberInputI),
                    new ControlInfoCombo(this._inlcComboBox, StringsConfig.NumberInputI),
                    new ControlInfoCombo(this._inlnComboBox, StringsConfig.NumberInputI),
                    new ControlInfoText(this._snTextBox, new SYREDOR.Forms.ValidatingClasses.Rules.Double.CustomDoubleRule(0, 1024)),
                    new ControlInfoText(this._unTextBox, new SYREDOR.Forms.ValidatingClasses.Rules.Double.CustomDoubleRule(0, 1024)), 
                    new ControlInfoCombo(this._typeComboBox, StringsConfig.SideType),
                    new ControlInfoCombo(this._groupComboBox, StringsConfig.SideGroup),
                    new ControlInfoCombo(this._iTtComboBox, StringsConfig.SignTT),
                    new ControlInfoText(this._ittTextBox, RulesContainer.UshortRule),
                    new ControlInfoCombo(this._iTtnpComboBox, StringsConfig.SignTT),
                    new ControlInfoText(this._ittnpTextBox, RulesContainer.UshortRule),
                    new ControlInfoCombo(this._koefTtComboBox, StringsConfig.CoefSchemaTT),
                    new ControlInfoCombo(this._tokinComboBox, StringsConfig.InpIn),
                    new ControlInfoCombo(this._ttTypeComboBox, StringsConfig.TtType),
                    new ControlInfoCombo(this._uabcPolarComboBox, StringsConfig.PolarisUabc),
                    new ControlInfoCombo(this._unPolarComboBox, StringsConfig.PolarisUn)
                );
        }

        /// <summary>
        /// Assigned only in Init, so it holds a validator from the end of the constructor onward.
        /// </summary>
        public NewStructValidator<SideStruct> SideStructValidator { get; private set; }

        /// <summary>
        /// For example, SetValues(1, false) hides the Sn, current input and TT type pairs, and it
        /// disables the coefficient, Un, type and group pairs. The FIRST branch does not make
        /// visible again any pair that an earlier SECOND call hid.
        /// </summary>
        public void SetValues(int i, bool transDzl)
        {
            this.SideNumber = (Side)i;
            switch (this.SideNumber)
            {
                case Side.FIRST:
                    // On the first side the group pair is made visible before its Enabled state
                    // follows transDzl; every other pair listed keeps the visibility it already
                    // had.
                    this._groupLabel.Visible = this._groupComboBox.Visible = true;
                    this._groupLabel.Enabled = this._groupComboBox.Enabled = transDzl;
                    this._snLabel.Enabled = this._snTextBox.Enabled = transDzl;
                    this._koefTtLabel.Enabled = this._koefTtComboBox.Enabled = transDzl;
                    this._unLabel.Enabled = this._unTextBox.Enabled = transDzl;
                    this._typeLabel.Enabled = this._typeComboBox.Enabled = transDzl;
                    break;
                case Side.SECOND:
                    this._snLabel.Visible = this._snTextBox.Visible = false;
                    this._tokinLabel.Visible = this._tokinComboBox.Visible = false;
                    this._ttTypeLabel.Visible = this._ttTypeComboBox.Visible = false;
                    this._koefTtLabel.Enabled = this._koefTtComboBox.Enabled = transDzl;
                    this._unLabel.Enabled = this._unTextBox.Enabled = transDzl;
                    this._typeLabel.Enabled = this._typeComboBox.Enabled = transDzl;
                    this._groupLabel.Enabled = this._groupComboBox.Enabled = transDzl;
                    break;
            }
        }

        /// <summary>
        /// Write-only. For example, setting it to true on the first side shows Sn, Un, the
        /// coefficient and the current input, and hides the group pair; false does the reverse.
        /// </summary>
        public bool IsTransDzl
        {
            set
            {
                switch (this.SideNumber)
                {
                    case Side.FIRST:
                        this._snLabel.Visible = this._snTextBox.Visible = value;
                        this._unLabel.Visible = this._unTextBox.Visible = value;
                        this._koefTtLabel.Visible = this._koefTtComboBox.Visible = value;
                        this._tokinLabel.Visible = this._tokinComboBox.Visible = value;
                        // The group pair is always the opposite of the four pairs above: one set
                        // is shown while the other is hidden.
                        this._groupLabel.Visible = this._groupComboBox.Visible = !value;
                        break;
                    case Side.SECOND:
                        // On the second side only Sn changes visibility. The true value hides Sn,
                        // enables Un and disables the coefficient and current input pairs, and
                        // false does the reverse.
                        this._snLabel.Visible = this._snTextBox.Visible = !value;
                        this._unLabel.Enabled = this._unTextBox.Enabled = value;
                        this._koefTtLabel.Enabled = this._koefTtComboBox.Enabled = !value;
                        this._tokinLabel.Enabled = this._tokinComboBox.Enabled = !value;
                        break;
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container when one exists. The base call then disposes the control
        /// and the child controls added in InitializeComponent.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._unPolarComboBox = new System.Windows.Forms.ComboBox();
            this._unPolarLabel = new System.Windows.Forms.Label();
            this._uabcPolarComboBox = new System.Windows.Forms.ComboBox();
            this._uabcPolarLabel = new System.Windows.Forms.Label();
            this._koefTtComboBox = new System.Windows.Forms.ComboBox();
            this._koefTtLabel = new System.Windows.Forms.Label();
            this._iTtnpComboBox = new System.Windows.Forms.ComboBox();
            this._ittnpTextBox = new System.Windows.Forms.MaskedTextBox();
            this._ittnpLabel = new System.Windows.Forms.Label();
            this._iTtComboBox = new System.Windows.Forms.ComboBox();
            this._ittTextBox = new System.Windows.Forms.MaskedTextBox();
            this._ittLabel = new System.Windows.Forms.Label();
            this._typeComboBox = new System.Windows.Forms.ComboBox();
            this._typeLabel = new System.Windows.Forms.Label();
            this._inlnComboBox = new System.Windows.Forms.ComboBox();
            this._inlcComboBox = new System.Windows.Forms.ComboBox();
            this._inlbComboBox = new System.Windows.Forms.ComboBox();
            this._inlaComboBox = new System.Windows.Forms.ComboBox();
            this._inInLabel = new System.Windows.Forms.Label();
            this._inIcLabel = new System.Windows.Forms.Label();
            this._inIbLabel = new System.Windows.Forms.Label();
            this._inIaLabel = new System.Windows.Forms.Label();
            this._groupLabel = new System.Windows.Forms.Label();
            this._groupComboBox = new System.Windows.Forms.ComboBox();
            this._ttTypeLabel = new System.Windows.Forms.Label();
            this._ttTypeComboBox = new System.Windows.Forms.ComboBox();
            this._tokinLabel = new System.Windows.Forms.Label();
            this._tokinComboBox = new System.Windows.Forms.ComboBox();
            this._unTextBox = new System.Windows.Forms.MaskedTextBox();
            this._unLabel = new System.Windows.Forms.Label();
            this._snLabel = new System.Windows.Forms.Label();
            this._snTextBox = new System.Windows.Forms.MaskedTextBox();
            this.SuspendLayout();
            // 
            // _unPolarComboBox
            // 
            this._unPolarComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._unPolarComboBox.FormattingEnabled = true;
            this._unPolarComboBox.Location = new System.Drawing.Point(96, 188);
            this._unPolarComboBox.Name = "_unPolarComboBox";
            this._unPolarComboBox.Size = new System.Drawing.Size(68, 21);
            this._unPolarComboBox.TabIndex = 72;
            // 
            // _unPolarLabel
            // 
            this._unPolarLabel.AutoSize = true;
            this._unPolarLabel.Location = new System.Drawing.Point(21, 192);
            this._unPolarLabel.Name = "_unPolarLabel";
            this._unPolarLabel.Size = new System.Drawing.Size(69, 13);
            this._unPolarLabel.TabIndex = 69;
            this._unPolarLabel.Text = "Un поляриз.";
            // 
            // _uabcPolarComboBox
            // 
            this._uabcPolarComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._uabcPolarComboBox.FormattingEnabled = true;
            this._uabcPolarComboBox.Location = new System.Drawing.Point(96, 163);
            this._uabcPolarComboBox.Name = "_uabcPolarComboBox";
            this._uabcPolarComboBox.Size = new System.Drawing.Size(68, 21);
            this._uabcPolarComboBox.TabIndex = 71;
            // 
            // _uabcPolarLabel
            // 
            this._uabcPolarLabel.AutoSize = true;
            this._uabcPolarLabel.Location = new System.Drawing.Point(21, 163);
            this._uabcPolarLabel.Name = "_uabcPolarLabel";
            this._uabcPolarLabel.Size = new System.Drawing.Size(52, 26);
            this._uabcPolarLabel.TabIndex = 68;
            this._uabcPolarLabel.Text = "Uabc \r\nполяриз.";
            // 
            // _koefTtComboBox
            // 
            this._koefTtComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._koefTtComboBox.FormattingEnabled = true;
            this._koefTtComboBox.Location = new System.Drawing.Point(277, 63);
            this._koefTtComboBox.Name = "_koefTtComboBox";
            this._koefTtComboBox.Size = new System.Drawing.Size(68, 21);
            this._koefTtComboBox.TabIndex = 66;
            // 
            // _koefTtLabel
            // 
            this._koefTtLabel.AutoSize = true;
            this._koefTtLabel.Location = new System.Drawing.Point(190, 67);
            this._koefTtLabel.Name = "_koefTtLabel";
            this._koefTtLabel.Size = new System.Drawing.Size(73, 13);
            this._koefTtLabel.TabIndex = 65;
            this._koefTtLabel.Text = "Коэф. схемы";
            // 
            // _iTtnpComboBox
            // 
            this._iTtnpComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._iTtnpComboBox.FormattingEnabled = true;
            this._iTtnpComboBox.Location = new System.Drawing.Point(241, 38);
            this._iTtnpComboBox.Name = "_iTtnpComboBox";
            this._iTtnpComboBox.Size = new System.Drawing.Size(33, 21);
            this._iTtnpComboBox.TabIndex = 64;
            // 
            // _ittnpTextBox
            // 
            this._ittnpTextBox.Location = new System.Drawing.Point(277, 38);
            this._ittnpTextBox.Name = "_ittnpTextBox";
            this._ittnpTextBox.Size = new System.Drawing.Size(68, 20);
            this._ittnpTextBox.TabIndex = 62;
            // 
            // _ittnpLabel
            // 
            this._ittnpLabel.AutoSize = true;
            this._ittnpLabel.Location = new System.Drawing.Point(190, 42);
            this._ittnpLabel.Name = "_ittnpLabel";
            this._ittnpLabel.Size = new System.Drawing.Size(45, 13);
            this._ittnpLabel.TabIndex = 63;
            this._ittnpLabel.Text = "Iттнп, A";
            // 
            // _iTtComboBox
            // 
            this._iTtComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._iTtComboBox.FormattingEnabled = true;
            this._iTtComboBox.Location = new System.Drawing.Point(241, 13);
            this._iTtComboBox.Name = "_iTtComboBox";
            this._iTtComboBox.Size = new System.Drawing.Size(33, 21);
            this._iTtComboBox.TabIndex = 61;
            // 
            // _ittTextBox
            // 
            this._ittTextBox.Location = new System.Drawing.Point(277, 13);
            this._ittTextBox.Name = "_ittTextBox";
            this._ittTextBox.Size = new System.Drawing.Size(68, 20);
            this._ittTextBox.TabIndex = 59;
            // 
            // _ittLabel
            // 
            this._ittLabel.AutoSize = true;
            this._ittLabel.Location = new System.Drawing.Point(190, 17);
            this._ittLabel.Name = "_ittLabel";
            this._ittLabel.Size = new System.Drawing.Size(33, 13);
            this._ittLabel.TabIndex = 60;
            this._ittLabel.Text = "Iтт, A";
            // 
            // _typeComboBox
            // 
            this._typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._typeComboBox.FormattingEnabled = true;
            this._typeComboBox.Location = new System.Drawing.Point(222, 138);
            this._typeComboBox.Name = "_typeComboBox";
            this._typeComboBox.Size = new System.Drawing.Size(178, 21);
            this._typeComboBox.TabIndex = 58;
            // 
            // _typeLabel
            // 
            this._typeLabel.AutoSize = true;
            this._typeLabel.Location = new System.Drawing.Point(190, 142);
            this._typeLabel.Name = "_typeLabel";
            this._typeLabel.Size = new System.Drawing.Size(26, 13);
            this._typeLabel.TabIndex = 57;
            this._typeLabel.Text = "Тип";
            // 
            // _inlnComboBox
            // 
            this._inlnComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inlnComboBox.FormattingEnabled = true;
            this._inlnComboBox.Location = new System.Drawing.Point(96, 88);
            this._inlnComboBox.Name = "_inlnComboBox";
            this._inlnComboBox.Size = new System.Drawing.Size(80, 21);
            this._inlnComboBox.TabIndex = 53;
            // 
            // _inlcComboBox
            // 
            this._inlcComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inlcComboBox.FormattingEnabled = true;
            this._inlcComboBox.Location = new System.Drawing.Point(96, 63);
            this._inlcComboBox.Name = "_inlcComboBox";
            this._inlcComboBox.Size = new System.Drawing.Size(80, 21);
            this._inlcComboBox.TabIndex = 52;
            // 
            // _inlbComboBox
            // 
            this._inlbComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inlbComboBox.FormattingEnabled = true;
            this._inlbComboBox.Location = new System.Drawing.Point(96, 38);
            this._inlbComboBox.Name = "_inlbComboBox";
            this._inlbComboBox.Size = new System.Drawing.Size(80, 21);
            this._inlbComboBox.TabIndex = 51;
            // 
            // _inlaComboBox
            // 
            this._inlaComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._inlaComboBox.FormattingEnabled = true;
            this._inlaComboBox.Location = new System.Drawing.Point(96, 13);
            this._inlaComboBox.Name = "_inlaComboBox";
            this._inlaComboBox.Size = new System.Drawing.Size(80, 21);
            this._inlaComboBox.TabIndex = 50;
            // 
            // _inInLabel
            // 
            this._inInLabel.AutoSize = true;
            this._inInLabel.Location = new System.Drawing.Point(21, 92);
            this._inInLabel.Name = "_inInLabel";
            this._inInLabel.Size = new System.Drawing.Size(34, 13);
            this._inInLabel.TabIndex = 49;
            this._inInLabel.Text = "Вх. In";
            // 
            // _inIcLabel
            // 
            this._inIcLabel.AutoSize = true;
            this._inIcLabel.Location = new System.Drawing.Point(21, 67);
            this._inIcLabel.Name = "_inIcLabel";
            this._inIcLabel.Size = new System.Drawing.Size(34, 13);
            this._inIcLabel.TabIndex = 47;
            this._inIcLabel.Text = "Вх. Ic";
            // 
            // _inIbLabel
            // 
            this._inIbLabel.AutoSize = true;
            this._inIbLabel.Location = new System.Drawing.Point(21, 42);
            this._inIbLabel.Name = "_inIbLabel";
            this._inIbLabel.Size = new System.Drawing.Size(34, 13);
            this._inIbLabel.TabIndex = 46;
            this._inIbLabel.Text = "Вх. Ib";
            // 
            // _inIaLabel
            // 
            this._inIaLabel.AutoSize = true;
            this._inIaLabel.Location = new System.Drawing.Point(21, 17);
            this._inIaLabel.Name = "_inIaLabel";
            this._inIaLabel.Size = new System.Drawing.Size(34, 13);
            this._inIaLabel.TabIndex = 45;
            this._inIaLabel.Text = "Вх. Ia";
            // 
            // _groupLabel
            // 
            this._groupLabel.AutoSize = true;
            this._groupLabel.Location = new System.Drawing.Point(190, 167);
            this._groupLabel.Name = "_groupLabel";
            this._groupLabel.Size = new System.Drawing.Size(42, 13);
            this._groupLabel.TabIndex = 57;
            this._groupLabel.Text = "Группа";
            // 
            // _groupComboBox
            // 
            this._groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._groupComboBox.FormattingEnabled = true;
            this._groupComboBox.Location = new System.Drawing.Point(277, 163);
            this._groupComboBox.Name = "_groupComboBox";
            this._groupComboBox.Size = new System.Drawing.Size(68, 21);
            this._groupComboBox.TabIndex = 58;
            // 
            // _ttTypeLabel
            // 
            this._ttTypeLabel.AutoSize = true;
            this._ttTypeLabel.Location = new System.Drawing.Point(190, 117);
            this._ttTypeLabel.Name = "_ttTypeLabel";
            this._ttTypeLabel.Size = new System.Drawing.Size(43, 13);
            this._ttTypeLabel.TabIndex = 73;
            this._ttTypeLabel.Text = "Тип ТТ";
            // 
            // _ttTypeComboBox
            // 
            this._ttTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ttTypeComboBox.FormattingEnabled = true;
            this._ttTypeComboBox.Location = new System.Drawing.Point(256, 113);
            this._ttTypeComboBox.Name = "_ttTypeComboBox";
            this._ttTypeComboBox.Size = new System.Drawing.Size(89, 21);
            this._ttTypeComboBox.TabIndex = 74;
            // 
            // _tokinLabel
            // 
            this._tokinLabel.AutoSize = true;
            this._tokinLabel.Location = new System.Drawing.Point(190, 92);
            this._tokinLabel.Name = "_tokinLabel";
            this._tokinLabel.Size = new System.Drawing.Size(78, 13);
            this._tokinLabel.TabIndex = 67;
            this._tokinLabel.Text = "Токовый вход";
            // 
            // _tokinComboBox
            // 
            this._tokinComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tokinComboBox.FormattingEnabled = true;
            this._tokinComboBox.Location = new System.Drawing.Point(277, 88);
            this._tokinComboBox.Name = "_tokinComboBox";
            this._tokinComboBox.Size = new System.Drawing.Size(68, 21);
            this._tokinComboBox.TabIndex = 70;
            // 
            // _unTextBox
            // 
            this._unTextBox.Location = new System.Drawing.Point(96, 138);
            this._unTextBox.Name = "_unTextBox";
            this._unTextBox.Size = new System.Drawing.Size(68, 20);
            this._unTextBox.TabIndex = 55;
            // 
            // _unLabel
            // 
            this._unLabel.AutoSize = true;
            this._unLabel.Location = new System.Drawing.Point(21, 142);
            this._unLabel.Name = "_unLabel";
            this._unLabel.Size = new System.Drawing.Size(40, 13);
            this._unLabel.TabIndex = 56;
            this._unLabel.Text = "Uн, кВ";
            // 
            // _snLabel
            // 
            this._snLabel.AutoSize = true;
            this._snLabel.Location = new System.Drawing.Point(21, 117);
            this._snLabel.Name = "_snLabel";
            this._snLabel.Size = new System.Drawing.Size(49, 13);
            this._snLabel.TabIndex = 54;
            this._snLabel.Text = "Sн, МВА";
            // 
            // _snTextBox
            // 
            this._snTextBox.Location = new System.Drawing.Point(96, 113);
            this._snTextBox.Name = "_snTextBox";
            this._snTextBox.Size = new System.Drawing.Size(68, 20);
            this._snTextBox.TabIndex = 48;
            // 
            // SideTransformControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._ttTypeComboBox);
            this.Controls.Add(this._ttTypeLabel);
            this.Controls.Add(this._unPolarComboBox);
            this.Controls.Add(this._unPolarLabel);
            this.Controls.Add(this._uabcPolarComboBox);
            this.Controls.Add(this._uabcPolarLabel);
            this.Controls.Add(this._tokinComboBox);
            this.Controls.Add(this._tokinLabel);
            this.Controls.Add(this._koefTtComboBox);
            this.Controls.Add(this._koefTtLabel);
            this.Controls.Add(this._iTtnpComboBox);
            this.Controls.Add(this._ittnpTextBox);
            this.Controls.Add(this._ittnpLabel);
            this.Controls.Add(this._iTtComboBox);
            this.Controls.Add(this._ittTextBox);
            this.Controls.Add(this._ittLabel);
            this.Controls.Add(this._groupComboBox);
            this.Controls.Add(this._groupLabel);
            this.Controls.Add(this._typeComboBox);
            this.Controls.Add(this._typeLabel);
            this.Controls.Add(this._unTextBox);
            this.Controls.Add(this._unLabel);
            this.Controls.Add(this._snTextBox);
            this.Controls.Add(this._snLabel);
            this.Controls.Add(this._inlnComboBox);
            this.Controls.Add(this._inlcComboBox);
            this.Controls.Add(this._inlbComboBox);
            this.Controls.Add(this._inlaComboBox);
            this.Controls.Add(this._inInLabel);
            this.Controls.Add(this._inIcLabel);
            this.Controls.Add(this._inIbLabel);
            this.Controls.Add(this._inIaLabel);
            this.Name = "SideTransformControl";
            this.Size = new System.Drawing.Size(411, 225);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
