/*
 * Lays out the emulation form's current, voltage and discrete input controls and its
 * timing-trigger checkboxes, and hooks their events to the form's handlers.
 */
#region

using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms;
using SYREDOR.Interfaces;

#endregion

namespace SYREDOR.MR761.Version300.Emulation
{
    /// <summary>
    /// Эмуляция сигналов
    /// </summary>
    public partial class EmulationForm : Form, IFormView, INodeView
    {
        /// <summary>
        /// The _step increment bits {1,0,0,131072} put a scale of 2 in bits 16–23, so each click
        /// steps by 0.01.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _startTime = new CheckBox();
            _signal = new ComboBox();
            toolTip1 = new ToolTip(components);
            label31 = new Label();
            button2 = new Button();
            label32 = new Label();
            label33 = new Label();
            _status = new MaskedTextBox();
            _step = new NumericUpDown();
            groupBox5 = new GroupBox();
            _timeSignal = new Label();
            label35 = new Label();
            groupBox8 = new GroupBox();
            _startK1 = new CheckBox();
            _startK2 = new CheckBox();
            checkBox38 = new CheckBox();
            checkBox35 = new CheckBox();
            checkBox1 = new CheckBox();
            checkBox34 = new CheckBox();
            checkBox2 = new CheckBox();
            checkBox36 = new CheckBox();
            checkBox3 = new CheckBox();
            checkBox33 = new CheckBox();
            checkBox4 = new CheckBox();
            checkBox37 = new CheckBox();
            checkBox5 = new CheckBox();
            checkBox32 = new CheckBox();
            checkBox6 = new CheckBox();
            checkBox31 = new CheckBox();
            checkBox7 = new CheckBox();
            checkBox39 = new CheckBox();
            checkBox8 = new CheckBox();
            checkBox30 = new CheckBox();
            checkBox9 = new CheckBox();
            checkBox40 = new CheckBox();
            checkBox10 = new CheckBox();
            checkBox29 = new CheckBox();
            checkBox11 = new CheckBox();
            checkBox28 = new CheckBox();
            checkBox12 = new CheckBox();
            checkBox27 = new CheckBox();
            checkBox13 = new CheckBox();
            checkBox26 = new CheckBox();
            checkBox14 = new CheckBox();
            checkBox25 = new CheckBox();
            checkBox15 = new CheckBox();
            checkBox24 = new CheckBox();
            checkBox16 = new CheckBox();
            checkBox23 = new CheckBox();
            checkBox17 = new CheckBox();
            checkBox22 = new CheckBox();
            checkBox18 = new CheckBox();
            checkBox21 = new CheckBox();
            checkBox19 = new CheckBox();
            checkBox20 = new CheckBox();
            voltageCheckGroupBox = new GroupBox();
            _startFazaUc = new CheckBox();
            _startUa = new CheckBox();
            _startFUn1 = new CheckBox();
            _startUb = new CheckBox();
            _startUc = new CheckBox();
            _startFUn = new CheckBox();
            _startUn = new CheckBox();
            _startUn1 = new CheckBox();
            _startFUc = new CheckBox();
            _startFazaUa = new CheckBox();
            _startFazaUb = new CheckBox();
            _startFUb = new CheckBox();
            _startFazaUn = new CheckBox();
            _startFazaUn1 = new CheckBox();
            _startFUa = new CheckBox();
            groupBox6 = new GroupBox();
            _startFazaB = new CheckBox();
            _startFazaN = new CheckBox();
            _startFazaC = new CheckBox();
            _startFazaA = new CheckBox();
            _startIn = new CheckBox();
            _startIc = new CheckBox();
            _startFa = new CheckBox();
            _startIa = new CheckBox();
            _startIb = new CheckBox();
            _startFb = new CheckBox();
            _startFc = new CheckBox();
            _startFn = new CheckBox();
            _writeEmulButton = new CheckBox();
            label34 = new Label();
            groupBox9 = new GroupBox();
            voltageGroupBox = new GroupBox();
            FUn1 = new MaskedTextBox();
            Ua = new MaskedTextBox();
            _fazaUabutUp = new Button();
            _FUn1butDown = new Button();
            Un1 = new MaskedTextBox();
            _fazaUabutDown = new Button();
            _FUn1butUp = new Button();
            _Un1butDown = new Button();
            fazaUa = new MaskedTextBox();
            FUn = new MaskedTextBox();
            _Un1butUp = new Button();
            _fazaUbbutUp = new Button();
            _FUnbutDown = new Button();
            Un = new MaskedTextBox();
            _fazaUbbutDown = new Button();
            _FUnbutUp = new Button();
            _UnbutDown = new Button();
            fazaUb = new MaskedTextBox();
            FUc = new MaskedTextBox();
            _UnbutUp = new Button();
            _fazaUcbutUp = new Button();
            _FUcbutDown = new Button();
            Uc = new MaskedTextBox();
            _fazaUcbutDown = new Button();
            _FUcbutUp = new Button();
            _UcbutDown = new Button();
            fazaUc = new MaskedTextBox();
            FUb = new MaskedTextBox();
            _UcbutUp = new Button();
            _fazaUnbutUp = new Button();
            _FUbbutDown = new Button();
            Ub = new MaskedTextBox();
            _fazaUnbutDown = new Button();
            _FUbbutUp = new Button();
            _UbbutDown = new Button();
            fazaUn = new MaskedTextBox();
            FUa = new MaskedTextBox();
            _UbbutUp = new Button();
            _fazaUn1butUp = new Button();
            _FUabutDown = new Button();
            _UabutDown = new Button();
            _fazaUn1butDown = new Button();
            _FUabutUp = new Button();
            _UabutUp = new Button();
            fazaUn1 = new MaskedTextBox();
            label18 = new Label();
            label28 = new Label();
            label17 = new Label();
            label29 = new Label();
            label16 = new Label();
            label30 = new Label();
            label21 = new Label();
            label25 = new Label();
            label20 = new Label();
            label26 = new Label();
            label19 = new Label();
            label27 = new Label();
            label24 = new Label();
            label22 = new Label();
            label23 = new Label();
            groupBox2 = new GroupBox();
            _k2 = new CheckBox();
            _k1 = new CheckBox();
            _d40 = new CheckBox();
            _d39 = new CheckBox();
            _d38 = new CheckBox();
            _d37 = new CheckBox();
            _d36 = new CheckBox();
            _d35 = new CheckBox();
            _d34 = new CheckBox();
            _d33 = new CheckBox();
            _d32 = new CheckBox();
            _d31 = new CheckBox();
            _d30 = new CheckBox();
            _d29 = new CheckBox();
            _d28 = new CheckBox();
            _d27 = new CheckBox();
            _d26 = new CheckBox();
            _d25 = new CheckBox();
            _d24 = new CheckBox();
            _d23 = new CheckBox();
            _d22 = new CheckBox();
            _d21 = new CheckBox();
            _d20 = new CheckBox();
            _d19 = new CheckBox();
            _d18 = new CheckBox();
            _d17 = new CheckBox();
            _d16 = new CheckBox();
            _d15 = new CheckBox();
            _d14 = new CheckBox();
            _d13 = new CheckBox();
            _d12 = new CheckBox();
            _d11 = new CheckBox();
            _d10 = new CheckBox();
            _d9 = new CheckBox();
            _d8 = new CheckBox();
            _d7 = new CheckBox();
            _d6 = new CheckBox();
            _d5 = new CheckBox();
            _d4 = new CheckBox();
            _d3 = new CheckBox();
            _d2 = new CheckBox();
            _d1 = new CheckBox();
            groupBox4 = new GroupBox();
            Ia = new MaskedTextBox();
            Fn1 = new MaskedTextBox();
            label1 = new Label();
            _Fn1butDown = new Button();
            label2 = new Label();
            _Fn1butUp = new Button();
            label3 = new Label();
            Fn = new MaskedTextBox();
            label6 = new Label();
            _FnbutDown = new Button();
            label5 = new Label();
            _FnbutUp = new Button();
            label4 = new Label();
            Fc = new MaskedTextBox();
            label9 = new Label();
            _FcbutDown = new Button();
            label8 = new Label();
            _FcbutUp = new Button();
            label7 = new Label();
            Fb = new MaskedTextBox();
            label12 = new Label();
            _FbbutDown = new Button();
            label11 = new Label();
            _FbbutUp = new Button();
            label10 = new Label();
            Fa = new MaskedTextBox();
            label15 = new Label();
            _FabutDown = new Button();
            label14 = new Label();
            _FabutUp = new Button();
            label13 = new Label();
            fazan1 = new MaskedTextBox();
            _IabutUp = new Button();
            _FazaN1butDown = new Button();
            _IabutDown = new Button();
            _FazaN1butUp = new Button();
            _IbbutUp = new Button();
            fazaIn = new MaskedTextBox();
            _IbbutDown = new Button();
            _fazaNbutDown = new Button();
            Ib = new MaskedTextBox();
            _fazaNbutUp = new Button();
            _IcbutUp = new Button();
            fazaIc = new MaskedTextBox();
            _IcbutDown = new Button();
            _fazaCbutDown = new Button();
            Ic = new MaskedTextBox();
            _fazaCbutUp = new Button();
            _InbutUp = new Button();
            fazaIb = new MaskedTextBox();
            _InbutDown = new Button();
            _fazaBbutDown = new Button();
            In = new MaskedTextBox();
            _fazaBbutUp = new Button();
            _In1butUp = new Button();
            fazaIa = new MaskedTextBox();
            _In1butDown = new Button();
            _fazaAbutDown = new Button();
            In1 = new MaskedTextBox();
            _fazaAbutUp = new Button();
            _time = new Label();
            _labelStatus = new Label();
            _kvit = new Button();
            kvitTooltip = new ToolTip(components);
            _exitEmulation = new CheckBox();
            _statusLedControl = new LedControl();
            _step.BeginInit();
            groupBox5.SuspendLayout();
            groupBox8.SuspendLayout();
            voltageCheckGroupBox.SuspendLayout();
            groupBox6.SuspendLayout();
            groupBox9.SuspendLayout();
            voltageGroupBox.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox4.SuspendLayout();
            SuspendLayout();
            // 
            // _startTime
            // 
            _startTime.AutoSize = true;
            _startTime.Location = new Point(16, 55);
            _startTime.Name = "_startTime";
            _startTime.Size = new Size(173, 17);
            _startTime.TabIndex = 0;
            _startTime.Text = "Старт по любому изменению";
            _startTime.UseVisualStyleBackColor = true;
            _startTime.CheckedChanged += _startTime_CheckedChanged;
            // 
            // _signal
            // 
            _signal.FormattingEnabled = true;
            _signal.Location = new Point(117, 27);
            _signal.Name = "_signal";
            _signal.Size = new Size(96, 21);
            _signal.TabIndex = 1;
            _signal.SelectedIndexChanged += _signal_SelectedIndexChanged;
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new Point(34, 404);
            label31.Name = "label31";
            label31.Size = new Size(36, 13);
            label31.TabIndex = 65;
            label31.Text = "Шаг  :";
            // 
            // button2
            // 
            button2.Location = new Point(175, 442);
            button2.Name = "button2";
            button2.Size = new Size(140, 33);
            button2.TabIndex = 67;
            button2.Text = "Прочитать эмуляцию";
            button2.UseVisualStyleBackColor = true;
            button2.Click += readEmulation_Click;
            // 
            // label32
            // 
            label32.Location = new Point(6, 485);
            label32.Name = "label32";
            label32.Size = new Size(118, 35);
            label32.TabIndex = 68;
            label32.Text = "Время с момента подачи воздействия";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new Point(161, 404);
            label33.Name = "label33";
            label33.Size = new Size(135, 13);
            label33.TabIndex = 70;
            label33.Text = "Время режима эмуляции";
            // 
            // _status
            // 
            _status.Location = new Point(195, 500);
            _status.Name = "_status";
            _status.Size = new Size(29, 20);
            _status.TabIndex = 73;
            _status.Visible = false;
            _status.TextChanged += _status_TextChanged;
            // 
            // _step
            // 
            _step.DecimalPlaces = 2;
            _step.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            _step.Location = new Point(77, 404);
            _step.Name = "_step";
            _step.Size = new Size(58, 20);
            _step.TabIndex = 74;
            _step.ValueChanged += numericUpDown1_ValueChanged;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(_timeSignal);
            groupBox5.Controls.Add(label35);
            groupBox5.Controls.Add(label32);
            groupBox5.Controls.Add(groupBox8);
            groupBox5.Controls.Add(voltageCheckGroupBox);
            groupBox5.Controls.Add(groupBox6);
            groupBox5.Controls.Add(_startTime);
            groupBox5.Controls.Add(_signal);
            groupBox5.Controls.Add(_status);
            groupBox5.Location = new Point(474, 3);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new Size(230, 526);
            groupBox5.TabIndex = 75;
            groupBox5.TabStop = false;
            groupBox5.Text = "Расчёт времени";
            // 
            // _timeSignal
            // 
            _timeSignal.AutoSize = true;
            _timeSignal.Location = new Point(154, 488);
            _timeSignal.Name = "_timeSignal";
            _timeSignal.Size = new Size(0, 13);
            _timeSignal.TabIndex = 78;
            // 
            // label35
            // 
            label35.Location = new Point(13, 23);
            label35.Name = "label35";
            label35.Size = new Size(104, 29);
            label35.TabIndex = 77;
            label35.Text = "Сигнал окончания расчёта времени";
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(_startK1);
            groupBox8.Controls.Add(_startK2);
            groupBox8.Controls.Add(checkBox38);
            groupBox8.Controls.Add(checkBox35);
            groupBox8.Controls.Add(checkBox1);
            groupBox8.Controls.Add(checkBox34);
            groupBox8.Controls.Add(checkBox2);
            groupBox8.Controls.Add(checkBox36);
            groupBox8.Controls.Add(checkBox3);
            groupBox8.Controls.Add(checkBox33);
            groupBox8.Controls.Add(checkBox4);
            groupBox8.Controls.Add(checkBox37);
            groupBox8.Controls.Add(checkBox5);
            groupBox8.Controls.Add(checkBox32);
            groupBox8.Controls.Add(checkBox6);
            groupBox8.Controls.Add(checkBox31);
            groupBox8.Controls.Add(checkBox7);
            groupBox8.Controls.Add(checkBox39);
            groupBox8.Controls.Add(checkBox8);
            groupBox8.Controls.Add(checkBox30);
            groupBox8.Controls.Add(checkBox9);
            groupBox8.Controls.Add(checkBox40);
            groupBox8.Controls.Add(checkBox10);
            groupBox8.Controls.Add(checkBox29);
            groupBox8.Controls.Add(checkBox11);
            groupBox8.Controls.Add(checkBox28);
            groupBox8.Controls.Add(checkBox12);
            groupBox8.Controls.Add(checkBox27);
            groupBox8.Controls.Add(checkBox13);
            groupBox8.Controls.Add(checkBox26);
            groupBox8.Controls.Add(checkBox14);
            groupBox8.Controls.Add(checkBox25);
            groupBox8.Controls.Add(checkBox15);
            groupBox8.Controls.Add(checkBox24);
            groupBox8.Controls.Add(checkBox16);
            groupBox8.Controls.Add(checkBox23);
            groupBox8.Controls.Add(checkBox17);
            groupBox8.Controls.Add(checkBox22);
            groupBox8.Controls.Add(checkBox18);
            groupBox8.Controls.Add(checkBox21);
            groupBox8.Controls.Add(checkBox19);
            groupBox8.Controls.Add(checkBox20);
            groupBox8.Location = new Point(5, 284);
            groupBox8.Name = "groupBox8";
            groupBox8.Size = new Size(205, 201);
            groupBox8.TabIndex = 76;
            groupBox8.TabStop = false;
            groupBox8.Text = "Дискреты";
            // 
            // _startK1
            // 
            _startK1.AutoSize = true;
            _startK1.Location = new Point(13, 179);
            _startK1.Name = "_startK1";
            _startK1.Size = new Size(39, 17);
            _startK1.TabIndex = 80;
            _startK1.Text = "K1";
            _startK1.UseVisualStyleBackColor = true;
            // 
            // _startK2
            // 
            _startK2.AutoSize = true;
            _startK2.Location = new Point(60, 179);
            _startK2.Name = "_startK2";
            _startK2.Size = new Size(39, 17);
            _startK2.TabIndex = 81;
            _startK2.Text = "K2";
            _startK2.UseVisualStyleBackColor = true;
            // 
            // checkBox38
            // 
            checkBox38.AutoSize = true;
            checkBox38.Location = new Point(13, 51);
            checkBox38.Name = "checkBox38";
            checkBox38.Size = new Size(41, 17);
            checkBox38.TabIndex = 42;
            checkBox38.Text = "Д3";
            checkBox38.UseVisualStyleBackColor = true;
            // 
            // checkBox35
            // 
            checkBox35.AutoSize = true;
            checkBox35.Location = new Point(13, 100);
            checkBox35.Name = "checkBox35";
            checkBox35.Size = new Size(41, 17);
            checkBox35.TabIndex = 45;
            checkBox35.Text = "Д6";
            checkBox35.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(151, 163);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(47, 17);
            checkBox1.TabIndex = 79;
            checkBox1.Text = "Д40";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox34
            // 
            checkBox34.AutoSize = true;
            checkBox34.Location = new Point(13, 116);
            checkBox34.Name = "checkBox34";
            checkBox34.Size = new Size(41, 17);
            checkBox34.TabIndex = 46;
            checkBox34.Text = "Д7";
            checkBox34.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            checkBox2.AutoSize = true;
            checkBox2.Location = new Point(151, 147);
            checkBox2.Name = "checkBox2";
            checkBox2.Size = new Size(47, 17);
            checkBox2.TabIndex = 78;
            checkBox2.Text = "Д39";
            checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox36
            // 
            checkBox36.AutoSize = true;
            checkBox36.Location = new Point(13, 84);
            checkBox36.Name = "checkBox36";
            checkBox36.Size = new Size(41, 17);
            checkBox36.TabIndex = 44;
            checkBox36.Text = "Д5";
            checkBox36.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            checkBox3.AutoSize = true;
            checkBox3.Location = new Point(151, 131);
            checkBox3.Name = "checkBox3";
            checkBox3.Size = new Size(47, 17);
            checkBox3.TabIndex = 77;
            checkBox3.Text = "Д38";
            checkBox3.UseVisualStyleBackColor = true;
            // 
            // checkBox33
            // 
            checkBox33.AutoSize = true;
            checkBox33.Location = new Point(13, 132);
            checkBox33.Name = "checkBox33";
            checkBox33.Size = new Size(41, 17);
            checkBox33.TabIndex = 47;
            checkBox33.Text = "Д8";
            checkBox33.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            checkBox4.AutoSize = true;
            checkBox4.Location = new Point(151, 115);
            checkBox4.Name = "checkBox4";
            checkBox4.Size = new Size(47, 17);
            checkBox4.TabIndex = 76;
            checkBox4.Text = "Д37";
            checkBox4.UseVisualStyleBackColor = true;
            // 
            // checkBox37
            // 
            checkBox37.AutoSize = true;
            checkBox37.Location = new Point(13, 68);
            checkBox37.Name = "checkBox37";
            checkBox37.Size = new Size(41, 17);
            checkBox37.TabIndex = 43;
            checkBox37.Text = "Д4";
            checkBox37.UseVisualStyleBackColor = true;
            // 
            // checkBox5
            // 
            checkBox5.AutoSize = true;
            checkBox5.Location = new Point(151, 99);
            checkBox5.Name = "checkBox5";
            checkBox5.Size = new Size(47, 17);
            checkBox5.TabIndex = 75;
            checkBox5.Text = "Д36";
            checkBox5.UseVisualStyleBackColor = true;
            // 
            // checkBox32
            // 
            checkBox32.AutoSize = true;
            checkBox32.Location = new Point(13, 148);
            checkBox32.Name = "checkBox32";
            checkBox32.Size = new Size(41, 17);
            checkBox32.TabIndex = 48;
            checkBox32.Text = "Д9";
            checkBox32.UseVisualStyleBackColor = true;
            // 
            // checkBox6
            // 
            checkBox6.AutoSize = true;
            checkBox6.Location = new Point(151, 83);
            checkBox6.Name = "checkBox6";
            checkBox6.Size = new Size(47, 17);
            checkBox6.TabIndex = 74;
            checkBox6.Text = "Д35";
            checkBox6.UseVisualStyleBackColor = true;
            // 
            // checkBox31
            // 
            checkBox31.AutoSize = true;
            checkBox31.Location = new Point(13, 164);
            checkBox31.Name = "checkBox31";
            checkBox31.Size = new Size(47, 17);
            checkBox31.TabIndex = 49;
            checkBox31.Text = "Д10";
            checkBox31.UseVisualStyleBackColor = true;
            // 
            // checkBox7
            // 
            checkBox7.AutoSize = true;
            checkBox7.Location = new Point(151, 67);
            checkBox7.Name = "checkBox7";
            checkBox7.Size = new Size(47, 17);
            checkBox7.TabIndex = 73;
            checkBox7.Text = "Д34";
            checkBox7.UseVisualStyleBackColor = true;
            // 
            // checkBox39
            // 
            checkBox39.AutoSize = true;
            checkBox39.Location = new Point(13, 35);
            checkBox39.Name = "checkBox39";
            checkBox39.Size = new Size(41, 17);
            checkBox39.TabIndex = 41;
            checkBox39.Text = "Д2";
            checkBox39.UseVisualStyleBackColor = true;
            // 
            // checkBox8
            // 
            checkBox8.AutoSize = true;
            checkBox8.Location = new Point(151, 51);
            checkBox8.Name = "checkBox8";
            checkBox8.Size = new Size(47, 17);
            checkBox8.TabIndex = 72;
            checkBox8.Text = "Д33";
            checkBox8.UseVisualStyleBackColor = true;
            // 
            // checkBox30
            // 
            checkBox30.AutoSize = true;
            checkBox30.Location = new Point(61, 19);
            checkBox30.Name = "checkBox30";
            checkBox30.Size = new Size(47, 17);
            checkBox30.TabIndex = 50;
            checkBox30.Text = "Д11";
            checkBox30.UseVisualStyleBackColor = true;
            // 
            // checkBox9
            // 
            checkBox9.AutoSize = true;
            checkBox9.Location = new Point(152, 35);
            checkBox9.Name = "checkBox9";
            checkBox9.Size = new Size(47, 17);
            checkBox9.TabIndex = 71;
            checkBox9.Text = "Д32";
            checkBox9.UseVisualStyleBackColor = true;
            // 
            // checkBox40
            // 
            checkBox40.AutoSize = true;
            checkBox40.Location = new Point(13, 19);
            checkBox40.Name = "checkBox40";
            checkBox40.Size = new Size(41, 17);
            checkBox40.TabIndex = 40;
            checkBox40.Text = "Д1";
            checkBox40.UseVisualStyleBackColor = true;
            // 
            // checkBox10
            // 
            checkBox10.AutoSize = true;
            checkBox10.Location = new Point(152, 19);
            checkBox10.Name = "checkBox10";
            checkBox10.Size = new Size(47, 17);
            checkBox10.TabIndex = 70;
            checkBox10.Text = "Д31";
            checkBox10.UseVisualStyleBackColor = true;
            // 
            // checkBox29
            // 
            checkBox29.AutoSize = true;
            checkBox29.Location = new Point(61, 35);
            checkBox29.Name = "checkBox29";
            checkBox29.Size = new Size(47, 17);
            checkBox29.TabIndex = 51;
            checkBox29.Text = "Д12";
            checkBox29.UseVisualStyleBackColor = true;
            // 
            // checkBox11
            // 
            checkBox11.AutoSize = true;
            checkBox11.Location = new Point(107, 163);
            checkBox11.Name = "checkBox11";
            checkBox11.Size = new Size(47, 17);
            checkBox11.TabIndex = 69;
            checkBox11.Text = "Д30";
            checkBox11.UseVisualStyleBackColor = true;
            // 
            // checkBox28
            // 
            checkBox28.AutoSize = true;
            checkBox28.Location = new Point(60, 51);
            checkBox28.Name = "checkBox28";
            checkBox28.Size = new Size(47, 17);
            checkBox28.TabIndex = 52;
            checkBox28.Text = "Д13";
            checkBox28.UseVisualStyleBackColor = true;
            // 
            // checkBox12
            // 
            checkBox12.AutoSize = true;
            checkBox12.Location = new Point(107, 147);
            checkBox12.Name = "checkBox12";
            checkBox12.Size = new Size(47, 17);
            checkBox12.TabIndex = 68;
            checkBox12.Text = "Д29";
            checkBox12.UseVisualStyleBackColor = true;
            // 
            // checkBox27
            // 
            checkBox27.AutoSize = true;
            checkBox27.Location = new Point(60, 67);
            checkBox27.Name = "checkBox27";
            checkBox27.Size = new Size(47, 17);
            checkBox27.TabIndex = 53;
            checkBox27.Text = "Д14";
            checkBox27.UseVisualStyleBackColor = true;
            // 
            // checkBox13
            // 
            checkBox13.AutoSize = true;
            checkBox13.Location = new Point(107, 131);
            checkBox13.Name = "checkBox13";
            checkBox13.Size = new Size(47, 17);
            checkBox13.TabIndex = 67;
            checkBox13.Text = "Д28";
            checkBox13.UseVisualStyleBackColor = true;
            // 
            // checkBox26
            // 
            checkBox26.AutoSize = true;
            checkBox26.Location = new Point(60, 83);
            checkBox26.Name = "checkBox26";
            checkBox26.Size = new Size(47, 17);
            checkBox26.TabIndex = 54;
            checkBox26.Text = "Д15";
            checkBox26.UseVisualStyleBackColor = true;
            // 
            // checkBox14
            // 
            checkBox14.AutoSize = true;
            checkBox14.Location = new Point(107, 115);
            checkBox14.Name = "checkBox14";
            checkBox14.Size = new Size(47, 17);
            checkBox14.TabIndex = 66;
            checkBox14.Text = "Д27";
            checkBox14.UseVisualStyleBackColor = true;
            // 
            // checkBox25
            // 
            checkBox25.AutoSize = true;
            checkBox25.Location = new Point(60, 99);
            checkBox25.Name = "checkBox25";
            checkBox25.Size = new Size(47, 17);
            checkBox25.TabIndex = 55;
            checkBox25.Text = "Д16";
            checkBox25.UseVisualStyleBackColor = true;
            // 
            // checkBox15
            // 
            checkBox15.AutoSize = true;
            checkBox15.Location = new Point(107, 99);
            checkBox15.Name = "checkBox15";
            checkBox15.Size = new Size(47, 17);
            checkBox15.TabIndex = 65;
            checkBox15.Text = "Д26";
            checkBox15.UseVisualStyleBackColor = true;
            // 
            // checkBox24
            // 
            checkBox24.AutoSize = true;
            checkBox24.Location = new Point(60, 115);
            checkBox24.Name = "checkBox24";
            checkBox24.Size = new Size(47, 17);
            checkBox24.TabIndex = 56;
            checkBox24.Text = "Д17";
            checkBox24.UseVisualStyleBackColor = true;
            // 
            // checkBox16
            // 
            checkBox16.AutoSize = true;
            checkBox16.Location = new Point(107, 83);
            checkBox16.Name = "checkBox16";
            checkBox16.Size = new Size(47, 17);
            checkBox16.TabIndex = 64;
            checkBox16.Text = "Д25";
            checkBox16.UseVisualStyleBackColor = true;
            // 
            // checkBox23
            // 
            checkBox23.AutoSize = true;
            checkBox23.Location = new Point(60, 131);
            checkBox23.Name = "checkBox23";
            checkBox23.Size = new Size(47, 17);
            checkBox23.TabIndex = 57;
            checkBox23.Text = "Д18";
            checkBox23.UseVisualStyleBackColor = true;
            // 
            // checkBox17
            // 
            checkBox17.AutoSize = true;
            checkBox17.Location = new Point(107, 67);
            checkBox17.Name = "checkBox17";
            checkBox17.Size = new Size(47, 17);
            checkBox17.TabIndex = 63;
            checkBox17.Text = "Д24";
            checkBox17.UseVisualStyleBackColor = true;
            // 
            // checkBox22
            // 
            checkBox22.AutoSize = true;
            checkBox22.Location = new Point(60, 147);
            checkBox22.Name = "checkBox22";
            checkBox22.Size = new Size(47, 17);
            checkBox22.TabIndex = 58;
            checkBox22.Text = "Д19";
            checkBox22.UseVisualStyleBackColor = true;
            // 
            // checkBox18
            // 
            checkBox18.AutoSize = true;
            checkBox18.Location = new Point(107, 51);
            checkBox18.Name = "checkBox18";
            checkBox18.Size = new Size(47, 17);
            checkBox18.TabIndex = 62;
            checkBox18.Text = "Д23";
            checkBox18.UseVisualStyleBackColor = true;
            // 
            // checkBox21
            // 
            checkBox21.AutoSize = true;
            checkBox21.Location = new Point(60, 164);
            checkBox21.Name = "checkBox21";
            checkBox21.Size = new Size(47, 17);
            checkBox21.TabIndex = 59;
            checkBox21.Text = "Д20";
            checkBox21.UseVisualStyleBackColor = true;
            // 
            // checkBox19
            // 
            checkBox19.AutoSize = true;
            checkBox19.Location = new Point(108, 35);
            checkBox19.Name = "checkBox19";
            checkBox19.Size = new Size(47, 17);
            checkBox19.TabIndex = 61;
            checkBox19.Text = "Д22";
            checkBox19.UseVisualStyleBackColor = true;
            // 
            // checkBox20
            // 
            checkBox20.AutoSize = true;
            checkBox20.Location = new Point(108, 19);
            checkBox20.Name = "checkBox20";
            checkBox20.Size = new Size(47, 17);
            checkBox20.TabIndex = 60;
            checkBox20.Text = "Д21";
            checkBox20.UseVisualStyleBackColor = true;
            // 
            // voltageCheckGroupBox
            // 
            voltageCheckGroupBox.Controls.Add(_startFazaUc);
            voltageCheckGroupBox.Controls.Add(_startUa);
            voltageCheckGroupBox.Controls.Add(_startFUn1);
            voltageCheckGroupBox.Controls.Add(_startUb);
            voltageCheckGroupBox.Controls.Add(_startUc);
            voltageCheckGroupBox.Controls.Add(_startFUn);
            voltageCheckGroupBox.Controls.Add(_startUn);
            voltageCheckGroupBox.Controls.Add(_startUn1);
            voltageCheckGroupBox.Controls.Add(_startFUc);
            voltageCheckGroupBox.Controls.Add(_startFazaUa);
            voltageCheckGroupBox.Controls.Add(_startFazaUb);
            voltageCheckGroupBox.Controls.Add(_startFUb);
            voltageCheckGroupBox.Controls.Add(_startFazaUn);
            voltageCheckGroupBox.Controls.Add(_startFazaUn1);
            voltageCheckGroupBox.Controls.Add(_startFUa);
            voltageCheckGroupBox.Location = new Point(6, 175);
            voltageCheckGroupBox.Name = "voltageCheckGroupBox";
            voltageCheckGroupBox.Size = new Size(161, 88);
            voltageCheckGroupBox.TabIndex = 76;
            voltageCheckGroupBox.TabStop = false;
            voltageCheckGroupBox.Text = "Напряжения ";
            // 
            // _startFazaUc
            // 
            _startFazaUc.AutoSize = true;
            _startFazaUc.Location = new Point(65, 51);
            _startFazaUc.Name = "_startFazaUc";
            _startFazaUc.Size = new Size(35, 17);
            _startFazaUc.TabIndex = 89;
            _startFazaUc.Text = "fc";
            _startFazaUc.UseVisualStyleBackColor = true;
            // 
            // _startUa
            // 
            _startUa.AutoSize = true;
            _startUa.Location = new Point(11, 17);
            _startUa.Name = "_startUa";
            _startUa.Size = new Size(40, 17);
            _startUa.TabIndex = 78;
            _startUa.Text = "Ua";
            _startUa.UseVisualStyleBackColor = true;
            // 
            // _startFUn1
            // 
            _startFUn1.AutoSize = true;
            _startFUn1.Location = new Point(112, 84);
            _startFUn1.Name = "_startFUn1";
            _startFUn1.Size = new Size(44, 17);
            _startFUn1.TabIndex = 100;
            _startFUn1.Text = "Fn1";
            _startFUn1.UseVisualStyleBackColor = true;
            _startFUn1.Visible = false;
            // 
            // _startUb
            // 
            _startUb.AutoSize = true;
            _startUb.Location = new Point(11, 34);
            _startUb.Name = "_startUb";
            _startUb.Size = new Size(40, 17);
            _startUb.TabIndex = 79;
            _startUb.Text = "Ub";
            _startUb.UseVisualStyleBackColor = true;
            // 
            // _startUc
            // 
            _startUc.AutoSize = true;
            _startUc.Location = new Point(11, 51);
            _startUc.Name = "_startUc";
            _startUc.Size = new Size(40, 17);
            _startUc.TabIndex = 80;
            _startUc.Text = "Uc";
            _startUc.UseVisualStyleBackColor = true;
            // 
            // _startFUn
            // 
            _startFUn.AutoSize = true;
            _startFUn.Location = new Point(112, 67);
            _startFUn.Name = "_startFUn";
            _startFUn.Size = new Size(38, 17);
            _startFUn.TabIndex = 99;
            _startFUn.Text = "Fn";
            _startFUn.UseVisualStyleBackColor = true;
            // 
            // _startUn
            // 
            _startUn.AutoSize = true;
            _startUn.Location = new Point(11, 67);
            _startUn.Name = "_startUn";
            _startUn.Size = new Size(40, 17);
            _startUn.TabIndex = 81;
            _startUn.Text = "Un";
            _startUn.UseVisualStyleBackColor = true;
            // 
            // _startUn1
            // 
            _startUn1.AutoSize = true;
            _startUn1.Location = new Point(11, 84);
            _startUn1.Name = "_startUn1";
            _startUn1.Size = new Size(46, 17);
            _startUn1.TabIndex = 82;
            _startUn1.Text = "Un1";
            _startUn1.UseVisualStyleBackColor = true;
            _startUn1.Visible = false;
            // 
            // _startFUc
            // 
            _startFUc.AutoSize = true;
            _startFUc.Location = new Point(112, 51);
            _startFUc.Name = "_startFUc";
            _startFUc.Size = new Size(38, 17);
            _startFUc.TabIndex = 98;
            _startFUc.Text = "Fc";
            _startFUc.UseVisualStyleBackColor = true;
            // 
            // _startFazaUa
            // 
            _startFazaUa.AutoSize = true;
            _startFazaUa.Location = new Point(65, 17);
            _startFazaUa.Name = "_startFazaUa";
            _startFazaUa.Size = new Size(35, 17);
            _startFazaUa.TabIndex = 87;
            _startFazaUa.Text = "fa";
            _startFazaUa.UseVisualStyleBackColor = true;
            // 
            // _startFazaUb
            // 
            _startFazaUb.AutoSize = true;
            _startFazaUb.Location = new Point(65, 34);
            _startFazaUb.Name = "_startFazaUb";
            _startFazaUb.Size = new Size(35, 17);
            _startFazaUb.TabIndex = 88;
            _startFazaUb.Text = "fb";
            _startFazaUb.UseVisualStyleBackColor = true;
            // 
            // _startFUb
            // 
            _startFUb.AutoSize = true;
            _startFUb.Location = new Point(112, 34);
            _startFUb.Name = "_startFUb";
            _startFUb.Size = new Size(38, 17);
            _startFUb.TabIndex = 97;
            _startFUb.Text = "Fb";
            _startFUb.UseVisualStyleBackColor = true;
            // 
            // _startFazaUn
            // 
            _startFazaUn.AutoSize = true;
            _startFazaUn.Location = new Point(65, 67);
            _startFazaUn.Name = "_startFazaUn";
            _startFazaUn.Size = new Size(35, 17);
            _startFazaUn.TabIndex = 90;
            _startFazaUn.Text = "fn";
            _startFazaUn.UseVisualStyleBackColor = true;
            // 
            // _startFazaUn1
            // 
            _startFazaUn1.AutoSize = true;
            _startFazaUn1.Location = new Point(65, 84);
            _startFazaUn1.Name = "_startFazaUn1";
            _startFazaUn1.Size = new Size(41, 17);
            _startFazaUn1.TabIndex = 91;
            _startFazaUn1.Text = "fn1";
            _startFazaUn1.UseVisualStyleBackColor = true;
            _startFazaUn1.Visible = false;
            // 
            // _startFUa
            // 
            _startFUa.AutoSize = true;
            _startFUa.Location = new Point(112, 17);
            _startFUa.Name = "_startFUa";
            _startFUa.Size = new Size(38, 17);
            _startFUa.TabIndex = 96;
            _startFUa.Text = "Fa";
            _startFUa.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(_startFazaB);
            groupBox6.Controls.Add(_startFazaN);
            groupBox6.Controls.Add(_startFazaC);
            groupBox6.Controls.Add(_startFazaA);
            groupBox6.Controls.Add(_startIn);
            groupBox6.Controls.Add(_startIc);
            groupBox6.Controls.Add(_startFa);
            groupBox6.Controls.Add(_startIa);
            groupBox6.Controls.Add(_startIb);
            groupBox6.Controls.Add(_startFb);
            groupBox6.Controls.Add(_startFc);
            groupBox6.Controls.Add(_startFn);
            groupBox6.Location = new Point(5, 78);
            groupBox6.Name = "groupBox6";
            groupBox6.Size = new Size(162, 93);
            groupBox6.TabIndex = 76;
            groupBox6.TabStop = false;
            groupBox6.Text = "Токи";
            // 
            // _startFazaB
            // 
            _startFazaB.AutoSize = true;
            _startFazaB.Location = new Point(65, 37);
            _startFazaB.Name = "_startFazaB";
            _startFazaB.Size = new Size(35, 17);
            _startFazaB.TabIndex = 84;
            _startFazaB.Text = "fb";
            _startFazaB.UseVisualStyleBackColor = true;
            // 
            // _startFazaN
            // 
            _startFazaN.AutoSize = true;
            _startFazaN.Location = new Point(65, 71);
            _startFazaN.Name = "_startFazaN";
            _startFazaN.Size = new Size(35, 17);
            _startFazaN.TabIndex = 86;
            _startFazaN.Text = "fn";
            _startFazaN.UseVisualStyleBackColor = true;
            // 
            // _startFazaC
            // 
            _startFazaC.AutoSize = true;
            _startFazaC.Location = new Point(65, 54);
            _startFazaC.Name = "_startFazaC";
            _startFazaC.Size = new Size(35, 17);
            _startFazaC.TabIndex = 85;
            _startFazaC.Text = "fc";
            _startFazaC.UseVisualStyleBackColor = true;
            // 
            // _startFazaA
            // 
            _startFazaA.AutoSize = true;
            _startFazaA.Location = new Point(65, 20);
            _startFazaA.Name = "_startFazaA";
            _startFazaA.Size = new Size(35, 17);
            _startFazaA.TabIndex = 83;
            _startFazaA.Text = "fa";
            _startFazaA.UseVisualStyleBackColor = true;
            // 
            // _startIn
            // 
            _startIn.AutoSize = true;
            _startIn.Location = new Point(11, 71);
            _startIn.Name = "_startIn";
            _startIn.Size = new Size(35, 17);
            _startIn.TabIndex = 77;
            _startIn.Text = "In";
            _startIn.UseVisualStyleBackColor = true;
            // 
            // _startIc
            // 
            _startIc.AutoSize = true;
            _startIc.Location = new Point(11, 54);
            _startIc.Name = "_startIc";
            _startIc.Size = new Size(35, 17);
            _startIc.TabIndex = 76;
            _startIc.Text = "Ic";
            _startIc.UseVisualStyleBackColor = true;
            // 
            // _startFa
            // 
            _startFa.AutoSize = true;
            _startFa.Location = new Point(112, 20);
            _startFa.Name = "_startFa";
            _startFa.Size = new Size(38, 17);
            _startFa.TabIndex = 92;
            _startFa.Text = "Fa";
            _startFa.UseVisualStyleBackColor = true;
            // 
            // _startIa
            // 
            _startIa.AutoSize = true;
            _startIa.Location = new Point(11, 20);
            _startIa.Name = "_startIa";
            _startIa.Size = new Size(35, 17);
            _startIa.TabIndex = 0;
            _startIa.Text = "Ia";
            _startIa.UseVisualStyleBackColor = true;
            // 
            // _startIb
            // 
            _startIb.AutoSize = true;
            _startIb.Location = new Point(11, 37);
            _startIb.Name = "_startIb";
            _startIb.Size = new Size(35, 17);
            _startIb.TabIndex = 1;
            _startIb.Text = "Ib";
            _startIb.UseVisualStyleBackColor = true;
            // 
            // _startFb
            // 
            _startFb.AutoSize = true;
            _startFb.Location = new Point(112, 37);
            _startFb.Name = "_startFb";
            _startFb.Size = new Size(38, 17);
            _startFb.TabIndex = 93;
            _startFb.Text = "Fb";
            _startFb.UseVisualStyleBackColor = true;
            // 
            // _startFc
            // 
            _startFc.AutoSize = true;
            _startFc.Location = new Point(112, 54);
            _startFc.Name = "_startFc";
            _startFc.Size = new Size(38, 17);
            _startFc.TabIndex = 94;
            _startFc.Text = "Fc";
            _startFc.UseVisualStyleBackColor = true;
            // 
            // _startFn
            // 
            _startFn.AutoSize = true;
            _startFn.Location = new Point(112, 71);
            _startFn.Name = "_startFn";
            _startFn.Size = new Size(38, 17);
            _startFn.TabIndex = 95;
            _startFn.Text = "Fn";
            _startFn.UseVisualStyleBackColor = true;
            // 
            // _writeEmulButton
            // 
            _writeEmulButton.Appearance = Appearance.Button;
            _writeEmulButton.BackColor = SystemColors.Control;
            _writeEmulButton.Location = new Point(36, 442);
            _writeEmulButton.Name = "_writeEmulButton";
            _writeEmulButton.Size = new Size(121, 33);
            _writeEmulButton.TabIndex = 77;
            _writeEmulButton.Text = "Записать эмуляцию ";
            _writeEmulButton.TextAlign = ContentAlignment.MiddleCenter;
            _writeEmulButton.UseVisualStyleBackColor = false;
            _writeEmulButton.CheckedChanged += _writeEmulButton_CheckedChanged;
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Location = new Point(295, 404);
            label34.Name = "label34";
            label34.Size = new Size(71, 13);
            label34.TabIndex = 74;
            label34.Text = "(мин:сек,мс)";
            // 
            // groupBox9
            // 
            groupBox9.Controls.Add(voltageGroupBox);
            groupBox9.Controls.Add(groupBox2);
            groupBox9.Controls.Add(groupBox4);
            groupBox9.Location = new Point(12, 3);
            groupBox9.Name = "groupBox9";
            groupBox9.Size = new Size(456, 398);
            groupBox9.TabIndex = 78;
            groupBox9.TabStop = false;
            groupBox9.Text = "Входные сигналы";
            // 
            // voltageGroupBox
            // 
            voltageGroupBox.Controls.Add(FUn1);
            voltageGroupBox.Controls.Add(Ua);
            voltageGroupBox.Controls.Add(_fazaUabutUp);
            voltageGroupBox.Controls.Add(_FUn1butDown);
            voltageGroupBox.Controls.Add(Un1);
            voltageGroupBox.Controls.Add(_fazaUabutDown);
            voltageGroupBox.Controls.Add(_FUn1butUp);
            voltageGroupBox.Controls.Add(_Un1butDown);
            voltageGroupBox.Controls.Add(fazaUa);
            voltageGroupBox.Controls.Add(FUn);
            voltageGroupBox.Controls.Add(_Un1butUp);
            voltageGroupBox.Controls.Add(_fazaUbbutUp);
            voltageGroupBox.Controls.Add(_FUnbutDown);
            voltageGroupBox.Controls.Add(Un);
            voltageGroupBox.Controls.Add(_fazaUbbutDown);
            voltageGroupBox.Controls.Add(_FUnbutUp);
            voltageGroupBox.Controls.Add(_UnbutDown);
            voltageGroupBox.Controls.Add(fazaUb);
            voltageGroupBox.Controls.Add(FUc);
            voltageGroupBox.Controls.Add(_UnbutUp);
            voltageGroupBox.Controls.Add(_fazaUcbutUp);
            voltageGroupBox.Controls.Add(_FUcbutDown);
            voltageGroupBox.Controls.Add(Uc);
            voltageGroupBox.Controls.Add(_fazaUcbutDown);
            voltageGroupBox.Controls.Add(_FUcbutUp);
            voltageGroupBox.Controls.Add(_UcbutDown);
            voltageGroupBox.Controls.Add(fazaUc);
            voltageGroupBox.Controls.Add(FUb);
            voltageGroupBox.Controls.Add(_UcbutUp);
            voltageGroupBox.Controls.Add(_fazaUnbutUp);
            voltageGroupBox.Controls.Add(_FUbbutDown);
            voltageGroupBox.Controls.Add(Ub);
            voltageGroupBox.Controls.Add(_fazaUnbutDown);
            voltageGroupBox.Controls.Add(_FUbbutUp);
            voltageGroupBox.Controls.Add(_UbbutDown);
            voltageGroupBox.Controls.Add(fazaUn);
            voltageGroupBox.Controls.Add(FUa);
            voltageGroupBox.Controls.Add(_UbbutUp);
            voltageGroupBox.Controls.Add(_fazaUn1butUp);
            voltageGroupBox.Controls.Add(_FUabutDown);
            voltageGroupBox.Controls.Add(_UabutDown);
            voltageGroupBox.Controls.Add(_fazaUn1butDown);
            voltageGroupBox.Controls.Add(_FUabutUp);
            voltageGroupBox.Controls.Add(_UabutUp);
            voltageGroupBox.Controls.Add(fazaUn1);
            voltageGroupBox.Controls.Add(label18);
            voltageGroupBox.Controls.Add(label28);
            voltageGroupBox.Controls.Add(label17);
            voltageGroupBox.Controls.Add(label29);
            voltageGroupBox.Controls.Add(label16);
            voltageGroupBox.Controls.Add(label30);
            voltageGroupBox.Controls.Add(label21);
            voltageGroupBox.Controls.Add(label25);
            voltageGroupBox.Controls.Add(label20);
            voltageGroupBox.Controls.Add(label26);
            voltageGroupBox.Controls.Add(label19);
            voltageGroupBox.Controls.Add(label27);
            voltageGroupBox.Controls.Add(label24);
            voltageGroupBox.Controls.Add(label22);
            voltageGroupBox.Controls.Add(label23);
            voltageGroupBox.Location = new Point(6, 194);
            voltageGroupBox.Name = "voltageGroupBox";
            voltageGroupBox.Size = new Size(331, 158);
            voltageGroupBox.TabIndex = 197;
            voltageGroupBox.TabStop = false;
            voltageGroupBox.Text = "Напряжения";
            // 
            // FUn1
            // 
            FUn1.Location = new Point(253, 161);
            FUn1.Name = "FUn1";
            FUn1.Size = new Size(53, 20);
            FUn1.TabIndex = 210;
            FUn1.Text = "50";
            // 
            // Ua
            // 
            Ua.Location = new Point(39, 19);
            Ua.Name = "Ua";
            Ua.Size = new Size(53, 20);
            Ua.TabIndex = 138;
            Ua.Tag = "U";
            // 
            // _fazaUabutUp
            // 
            _fazaUabutUp.FlatStyle = FlatStyle.System;
            _fazaUabutUp.Location = new Point(193, 17);
            _fazaUabutUp.Name = "_fazaUabutUp";
            _fazaUabutUp.Size = new Size(22, 14);
            _fazaUabutUp.TabIndex = 166;
            _fazaUabutUp.Text = "▲";
            _fazaUabutUp.UseMnemonic = false;
            _fazaUabutUp.UseVisualStyleBackColor = true;
            _fazaUabutUp.Click += Up_Click;
            // 
            // _FUn1butDown
            // 
            _FUn1butDown.BackColor = SystemColors.Control;
            _FUn1butDown.FlatStyle = FlatStyle.System;
            _FUn1butDown.Location = new Point(304, 171);
            _FUn1butDown.Name = "_FUn1butDown";
            _FUn1butDown.Size = new Size(22, 14);
            _FUn1butDown.TabIndex = 209;
            _FUn1butDown.Text = "\t▼";
            _FUn1butDown.UseVisualStyleBackColor = false;
            _FUn1butDown.Click += Down_Click;
            // 
            // Un1
            // 
            Un1.Location = new Point(37, 161);
            Un1.Name = "Un1";
            Un1.Size = new Size(53, 20);
            Un1.TabIndex = 150;
            Un1.Tag = "U";
            // 
            // _fazaUabutDown
            // 
            _fazaUabutDown.BackColor = SystemColors.Control;
            _fazaUabutDown.FlatStyle = FlatStyle.System;
            _fazaUabutDown.Location = new Point(193, 29);
            _fazaUabutDown.Name = "_fazaUabutDown";
            _fazaUabutDown.Size = new Size(22, 14);
            _fazaUabutDown.TabIndex = 167;
            _fazaUabutDown.Text = "\t▼";
            _fazaUabutDown.UseVisualStyleBackColor = false;
            _fazaUabutDown.Click += Down_Click;
            // 
            // _FUn1butUp
            // 
            _FUn1butUp.FlatStyle = FlatStyle.System;
            _FUn1butUp.Location = new Point(304, 159);
            _FUn1butUp.Name = "_FUn1butUp";
            _FUn1butUp.Size = new Size(22, 14);
            _FUn1butUp.TabIndex = 208;
            _FUn1butUp.Text = "▲";
            _FUn1butUp.UseMnemonic = false;
            _FUn1butUp.UseVisualStyleBackColor = true;
            _FUn1butUp.Click += Up_Click;
            // 
            // _Un1butDown
            // 
            _Un1butDown.BackColor = SystemColors.Control;
            _Un1butDown.FlatStyle = FlatStyle.System;
            _Un1butDown.Location = new Point(88, 171);
            _Un1butDown.Name = "_Un1butDown";
            _Un1butDown.Size = new Size(22, 14);
            _Un1butDown.TabIndex = 149;
            _Un1butDown.Text = "\t▼";
            _Un1butDown.UseVisualStyleBackColor = false;
            _Un1butDown.Click += Down_Click;
            // 
            // fazaUa
            // 
            fazaUa.Location = new Point(142, 19);
            fazaUa.Name = "fazaUa";
            fazaUa.Size = new Size(53, 20);
            fazaUa.TabIndex = 168;
            fazaUa.Tag = "";
            // 
            // FUn
            // 
            FUn.Location = new Point(253, 129);
            FUn.Name = "FUn";
            FUn.Size = new Size(53, 20);
            FUn.TabIndex = 207;
            FUn.Text = "50";
            // 
            // _Un1butUp
            // 
            _Un1butUp.FlatStyle = FlatStyle.System;
            _Un1butUp.Location = new Point(88, 159);
            _Un1butUp.Name = "_Un1butUp";
            _Un1butUp.Size = new Size(22, 14);
            _Un1butUp.TabIndex = 148;
            _Un1butUp.Text = "▲";
            _Un1butUp.UseMnemonic = false;
            _Un1butUp.UseVisualStyleBackColor = true;
            _Un1butUp.Click += Up_Click;
            // 
            // _fazaUbbutUp
            // 
            _fazaUbbutUp.FlatStyle = FlatStyle.System;
            _fazaUbbutUp.Location = new Point(193, 55);
            _fazaUbbutUp.Name = "_fazaUbbutUp";
            _fazaUbbutUp.Size = new Size(22, 14);
            _fazaUbbutUp.TabIndex = 169;
            _fazaUbbutUp.Text = "▲";
            _fazaUbbutUp.UseMnemonic = false;
            _fazaUbbutUp.UseVisualStyleBackColor = true;
            _fazaUbbutUp.Click += Up_Click;
            // 
            // _FUnbutDown
            // 
            _FUnbutDown.BackColor = SystemColors.Control;
            _FUnbutDown.FlatStyle = FlatStyle.System;
            _FUnbutDown.Location = new Point(304, 139);
            _FUnbutDown.Name = "_FUnbutDown";
            _FUnbutDown.Size = new Size(22, 14);
            _FUnbutDown.TabIndex = 206;
            _FUnbutDown.Text = "\t▼";
            _FUnbutDown.UseVisualStyleBackColor = false;
            _FUnbutDown.Click += Down_Click;
            // 
            // Un
            // 
            Un.Location = new Point(39, 129);
            Un.Name = "Un";
            Un.Size = new Size(53, 20);
            Un.TabIndex = 147;
            Un.Tag = "U";
            // 
            // _fazaUbbutDown
            // 
            _fazaUbbutDown.BackColor = SystemColors.Control;
            _fazaUbbutDown.FlatStyle = FlatStyle.System;
            _fazaUbbutDown.Location = new Point(193, 67);
            _fazaUbbutDown.Name = "_fazaUbbutDown";
            _fazaUbbutDown.Size = new Size(22, 14);
            _fazaUbbutDown.TabIndex = 170;
            _fazaUbbutDown.Text = "\t▼";
            _fazaUbbutDown.UseVisualStyleBackColor = false;
            _fazaUbbutDown.Click += Down_Click;
            // 
            // _FUnbutUp
            // 
            _FUnbutUp.FlatStyle = FlatStyle.System;
            _FUnbutUp.Location = new Point(304, 127);
            _FUnbutUp.Name = "_FUnbutUp";
            _FUnbutUp.Size = new Size(22, 14);
            _FUnbutUp.TabIndex = 205;
            _FUnbutUp.Text = "▲";
            _FUnbutUp.UseMnemonic = false;
            _FUnbutUp.UseVisualStyleBackColor = true;
            _FUnbutUp.Click += Up_Click;
            // 
            // _UnbutDown
            // 
            _UnbutDown.BackColor = SystemColors.Control;
            _UnbutDown.FlatStyle = FlatStyle.System;
            _UnbutDown.Location = new Point(90, 139);
            _UnbutDown.Name = "_UnbutDown";
            _UnbutDown.Size = new Size(22, 14);
            _UnbutDown.TabIndex = 146;
            _UnbutDown.Text = "\t▼";
            _UnbutDown.UseVisualStyleBackColor = false;
            _UnbutDown.Click += Down_Click;
            // 
            // fazaUb
            // 
            fazaUb.Location = new Point(142, 57);
            fazaUb.Name = "fazaUb";
            fazaUb.Size = new Size(53, 20);
            fazaUb.TabIndex = 171;
            fazaUb.Tag = "";
            // 
            // FUc
            // 
            FUc.Location = new Point(253, 94);
            FUc.Name = "FUc";
            FUc.Size = new Size(53, 20);
            FUc.TabIndex = 204;
            FUc.Text = "50";
            // 
            // _UnbutUp
            // 
            _UnbutUp.FlatStyle = FlatStyle.System;
            _UnbutUp.Location = new Point(90, 127);
            _UnbutUp.Name = "_UnbutUp";
            _UnbutUp.Size = new Size(22, 14);
            _UnbutUp.TabIndex = 145;
            _UnbutUp.Text = "▲";
            _UnbutUp.UseMnemonic = false;
            _UnbutUp.UseVisualStyleBackColor = true;
            _UnbutUp.Click += Up_Click;
            // 
            // _fazaUcbutUp
            // 
            _fazaUcbutUp.FlatStyle = FlatStyle.System;
            _fazaUcbutUp.Location = new Point(193, 92);
            _fazaUcbutUp.Name = "_fazaUcbutUp";
            _fazaUcbutUp.Size = new Size(22, 14);
            _fazaUcbutUp.TabIndex = 172;
            _fazaUcbutUp.Text = "▲";
            _fazaUcbutUp.UseMnemonic = false;
            _fazaUcbutUp.UseVisualStyleBackColor = true;
            _fazaUcbutUp.Click += Up_Click;
            // 
            // _FUcbutDown
            // 
            _FUcbutDown.BackColor = SystemColors.Control;
            _FUcbutDown.FlatStyle = FlatStyle.System;
            _FUcbutDown.Location = new Point(304, 104);
            _FUcbutDown.Name = "_FUcbutDown";
            _FUcbutDown.Size = new Size(22, 14);
            _FUcbutDown.TabIndex = 203;
            _FUcbutDown.Text = "\t▼";
            _FUcbutDown.UseVisualStyleBackColor = false;
            _FUcbutDown.Click += Down_Click;
            // 
            // Uc
            // 
            Uc.Location = new Point(39, 94);
            Uc.Name = "Uc";
            Uc.Size = new Size(53, 20);
            Uc.TabIndex = 144;
            Uc.Tag = "U";
            // 
            // _fazaUcbutDown
            // 
            _fazaUcbutDown.BackColor = SystemColors.Control;
            _fazaUcbutDown.FlatStyle = FlatStyle.System;
            _fazaUcbutDown.Location = new Point(193, 104);
            _fazaUcbutDown.Name = "_fazaUcbutDown";
            _fazaUcbutDown.Size = new Size(22, 14);
            _fazaUcbutDown.TabIndex = 173;
            _fazaUcbutDown.Text = "\t▼";
            _fazaUcbutDown.UseVisualStyleBackColor = false;
            _fazaUcbutDown.Click += Down_Click;
            // 
            // _FUcbutUp
            // 
            _FUcbutUp.FlatStyle = FlatStyle.System;
            _FUcbutUp.Location = new Point(304, 92);
            _FUcbutUp.Name = "_FUcbutUp";
            _FUcbutUp.Size = new Size(22, 14);
            _FUcbutUp.TabIndex = 202;
            _FUcbutUp.Text = "▲";
            _FUcbutUp.UseMnemonic = false;
            _FUcbutUp.UseVisualStyleBackColor = true;
            _FUcbutUp.Click += Up_Click;
            // 
            // _UcbutDown
            // 
            _UcbutDown.BackColor = SystemColors.Control;
            _UcbutDown.FlatStyle = FlatStyle.System;
            _UcbutDown.Location = new Point(90, 104);
            _UcbutDown.Name = "_UcbutDown";
            _UcbutDown.Size = new Size(22, 14);
            _UcbutDown.TabIndex = 143;
            _UcbutDown.Text = "\t▼";
            _UcbutDown.UseVisualStyleBackColor = false;
            _UcbutDown.Click += Down_Click;
            // 
            // fazaUc
            // 
            fazaUc.Location = new Point(142, 94);
            fazaUc.Name = "fazaUc";
            fazaUc.Size = new Size(53, 20);
            fazaUc.TabIndex = 174;
            fazaUc.Tag = "";
            // 
            // FUb
            // 
            FUb.Location = new Point(253, 57);
            FUb.Name = "FUb";
            FUb.Size = new Size(53, 20);
            FUb.TabIndex = 201;
            FUb.Text = "50";
            // 
            // _UcbutUp
            // 
            _UcbutUp.FlatStyle = FlatStyle.System;
            _UcbutUp.Location = new Point(90, 92);
            _UcbutUp.Name = "_UcbutUp";
            _UcbutUp.Size = new Size(22, 14);
            _UcbutUp.TabIndex = 142;
            _UcbutUp.Text = "▲";
            _UcbutUp.UseMnemonic = false;
            _UcbutUp.UseVisualStyleBackColor = true;
            _UcbutUp.Click += Up_Click;
            // 
            // _fazaUnbutUp
            // 
            _fazaUnbutUp.FlatStyle = FlatStyle.System;
            _fazaUnbutUp.Location = new Point(193, 127);
            _fazaUnbutUp.Name = "_fazaUnbutUp";
            _fazaUnbutUp.Size = new Size(22, 14);
            _fazaUnbutUp.TabIndex = 175;
            _fazaUnbutUp.Text = "▲";
            _fazaUnbutUp.UseMnemonic = false;
            _fazaUnbutUp.UseVisualStyleBackColor = true;
            _fazaUnbutUp.Click += Up_Click;
            // 
            // _FUbbutDown
            // 
            _FUbbutDown.BackColor = SystemColors.Control;
            _FUbbutDown.FlatStyle = FlatStyle.System;
            _FUbbutDown.Location = new Point(304, 67);
            _FUbbutDown.Name = "_FUbbutDown";
            _FUbbutDown.Size = new Size(22, 14);
            _FUbbutDown.TabIndex = 200;
            _FUbbutDown.Text = "\t▼";
            _FUbbutDown.UseVisualStyleBackColor = false;
            _FUbbutDown.Click += Down_Click;
            // 
            // Ub
            // 
            Ub.Location = new Point(39, 57);
            Ub.Name = "Ub";
            Ub.Size = new Size(53, 20);
            Ub.TabIndex = 141;
            Ub.Tag = "U";
            // 
            // _fazaUnbutDown
            // 
            _fazaUnbutDown.BackColor = SystemColors.Control;
            _fazaUnbutDown.FlatStyle = FlatStyle.System;
            _fazaUnbutDown.Location = new Point(193, 139);
            _fazaUnbutDown.Name = "_fazaUnbutDown";
            _fazaUnbutDown.Size = new Size(22, 14);
            _fazaUnbutDown.TabIndex = 176;
            _fazaUnbutDown.Text = "\t▼";
            _fazaUnbutDown.UseVisualStyleBackColor = false;
            _fazaUnbutDown.Click += Down_Click;
            // 
            // _FUbbutUp
            // 
            _FUbbutUp.FlatStyle = FlatStyle.System;
            _FUbbutUp.Location = new Point(304, 55);
            _FUbbutUp.Name = "_FUbbutUp";
            _FUbbutUp.Size = new Size(22, 14);
            _FUbbutUp.TabIndex = 199;
            _FUbbutUp.Text = "▲";
            _FUbbutUp.UseMnemonic = false;
            _FUbbutUp.UseVisualStyleBackColor = true;
            _FUbbutUp.Click += Up_Click;
            // 
            // _UbbutDown
            // 
            _UbbutDown.BackColor = SystemColors.Control;
            _UbbutDown.FlatStyle = FlatStyle.System;
            _UbbutDown.Location = new Point(90, 67);
            _UbbutDown.Name = "_UbbutDown";
            _UbbutDown.Size = new Size(22, 14);
            _UbbutDown.TabIndex = 140;
            _UbbutDown.Text = "\t▼";
            _UbbutDown.UseVisualStyleBackColor = false;
            _UbbutDown.Click += Down_Click;
            // 
            // fazaUn
            // 
            fazaUn.Location = new Point(142, 129);
            fazaUn.Name = "fazaUn";
            fazaUn.Size = new Size(53, 20);
            fazaUn.TabIndex = 177;
            fazaUn.Tag = "";
            // 
            // FUa
            // 
            FUa.Location = new Point(253, 19);
            FUa.Name = "FUa";
            FUa.Size = new Size(53, 20);
            FUa.TabIndex = 198;
            FUa.Text = "50";
            // 
            // _UbbutUp
            // 
            _UbbutUp.FlatStyle = FlatStyle.System;
            _UbbutUp.Location = new Point(90, 55);
            _UbbutUp.Name = "_UbbutUp";
            _UbbutUp.Size = new Size(22, 14);
            _UbbutUp.TabIndex = 139;
            _UbbutUp.Text = "▲";
            _UbbutUp.UseMnemonic = false;
            _UbbutUp.UseVisualStyleBackColor = true;
            _UbbutUp.Click += Up_Click;
            // 
            // _fazaUn1butUp
            // 
            _fazaUn1butUp.FlatStyle = FlatStyle.System;
            _fazaUn1butUp.Location = new Point(191, 159);
            _fazaUn1butUp.Name = "_fazaUn1butUp";
            _fazaUn1butUp.Size = new Size(22, 14);
            _fazaUn1butUp.TabIndex = 178;
            _fazaUn1butUp.Text = "▲";
            _fazaUn1butUp.UseMnemonic = false;
            _fazaUn1butUp.UseVisualStyleBackColor = true;
            _fazaUn1butUp.Click += Up_Click;
            // 
            // _FUabutDown
            // 
            _FUabutDown.BackColor = SystemColors.Control;
            _FUabutDown.FlatStyle = FlatStyle.System;
            _FUabutDown.Location = new Point(304, 29);
            _FUabutDown.Name = "_FUabutDown";
            _FUabutDown.Size = new Size(22, 14);
            _FUabutDown.TabIndex = 197;
            _FUabutDown.Text = "\t▼";
            _FUabutDown.UseVisualStyleBackColor = false;
            _FUabutDown.Click += Down_Click;
            // 
            // _UabutDown
            // 
            _UabutDown.BackColor = SystemColors.Control;
            _UabutDown.FlatStyle = FlatStyle.System;
            _UabutDown.Location = new Point(90, 29);
            _UabutDown.Name = "_UabutDown";
            _UabutDown.Size = new Size(22, 14);
            _UabutDown.TabIndex = 137;
            _UabutDown.Text = "\t▼";
            _UabutDown.UseVisualStyleBackColor = false;
            _UabutDown.Click += Down_Click;
            // 
            // _fazaUn1butDown
            // 
            _fazaUn1butDown.BackColor = SystemColors.Control;
            _fazaUn1butDown.FlatStyle = FlatStyle.System;
            _fazaUn1butDown.Location = new Point(191, 171);
            _fazaUn1butDown.Name = "_fazaUn1butDown";
            _fazaUn1butDown.Size = new Size(22, 14);
            _fazaUn1butDown.TabIndex = 179;
            _fazaUn1butDown.Text = "\t▼";
            _fazaUn1butDown.UseVisualStyleBackColor = false;
            _fazaUn1butDown.Click += Down_Click;
            // 
            // _FUabutUp
            // 
            _FUabutUp.FlatStyle = FlatStyle.System;
            _FUabutUp.Location = new Point(304, 17);
            _FUabutUp.Name = "_FUabutUp";
            _FUabutUp.Size = new Size(22, 14);
            _FUabutUp.TabIndex = 196;
            _FUabutUp.Text = "▲";
            _FUabutUp.UseMnemonic = false;
            _FUabutUp.UseVisualStyleBackColor = true;
            _FUabutUp.Click += Up_Click;
            // 
            // _UabutUp
            // 
            _UabutUp.FlatStyle = FlatStyle.System;
            _UabutUp.Location = new Point(90, 17);
            _UabutUp.Name = "_UabutUp";
            _UabutUp.Size = new Size(22, 14);
            _UabutUp.TabIndex = 136;
            _UabutUp.Text = "▲";
            _UabutUp.UseMnemonic = false;
            _UabutUp.UseVisualStyleBackColor = true;
            _UabutUp.Click += Up_Click;
            // 
            // fazaUn1
            // 
            fazaUn1.Location = new Point(140, 161);
            fazaUn1.Name = "fazaUn1";
            fazaUn1.Size = new Size(53, 20);
            fazaUn1.TabIndex = 180;
            fazaUn1.Tag = "";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new Point(2, 20);
            label18.Name = "label18";
            label18.Size = new Size(34, 13);
            label18.TabIndex = 92;
            label18.Text = "Ua, В";
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new Point(215, 164);
            label28.Name = "label28";
            label28.Size = new Size(25, 13);
            label28.TabIndex = 120;
            label28.Text = "Fn1";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new Point(113, 22);
            label17.Name = "label17";
            label17.Size = new Size(26, 13);
            label17.TabIndex = 94;
            label17.Text = "fa, °";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new Point(111, 164);
            label29.Name = "label29";
            label29.Size = new Size(22, 13);
            label29.TabIndex = 118;
            label29.Text = "fn1";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new Point(215, 22);
            label16.Name = "label16";
            label16.Size = new Size(37, 13);
            label16.TabIndex = 96;
            label16.Text = "Fa, Гц";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new Point(2, 164);
            label30.Name = "label30";
            label30.Size = new Size(27, 13);
            label30.TabIndex = 116;
            label30.Text = "Un1";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new Point(2, 60);
            label21.Name = "label21";
            label21.Size = new Size(34, 13);
            label21.TabIndex = 98;
            label21.Text = "Ub, В";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new Point(215, 132);
            label25.Name = "label25";
            label25.Size = new Size(37, 13);
            label25.TabIndex = 114;
            label25.Text = "Fn, Гц";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new Point(113, 60);
            label20.Name = "label20";
            label20.Size = new Size(26, 13);
            label20.TabIndex = 100;
            label20.Text = "fb, °";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new Point(113, 132);
            label26.Name = "label26";
            label26.Size = new Size(26, 13);
            label26.TabIndex = 112;
            label26.Text = "fn, °";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new Point(215, 60);
            label19.Name = "label19";
            label19.Size = new Size(37, 13);
            label19.TabIndex = 102;
            label19.Text = "Fb, Гц";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new Point(2, 132);
            label27.Name = "label27";
            label27.Size = new Size(34, 13);
            label27.TabIndex = 110;
            label27.Text = "Un, В";
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new Point(2, 97);
            label24.Name = "label24";
            label24.Size = new Size(34, 13);
            label24.TabIndex = 104;
            label24.Text = "Uc, В";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new Point(215, 97);
            label22.Name = "label22";
            label22.Size = new Size(37, 13);
            label22.TabIndex = 108;
            label22.Text = "Fc, Гц";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new Point(113, 97);
            label23.Name = "label23";
            label23.Size = new Size(26, 13);
            label23.TabIndex = 106;
            label23.Text = "fc, °";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(_k2);
            groupBox2.Controls.Add(_k1);
            groupBox2.Controls.Add(_d40);
            groupBox2.Controls.Add(_d39);
            groupBox2.Controls.Add(_d38);
            groupBox2.Controls.Add(_d37);
            groupBox2.Controls.Add(_d36);
            groupBox2.Controls.Add(_d35);
            groupBox2.Controls.Add(_d34);
            groupBox2.Controls.Add(_d33);
            groupBox2.Controls.Add(_d32);
            groupBox2.Controls.Add(_d31);
            groupBox2.Controls.Add(_d30);
            groupBox2.Controls.Add(_d29);
            groupBox2.Controls.Add(_d28);
            groupBox2.Controls.Add(_d27);
            groupBox2.Controls.Add(_d26);
            groupBox2.Controls.Add(_d25);
            groupBox2.Controls.Add(_d24);
            groupBox2.Controls.Add(_d23);
            groupBox2.Controls.Add(_d22);
            groupBox2.Controls.Add(_d21);
            groupBox2.Controls.Add(_d20);
            groupBox2.Controls.Add(_d19);
            groupBox2.Controls.Add(_d18);
            groupBox2.Controls.Add(_d17);
            groupBox2.Controls.Add(_d16);
            groupBox2.Controls.Add(_d15);
            groupBox2.Controls.Add(_d14);
            groupBox2.Controls.Add(_d13);
            groupBox2.Controls.Add(_d12);
            groupBox2.Controls.Add(_d11);
            groupBox2.Controls.Add(_d10);
            groupBox2.Controls.Add(_d9);
            groupBox2.Controls.Add(_d8);
            groupBox2.Controls.Add(_d7);
            groupBox2.Controls.Add(_d6);
            groupBox2.Controls.Add(_d5);
            groupBox2.Controls.Add(_d4);
            groupBox2.Controls.Add(_d3);
            groupBox2.Controls.Add(_d2);
            groupBox2.Controls.Add(_d1);
            groupBox2.Location = new Point(343, 19);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(103, 373);
            groupBox2.TabIndex = 65;
            groupBox2.TabStop = false;
            groupBox2.Text = "Дискреты";
            // 
            // _k2
            // 
            _k2.AutoSize = true;
            _k2.Location = new Point(56, 354);
            _k2.Name = "_k2";
            _k2.Size = new Size(39, 17);
            _k2.TabIndex = 41;
            _k2.Text = "K2";
            _k2.UseVisualStyleBackColor = true;
            // 
            // _k1
            // 
            _k1.AutoSize = true;
            _k1.BackgroundImageLayout = ImageLayout.None;
            _k1.Location = new Point(7, 353);
            _k1.Name = "_k1";
            _k1.Size = new Size(39, 17);
            _k1.TabIndex = 40;
            _k1.Text = "K1";
            _k1.UseVisualStyleBackColor = true;
            // 
            // _d40
            // 
            _d40.AutoSize = true;
            _d40.Location = new Point(56, 336);
            _d40.Name = "_d40";
            _d40.Size = new Size(47, 17);
            _d40.TabIndex = 39;
            _d40.Text = "Д40";
            _d40.UseVisualStyleBackColor = true;
            // 
            // _d39
            // 
            _d39.AutoSize = true;
            _d39.Location = new Point(56, 319);
            _d39.Name = "_d39";
            _d39.Size = new Size(47, 17);
            _d39.TabIndex = 38;
            _d39.Text = "Д39";
            _d39.UseVisualStyleBackColor = true;
            // 
            // _d38
            // 
            _d38.AutoSize = true;
            _d38.Location = new Point(56, 302);
            _d38.Name = "_d38";
            _d38.Size = new Size(47, 17);
            _d38.TabIndex = 37;
            _d38.Text = "Д38";
            _d38.UseVisualStyleBackColor = true;
            // 
            // _d37
            // 
            _d37.AutoSize = true;
            _d37.Location = new Point(56, 285);
            _d37.Name = "_d37";
            _d37.Size = new Size(47, 17);
            _d37.TabIndex = 36;
            _d37.Text = "Д37";
            _d37.UseVisualStyleBackColor = true;
            // 
            // _d36
            // 
            _d36.AutoSize = true;
            _d36.Location = new Point(56, 268);
            _d36.Name = "_d36";
            _d36.Size = new Size(47, 17);
            _d36.TabIndex = 35;
            _d36.Text = "Д36";
            _d36.UseVisualStyleBackColor = true;
            // 
            // _d35
            // 
            _d35.AutoSize = true;
            _d35.Location = new Point(56, 250);
            _d35.Name = "_d35";
            _d35.Size = new Size(47, 17);
            _d35.TabIndex = 34;
            _d35.Text = "Д35";
            _d35.UseVisualStyleBackColor = true;
            // 
            // _d34
            // 
            _d34.AutoSize = true;
            _d34.Location = new Point(56, 233);
            _d34.Name = "_d34";
            _d34.Size = new Size(47, 17);
            _d34.TabIndex = 33;
            _d34.Text = "Д34";
            _d34.UseVisualStyleBackColor = true;
            // 
            // _d33
            // 
            _d33.AutoSize = true;
            _d33.Location = new Point(55, 216);
            _d33.Name = "_d33";
            _d33.Size = new Size(47, 17);
            _d33.TabIndex = 32;
            _d33.Text = "Д33";
            _d33.UseVisualStyleBackColor = true;
            // 
            // _d32
            // 
            _d32.AutoSize = true;
            _d32.Location = new Point(55, 200);
            _d32.Name = "_d32";
            _d32.Size = new Size(47, 17);
            _d32.TabIndex = 31;
            _d32.Text = "Д32";
            _d32.UseVisualStyleBackColor = true;
            // 
            // _d31
            // 
            _d31.AutoSize = true;
            _d31.Location = new Point(55, 183);
            _d31.Name = "_d31";
            _d31.Size = new Size(47, 17);
            _d31.TabIndex = 30;
            _d31.Text = "Д31";
            _d31.UseVisualStyleBackColor = true;
            // 
            // _d30
            // 
            _d30.AutoSize = true;
            _d30.Location = new Point(54, 166);
            _d30.Name = "_d30";
            _d30.Size = new Size(47, 17);
            _d30.TabIndex = 29;
            _d30.Text = "Д30";
            _d30.UseVisualStyleBackColor = true;
            // 
            // _d29
            // 
            _d29.AutoSize = true;
            _d29.Location = new Point(54, 149);
            _d29.Name = "_d29";
            _d29.Size = new Size(47, 17);
            _d29.TabIndex = 28;
            _d29.Text = "Д29";
            _d29.UseVisualStyleBackColor = true;
            // 
            // _d28
            // 
            _d28.AutoSize = true;
            _d28.Location = new Point(54, 132);
            _d28.Name = "_d28";
            _d28.Size = new Size(47, 17);
            _d28.TabIndex = 27;
            _d28.Text = "Д28";
            _d28.UseVisualStyleBackColor = true;
            // 
            // _d27
            // 
            _d27.AutoSize = true;
            _d27.Location = new Point(54, 115);
            _d27.Name = "_d27";
            _d27.Size = new Size(47, 17);
            _d27.TabIndex = 26;
            _d27.Text = "Д27";
            _d27.UseVisualStyleBackColor = true;
            // 
            // _d26
            // 
            _d26.AutoSize = true;
            _d26.Location = new Point(54, 99);
            _d26.Name = "_d26";
            _d26.Size = new Size(47, 17);
            _d26.TabIndex = 25;
            _d26.Text = "Д26";
            _d26.UseVisualStyleBackColor = true;
            // 
            // _d25
            // 
            _d25.AutoSize = true;
            _d25.Location = new Point(54, 82);
            _d25.Name = "_d25";
            _d25.Size = new Size(47, 17);
            _d25.TabIndex = 24;
            _d25.Text = "Д25";
            _d25.UseVisualStyleBackColor = true;
            // 
            // _d24
            // 
            _d24.AutoSize = true;
            _d24.Location = new Point(54, 65);
            _d24.Name = "_d24";
            _d24.Size = new Size(47, 17);
            _d24.TabIndex = 23;
            _d24.Text = "Д24";
            _d24.UseVisualStyleBackColor = true;
            // 
            // _d23
            // 
            _d23.AutoSize = true;
            _d23.Location = new Point(54, 48);
            _d23.Name = "_d23";
            _d23.Size = new Size(47, 17);
            _d23.TabIndex = 22;
            _d23.Text = "Д23";
            _d23.UseVisualStyleBackColor = true;
            // 
            // _d22
            // 
            _d22.AutoSize = true;
            _d22.Location = new Point(54, 31);
            _d22.Name = "_d22";
            _d22.Size = new Size(47, 17);
            _d22.TabIndex = 21;
            _d22.Text = "Д22";
            _d22.UseVisualStyleBackColor = true;
            // 
            // _d21
            // 
            _d21.AutoSize = true;
            _d21.Location = new Point(54, 14);
            _d21.Name = "_d21";
            _d21.Size = new Size(47, 17);
            _d21.TabIndex = 20;
            _d21.Text = "Д21";
            _d21.UseVisualStyleBackColor = true;
            // 
            // _d20
            // 
            _d20.AutoSize = true;
            _d20.Location = new Point(7, 336);
            _d20.Name = "_d20";
            _d20.Size = new Size(47, 17);
            _d20.TabIndex = 19;
            _d20.Text = "Д20";
            _d20.UseVisualStyleBackColor = true;
            // 
            // _d19
            // 
            _d19.AutoSize = true;
            _d19.Location = new Point(7, 319);
            _d19.Name = "_d19";
            _d19.Size = new Size(47, 17);
            _d19.TabIndex = 18;
            _d19.Text = "Д19";
            _d19.UseVisualStyleBackColor = true;
            // 
            // _d18
            // 
            _d18.AutoSize = true;
            _d18.Location = new Point(7, 302);
            _d18.Name = "_d18";
            _d18.Size = new Size(47, 17);
            _d18.TabIndex = 17;
            _d18.Text = "Д18";
            _d18.UseVisualStyleBackColor = true;
            // 
            // _d17
            // 
            _d17.AutoSize = true;
            _d17.Location = new Point(7, 285);
            _d17.Name = "_d17";
            _d17.Size = new Size(47, 17);
            _d17.TabIndex = 16;
            _d17.Text = "Д17";
            _d17.UseVisualStyleBackColor = true;
            // 
            // _d16
            // 
            _d16.AutoSize = true;
            _d16.Location = new Point(7, 268);
            _d16.Name = "_d16";
            _d16.Size = new Size(47, 17);
            _d16.TabIndex = 15;
            _d16.Text = "Д16";
            _d16.UseVisualStyleBackColor = true;
            // 
            // _d15
            // 
            _d15.AutoSize = true;
            _d15.Location = new Point(7, 251);
            _d15.Name = "_d15";
            _d15.Size = new Size(47, 17);
            _d15.TabIndex = 14;
            _d15.Text = "Д15";
            _d15.UseVisualStyleBackColor = true;
            // 
            // _d14
            // 
            _d14.AutoSize = true;
            _d14.Location = new Point(7, 234);
            _d14.Name = "_d14";
            _d14.Size = new Size(47, 17);
            _d14.TabIndex = 13;
            _d14.Text = "Д14";
            _d14.UseVisualStyleBackColor = true;
            // 
            // _d13
            // 
            _d13.AutoSize = true;
            _d13.Location = new Point(7, 217);
            _d13.Name = "_d13";
            _d13.Size = new Size(47, 17);
            _d13.TabIndex = 12;
            _d13.Text = "Д13";
            _d13.UseVisualStyleBackColor = true;
            // 
            // _d12
            // 
            _d12.AutoSize = true;
            _d12.Location = new Point(7, 200);
            _d12.Name = "_d12";
            _d12.Size = new Size(47, 17);
            _d12.TabIndex = 11;
            _d12.Text = "Д12";
            _d12.UseVisualStyleBackColor = true;
            // 
            // _d11
            // 
            _d11.AutoSize = true;
            _d11.Location = new Point(7, 183);
            _d11.Name = "_d11";
            _d11.Size = new Size(47, 17);
            _d11.TabIndex = 10;
            _d11.Text = "Д11";
            _d11.UseVisualStyleBackColor = true;
            // 
            // _d10
            // 
            _d10.AutoSize = true;
            _d10.Location = new Point(7, 167);
            _d10.Name = "_d10";
            _d10.Size = new Size(47, 17);
            _d10.TabIndex = 9;
            _d10.Text = "Д10";
            _d10.UseVisualStyleBackColor = true;
            // 
            // _d9
            // 
            _d9.AutoSize = true;
            _d9.Location = new Point(7, 150);
            _d9.Name = "_d9";
            _d9.Size = new Size(41, 17);
            _d9.TabIndex = 8;
            _d9.Text = "Д9";
            _d9.UseVisualStyleBackColor = true;
            // 
            // _d8
            // 
            _d8.AutoSize = true;
            _d8.Location = new Point(7, 133);
            _d8.Name = "_d8";
            _d8.Size = new Size(41, 17);
            _d8.TabIndex = 7;
            _d8.Text = "Д8";
            _d8.UseVisualStyleBackColor = true;
            _d8.CheckedChanged += _discret_CheckedChanged;
            // 
            // _d7
            // 
            _d7.AutoSize = true;
            _d7.Location = new Point(7, 116);
            _d7.Name = "_d7";
            _d7.Size = new Size(41, 17);
            _d7.TabIndex = 6;
            _d7.Text = "Д7";
            _d7.UseVisualStyleBackColor = true;
            _d7.CheckedChanged += _discret_CheckedChanged;
            // 
            // _d6
            // 
            _d6.AutoSize = true;
            _d6.Location = new Point(7, 99);
            _d6.Name = "_d6";
            _d6.Size = new Size(41, 17);
            _d6.TabIndex = 5;
            _d6.Text = "Д6";
            _d6.UseVisualStyleBackColor = true;
            _d6.CheckedChanged += _discret_CheckedChanged;
            // 
            // _d5
            // 
            _d5.AutoSize = true;
            _d5.Location = new Point(7, 82);
            _d5.Name = "_d5";
            _d5.Size = new Size(41, 17);
            _d5.TabIndex = 4;
            _d5.Text = "Д5";
            _d5.UseVisualStyleBackColor = true;
            _d5.CheckedChanged += _discret_CheckedChanged;
            // 
            // _d4
            // 
            _d4.AutoSize = true;
            _d4.Location = new Point(7, 65);
            _d4.Name = "_d4";
            _d4.Size = new Size(41, 17);
            _d4.TabIndex = 3;
            _d4.Text = "Д4";
            _d4.UseVisualStyleBackColor = true;
            _d4.CheckedChanged += _discret_CheckedChanged;
            // 
            // _d3
            // 
            _d3.AutoSize = true;
            _d3.Location = new Point(7, 48);
            _d3.Name = "_d3";
            _d3.Size = new Size(41, 17);
            _d3.TabIndex = 2;
            _d3.Text = "Д3";
            _d3.UseVisualStyleBackColor = true;
            _d3.CheckedChanged += _discret_CheckedChanged;
            // 
            // _d2
            // 
            _d2.AutoSize = true;
            _d2.Location = new Point(7, 30);
            _d2.Name = "_d2";
            _d2.Size = new Size(41, 17);
            _d2.TabIndex = 1;
            _d2.Text = "Д2";
            _d2.UseVisualStyleBackColor = true;
            _d2.CheckedChanged += _discret_CheckedChanged;
            // 
            // _d1
            // 
            _d1.AutoSize = true;
            _d1.Location = new Point(7, 13);
            _d1.Name = "_d1";
            _d1.Size = new Size(41, 17);
            _d1.TabIndex = 0;
            _d1.Text = "Д1";
            _d1.UseVisualStyleBackColor = true;
            _d1.CheckedChanged += _discret_CheckedChanged;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(Ia);
            groupBox4.Controls.Add(Fn1);
            groupBox4.Controls.Add(label1);
            groupBox4.Controls.Add(_Fn1butDown);
            groupBox4.Controls.Add(label2);
            groupBox4.Controls.Add(_Fn1butUp);
            groupBox4.Controls.Add(label3);
            groupBox4.Controls.Add(Fn);
            groupBox4.Controls.Add(label6);
            groupBox4.Controls.Add(_FnbutDown);
            groupBox4.Controls.Add(label5);
            groupBox4.Controls.Add(_FnbutUp);
            groupBox4.Controls.Add(label4);
            groupBox4.Controls.Add(Fc);
            groupBox4.Controls.Add(label9);
            groupBox4.Controls.Add(_FcbutDown);
            groupBox4.Controls.Add(label8);
            groupBox4.Controls.Add(_FcbutUp);
            groupBox4.Controls.Add(label7);
            groupBox4.Controls.Add(Fb);
            groupBox4.Controls.Add(label12);
            groupBox4.Controls.Add(_FbbutDown);
            groupBox4.Controls.Add(label11);
            groupBox4.Controls.Add(_FbbutUp);
            groupBox4.Controls.Add(label10);
            groupBox4.Controls.Add(Fa);
            groupBox4.Controls.Add(label15);
            groupBox4.Controls.Add(_FabutDown);
            groupBox4.Controls.Add(label14);
            groupBox4.Controls.Add(_FabutUp);
            groupBox4.Controls.Add(label13);
            groupBox4.Controls.Add(fazan1);
            groupBox4.Controls.Add(_IabutUp);
            groupBox4.Controls.Add(_FazaN1butDown);
            groupBox4.Controls.Add(_IabutDown);
            groupBox4.Controls.Add(_FazaN1butUp);
            groupBox4.Controls.Add(_IbbutUp);
            groupBox4.Controls.Add(fazaIn);
            groupBox4.Controls.Add(_IbbutDown);
            groupBox4.Controls.Add(_fazaNbutDown);
            groupBox4.Controls.Add(Ib);
            groupBox4.Controls.Add(_fazaNbutUp);
            groupBox4.Controls.Add(_IcbutUp);
            groupBox4.Controls.Add(fazaIc);
            groupBox4.Controls.Add(_IcbutDown);
            groupBox4.Controls.Add(_fazaCbutDown);
            groupBox4.Controls.Add(Ic);
            groupBox4.Controls.Add(_fazaCbutUp);
            groupBox4.Controls.Add(_InbutUp);
            groupBox4.Controls.Add(fazaIb);
            groupBox4.Controls.Add(_InbutDown);
            groupBox4.Controls.Add(_fazaBbutDown);
            groupBox4.Controls.Add(In);
            groupBox4.Controls.Add(_fazaBbutUp);
            groupBox4.Controls.Add(_In1butUp);
            groupBox4.Controls.Add(fazaIa);
            groupBox4.Controls.Add(_In1butDown);
            groupBox4.Controls.Add(_fazaAbutDown);
            groupBox4.Controls.Add(In1);
            groupBox4.Controls.Add(_fazaAbutUp);
            groupBox4.Location = new Point(6, 19);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(331, 162);
            groupBox4.TabIndex = 198;
            groupBox4.TabStop = false;
            groupBox4.Text = "Токи";
            // 
            // Ia
            // 
            Ia.Location = new Point(36, 26);
            Ia.Name = "Ia";
            Ia.Size = new Size(53, 20);
            Ia.TabIndex = 123;
            Ia.Tag = "I";
            // 
            // Fn1
            // 
            Fn1.Location = new Point(237, 164);
            Fn1.Name = "Fn1";
            Fn1.Size = new Size(53, 20);
            Fn1.TabIndex = 195;
            Fn1.Visible = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(5, 29);
            label1.Name = "label1";
            label1.Size = new Size(29, 13);
            label1.TabIndex = 62;
            label1.Text = "Ia, А";
            // 
            // _Fn1butDown
            // 
            _Fn1butDown.BackColor = SystemColors.Control;
            _Fn1butDown.FlatStyle = FlatStyle.System;
            _Fn1butDown.Location = new Point(288, 174);
            _Fn1butDown.Name = "_Fn1butDown";
            _Fn1butDown.Size = new Size(22, 14);
            _Fn1butDown.TabIndex = 194;
            _Fn1butDown.Text = "\t▼";
            _Fn1butDown.UseVisualStyleBackColor = false;
            _Fn1butDown.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(111, 28);
            label2.Name = "label2";
            label2.Size = new Size(26, 13);
            label2.TabIndex = 64;
            label2.Text = "fa, °";
            // 
            // _Fn1butUp
            // 
            _Fn1butUp.FlatStyle = FlatStyle.System;
            _Fn1butUp.Location = new Point(288, 162);
            _Fn1butUp.Name = "_Fn1butUp";
            _Fn1butUp.Size = new Size(22, 14);
            _Fn1butUp.TabIndex = 193;
            _Fn1butUp.Text = "▲";
            _Fn1butUp.UseMnemonic = false;
            _Fn1butUp.UseVisualStyleBackColor = true;
            _Fn1butUp.Visible = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(212, 29);
            label3.Name = "label3";
            label3.Size = new Size(37, 13);
            label3.TabIndex = 66;
            label3.Text = "Fa, Гц";
            // 
            // Fn
            // 
            Fn.Location = new Point(251, 128);
            Fn.Name = "Fn";
            Fn.Size = new Size(53, 20);
            Fn.TabIndex = 192;
            Fn.Text = "50";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(5, 61);
            label6.Name = "label6";
            label6.Size = new Size(29, 13);
            label6.TabIndex = 68;
            label6.Text = "Ib, А";
            // 
            // _FnbutDown
            // 
            _FnbutDown.BackColor = SystemColors.Control;
            _FnbutDown.FlatStyle = FlatStyle.System;
            _FnbutDown.Location = new Point(302, 138);
            _FnbutDown.Name = "_FnbutDown";
            _FnbutDown.Size = new Size(22, 14);
            _FnbutDown.TabIndex = 191;
            _FnbutDown.Text = "\t▼";
            _FnbutDown.UseVisualStyleBackColor = false;
            _FnbutDown.Click += Down_Click;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(111, 61);
            label5.Name = "label5";
            label5.Size = new Size(26, 13);
            label5.TabIndex = 70;
            label5.Text = "fb, °";
            // 
            // _FnbutUp
            // 
            _FnbutUp.FlatStyle = FlatStyle.System;
            _FnbutUp.Location = new Point(302, 126);
            _FnbutUp.Name = "_FnbutUp";
            _FnbutUp.Size = new Size(22, 14);
            _FnbutUp.TabIndex = 190;
            _FnbutUp.Text = "▲";
            _FnbutUp.UseMnemonic = false;
            _FnbutUp.UseVisualStyleBackColor = true;
            _FnbutUp.Click += Up_Click;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(212, 61);
            label4.Name = "label4";
            label4.Size = new Size(37, 13);
            label4.TabIndex = 72;
            label4.Text = "Fb, Гц";
            // 
            // Fc
            // 
            Fc.Location = new Point(251, 93);
            Fc.Name = "Fc";
            Fc.Size = new Size(53, 20);
            Fc.TabIndex = 189;
            Fc.Text = "50";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(5, 96);
            label9.Name = "label9";
            label9.Size = new Size(29, 13);
            label9.TabIndex = 74;
            label9.Text = "Ic, А";
            // 
            // _FcbutDown
            // 
            _FcbutDown.BackColor = SystemColors.Control;
            _FcbutDown.FlatStyle = FlatStyle.System;
            _FcbutDown.Location = new Point(302, 103);
            _FcbutDown.Name = "_FcbutDown";
            _FcbutDown.Size = new Size(22, 14);
            _FcbutDown.TabIndex = 188;
            _FcbutDown.Tag = "Fc";
            _FcbutDown.Text = "\t▼";
            _FcbutDown.UseVisualStyleBackColor = false;
            _FcbutDown.Click += Down_Click;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(111, 96);
            label8.Name = "label8";
            label8.Size = new Size(26, 13);
            label8.TabIndex = 76;
            label8.Text = "fc, °";
            // 
            // _FcbutUp
            // 
            _FcbutUp.FlatStyle = FlatStyle.System;
            _FcbutUp.Location = new Point(302, 91);
            _FcbutUp.Name = "_FcbutUp";
            _FcbutUp.Size = new Size(22, 14);
            _FcbutUp.TabIndex = 187;
            _FcbutUp.Tag = "Fc";
            _FcbutUp.Text = "▲";
            _FcbutUp.UseMnemonic = false;
            _FcbutUp.UseVisualStyleBackColor = true;
            _FcbutUp.Click += Up_Click;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(212, 96);
            label7.Name = "label7";
            label7.Size = new Size(37, 13);
            label7.TabIndex = 78;
            label7.Text = "Fc, Гц";
            // 
            // Fb
            // 
            Fb.Location = new Point(251, 58);
            Fb.Name = "Fb";
            Fb.Size = new Size(53, 20);
            Fb.TabIndex = 186;
            Fb.Text = "50";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(5, 131);
            label12.Name = "label12";
            label12.Size = new Size(29, 13);
            label12.TabIndex = 80;
            label12.Text = "In, А";
            // 
            // _FbbutDown
            // 
            _FbbutDown.BackColor = SystemColors.Control;
            _FbbutDown.FlatStyle = FlatStyle.System;
            _FbbutDown.Location = new Point(302, 68);
            _FbbutDown.Name = "_FbbutDown";
            _FbbutDown.Size = new Size(22, 14);
            _FbbutDown.TabIndex = 185;
            _FbbutDown.Tag = "Fb";
            _FbbutDown.Text = "\t▼";
            _FbbutDown.UseVisualStyleBackColor = false;
            _FbbutDown.Click += Down_Click;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(111, 131);
            label11.Name = "label11";
            label11.Size = new Size(26, 13);
            label11.TabIndex = 82;
            label11.Text = "fn, °";
            // 
            // _FbbutUp
            // 
            _FbbutUp.FlatStyle = FlatStyle.System;
            _FbbutUp.Location = new Point(302, 56);
            _FbbutUp.Name = "_FbbutUp";
            _FbbutUp.Size = new Size(22, 14);
            _FbbutUp.TabIndex = 184;
            _FbbutUp.Tag = "Fb";
            _FbbutUp.Text = "▲";
            _FbbutUp.UseMnemonic = false;
            _FbbutUp.UseVisualStyleBackColor = true;
            _FbbutUp.Click += Up_Click;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(212, 131);
            label10.Name = "label10";
            label10.Size = new Size(37, 13);
            label10.TabIndex = 84;
            label10.Text = "Fn, Гц";
            // 
            // Fa
            // 
            Fa.Location = new Point(251, 26);
            Fa.Name = "Fa";
            Fa.Size = new Size(53, 20);
            Fa.TabIndex = 183;
            Fa.Text = "50";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new Point(14, 167);
            label15.Name = "label15";
            label15.Size = new Size(22, 13);
            label15.TabIndex = 86;
            label15.Text = "In1";
            label15.Visible = false;
            // 
            // _FabutDown
            // 
            _FabutDown.BackColor = SystemColors.Control;
            _FabutDown.FlatStyle = FlatStyle.System;
            _FabutDown.Location = new Point(302, 36);
            _FabutDown.Name = "_FabutDown";
            _FabutDown.Size = new Size(22, 14);
            _FabutDown.TabIndex = 182;
            _FabutDown.Tag = "Fa";
            _FabutDown.Text = "\t▼";
            _FabutDown.UseVisualStyleBackColor = false;
            _FabutDown.Click += Down_Click;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new Point(117, 167);
            label14.Name = "label14";
            label14.Size = new Size(22, 13);
            label14.TabIndex = 88;
            label14.Text = "fn1";
            label14.Visible = false;
            // 
            // _FabutUp
            // 
            _FabutUp.FlatStyle = FlatStyle.System;
            _FabutUp.Location = new Point(302, 24);
            _FabutUp.Name = "_FabutUp";
            _FabutUp.Size = new Size(22, 14);
            _FabutUp.TabIndex = 181;
            _FabutUp.Tag = "Fa";
            _FabutUp.Text = "▲";
            _FabutUp.UseMnemonic = false;
            _FabutUp.UseVisualStyleBackColor = true;
            _FabutUp.Click += Up_Click;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(212, 167);
            label13.Name = "label13";
            label13.Size = new Size(25, 13);
            label13.TabIndex = 90;
            label13.Text = "Fn1";
            label13.Visible = false;
            // 
            // fazan1
            // 
            fazan1.Location = new Point(139, 164);
            fazan1.Name = "fazan1";
            fazan1.Size = new Size(53, 20);
            fazan1.TabIndex = 165;
            fazan1.Visible = false;
            // 
            // _IabutUp
            // 
            _IabutUp.FlatStyle = FlatStyle.System;
            _IabutUp.Location = new Point(87, 24);
            _IabutUp.Name = "_IabutUp";
            _IabutUp.Size = new Size(22, 14);
            _IabutUp.TabIndex = 121;
            _IabutUp.Tag = "Ia";
            _IabutUp.Text = "▲";
            _IabutUp.UseMnemonic = false;
            _IabutUp.UseVisualStyleBackColor = true;
            _IabutUp.Click += Up_Click;
            // 
            // _FazaN1butDown
            // 
            _FazaN1butDown.BackColor = SystemColors.Control;
            _FazaN1butDown.FlatStyle = FlatStyle.System;
            _FazaN1butDown.Location = new Point(190, 174);
            _FazaN1butDown.Name = "_FazaN1butDown";
            _FazaN1butDown.Size = new Size(22, 14);
            _FazaN1butDown.TabIndex = 164;
            _FazaN1butDown.Text = "\t▼";
            _FazaN1butDown.UseVisualStyleBackColor = false;
            _FazaN1butDown.Visible = false;
            // 
            // _IabutDown
            // 
            _IabutDown.BackColor = SystemColors.Control;
            _IabutDown.FlatStyle = FlatStyle.System;
            _IabutDown.Location = new Point(87, 36);
            _IabutDown.Name = "_IabutDown";
            _IabutDown.Size = new Size(22, 14);
            _IabutDown.TabIndex = 122;
            _IabutDown.Tag = "Ia";
            _IabutDown.Text = "\t▼";
            _IabutDown.UseVisualStyleBackColor = false;
            _IabutDown.Click += Down_Click;
            // 
            // _FazaN1butUp
            // 
            _FazaN1butUp.FlatStyle = FlatStyle.System;
            _FazaN1butUp.Location = new Point(190, 162);
            _FazaN1butUp.Name = "_FazaN1butUp";
            _FazaN1butUp.Size = new Size(22, 14);
            _FazaN1butUp.TabIndex = 163;
            _FazaN1butUp.Text = "▲";
            _FazaN1butUp.UseMnemonic = false;
            _FazaN1butUp.UseVisualStyleBackColor = true;
            _FazaN1butUp.Visible = false;
            // 
            // _IbbutUp
            // 
            _IbbutUp.FlatStyle = FlatStyle.System;
            _IbbutUp.Location = new Point(87, 56);
            _IbbutUp.Name = "_IbbutUp";
            _IbbutUp.Size = new Size(22, 14);
            _IbbutUp.TabIndex = 124;
            _IbbutUp.Tag = "Ib";
            _IbbutUp.Text = "▲";
            _IbbutUp.UseMnemonic = false;
            _IbbutUp.UseVisualStyleBackColor = true;
            _IbbutUp.Click += Up_Click;
            // 
            // fazaIn
            // 
            fazaIn.Location = new Point(139, 128);
            fazaIn.Name = "fazaIn";
            fazaIn.Size = new Size(53, 20);
            fazaIn.TabIndex = 162;
            fazaIn.Tag = "";
            // 
            // _IbbutDown
            // 
            _IbbutDown.BackColor = SystemColors.Control;
            _IbbutDown.FlatStyle = FlatStyle.System;
            _IbbutDown.Location = new Point(87, 68);
            _IbbutDown.Name = "_IbbutDown";
            _IbbutDown.Size = new Size(22, 14);
            _IbbutDown.TabIndex = 125;
            _IbbutDown.Tag = "Ib";
            _IbbutDown.Text = "\t▼";
            _IbbutDown.UseVisualStyleBackColor = false;
            _IbbutDown.Click += Down_Click;
            // 
            // _fazaNbutDown
            // 
            _fazaNbutDown.BackColor = SystemColors.Control;
            _fazaNbutDown.FlatStyle = FlatStyle.System;
            _fazaNbutDown.Location = new Point(190, 138);
            _fazaNbutDown.Name = "_fazaNbutDown";
            _fazaNbutDown.Size = new Size(22, 14);
            _fazaNbutDown.TabIndex = 161;
            _fazaNbutDown.Text = "\t▼";
            _fazaNbutDown.UseVisualStyleBackColor = false;
            _fazaNbutDown.Click += Down_Click;
            // 
            // Ib
            // 
            Ib.Location = new Point(36, 58);
            Ib.Name = "Ib";
            Ib.Size = new Size(53, 20);
            Ib.TabIndex = 126;
            Ib.Tag = "I";
            // 
            // _fazaNbutUp
            // 
            _fazaNbutUp.FlatStyle = FlatStyle.System;
            _fazaNbutUp.Location = new Point(190, 126);
            _fazaNbutUp.Name = "_fazaNbutUp";
            _fazaNbutUp.Size = new Size(22, 14);
            _fazaNbutUp.TabIndex = 160;
            _fazaNbutUp.Text = "▲";
            _fazaNbutUp.UseMnemonic = false;
            _fazaNbutUp.UseVisualStyleBackColor = true;
            _fazaNbutUp.Click += Up_Click;
            // 
            // _IcbutUp
            // 
            _IcbutUp.FlatStyle = FlatStyle.System;
            _IcbutUp.Location = new Point(87, 91);
            _IcbutUp.Name = "_IcbutUp";
            _IcbutUp.Size = new Size(22, 14);
            _IcbutUp.TabIndex = 127;
            _IcbutUp.Tag = "Ic";
            _IcbutUp.Text = "▲";
            _IcbutUp.UseMnemonic = false;
            _IcbutUp.UseVisualStyleBackColor = true;
            _IcbutUp.Click += Up_Click;
            // 
            // fazaIc
            // 
            fazaIc.Location = new Point(139, 93);
            fazaIc.Name = "fazaIc";
            fazaIc.Size = new Size(53, 20);
            fazaIc.TabIndex = 159;
            fazaIc.Tag = "";
            // 
            // _IcbutDown
            // 
            _IcbutDown.BackColor = SystemColors.Control;
            _IcbutDown.FlatStyle = FlatStyle.System;
            _IcbutDown.Location = new Point(87, 103);
            _IcbutDown.Name = "_IcbutDown";
            _IcbutDown.Size = new Size(22, 14);
            _IcbutDown.TabIndex = 128;
            _IcbutDown.Tag = "Ic";
            _IcbutDown.Text = "\t▼";
            _IcbutDown.UseVisualStyleBackColor = false;
            _IcbutDown.Click += Down_Click;
            // 
            // _fazaCbutDown
            // 
            _fazaCbutDown.BackColor = SystemColors.Control;
            _fazaCbutDown.FlatStyle = FlatStyle.System;
            _fazaCbutDown.Location = new Point(190, 103);
            _fazaCbutDown.Name = "_fazaCbutDown";
            _fazaCbutDown.Size = new Size(22, 14);
            _fazaCbutDown.TabIndex = 158;
            _fazaCbutDown.Tag = "fazaC";
            _fazaCbutDown.Text = "\t▼";
            _fazaCbutDown.UseVisualStyleBackColor = false;
            _fazaCbutDown.Click += Down_Click;
            // 
            // Ic
            // 
            Ic.Location = new Point(36, 93);
            Ic.Name = "Ic";
            Ic.Size = new Size(53, 20);
            Ic.TabIndex = 129;
            Ic.Tag = "I";
            // 
            // _fazaCbutUp
            // 
            _fazaCbutUp.FlatStyle = FlatStyle.System;
            _fazaCbutUp.Location = new Point(190, 91);
            _fazaCbutUp.Name = "_fazaCbutUp";
            _fazaCbutUp.Size = new Size(22, 14);
            _fazaCbutUp.TabIndex = 157;
            _fazaCbutUp.Tag = "fazaC";
            _fazaCbutUp.Text = "▲";
            _fazaCbutUp.UseMnemonic = false;
            _fazaCbutUp.UseVisualStyleBackColor = true;
            _fazaCbutUp.Click += Up_Click;
            // 
            // _InbutUp
            // 
            _InbutUp.FlatStyle = FlatStyle.System;
            _InbutUp.Location = new Point(87, 126);
            _InbutUp.Name = "_InbutUp";
            _InbutUp.Size = new Size(22, 14);
            _InbutUp.TabIndex = 130;
            _InbutUp.Text = "▲";
            _InbutUp.UseMnemonic = false;
            _InbutUp.UseVisualStyleBackColor = true;
            _InbutUp.Click += Up_Click;
            // 
            // fazaIb
            // 
            fazaIb.Location = new Point(139, 58);
            fazaIb.Name = "fazaIb";
            fazaIb.Size = new Size(53, 20);
            fazaIb.TabIndex = 156;
            fazaIb.Tag = "";
            // 
            // _InbutDown
            // 
            _InbutDown.BackColor = SystemColors.Control;
            _InbutDown.FlatStyle = FlatStyle.System;
            _InbutDown.Location = new Point(87, 138);
            _InbutDown.Name = "_InbutDown";
            _InbutDown.Size = new Size(22, 14);
            _InbutDown.TabIndex = 131;
            _InbutDown.Text = "\t▼";
            _InbutDown.UseVisualStyleBackColor = false;
            _InbutDown.Click += Down_Click;
            // 
            // _fazaBbutDown
            // 
            _fazaBbutDown.BackColor = SystemColors.Control;
            _fazaBbutDown.FlatStyle = FlatStyle.System;
            _fazaBbutDown.Location = new Point(190, 68);
            _fazaBbutDown.Name = "_fazaBbutDown";
            _fazaBbutDown.Size = new Size(22, 14);
            _fazaBbutDown.TabIndex = 155;
            _fazaBbutDown.Tag = "fazaB";
            _fazaBbutDown.Text = "\t▼";
            _fazaBbutDown.UseVisualStyleBackColor = false;
            _fazaBbutDown.Click += Down_Click;
            // 
            // In
            // 
            In.Location = new Point(36, 128);
            In.Name = "In";
            In.Size = new Size(53, 20);
            In.TabIndex = 132;
            In.Tag = "I";
            // 
            // _fazaBbutUp
            // 
            _fazaBbutUp.FlatStyle = FlatStyle.System;
            _fazaBbutUp.Location = new Point(190, 56);
            _fazaBbutUp.Name = "_fazaBbutUp";
            _fazaBbutUp.Size = new Size(22, 14);
            _fazaBbutUp.TabIndex = 154;
            _fazaBbutUp.Tag = "fazaB";
            _fazaBbutUp.Text = "▲";
            _fazaBbutUp.UseMnemonic = false;
            _fazaBbutUp.UseVisualStyleBackColor = true;
            _fazaBbutUp.Click += Up_Click;
            // 
            // _In1butUp
            // 
            _In1butUp.FlatStyle = FlatStyle.System;
            _In1butUp.Location = new Point(87, 162);
            _In1butUp.Name = "_In1butUp";
            _In1butUp.Size = new Size(22, 14);
            _In1butUp.TabIndex = 133;
            _In1butUp.Text = "▲";
            _In1butUp.UseMnemonic = false;
            _In1butUp.UseVisualStyleBackColor = true;
            _In1butUp.Visible = false;
            // 
            // fazaIa
            // 
            fazaIa.Location = new Point(139, 26);
            fazaIa.Name = "fazaIa";
            fazaIa.Size = new Size(53, 20);
            fazaIa.TabIndex = 153;
            fazaIa.Tag = "";
            // 
            // _In1butDown
            // 
            _In1butDown.BackColor = SystemColors.Control;
            _In1butDown.FlatStyle = FlatStyle.System;
            _In1butDown.Location = new Point(87, 174);
            _In1butDown.Name = "_In1butDown";
            _In1butDown.Size = new Size(22, 14);
            _In1butDown.TabIndex = 134;
            _In1butDown.Text = "\t▼";
            _In1butDown.UseVisualStyleBackColor = false;
            _In1butDown.Visible = false;
            // 
            // _fazaAbutDown
            // 
            _fazaAbutDown.BackColor = SystemColors.Control;
            _fazaAbutDown.FlatStyle = FlatStyle.System;
            _fazaAbutDown.Location = new Point(190, 36);
            _fazaAbutDown.Name = "_fazaAbutDown";
            _fazaAbutDown.Size = new Size(22, 14);
            _fazaAbutDown.TabIndex = 152;
            _fazaAbutDown.Tag = "fazaA";
            _fazaAbutDown.Text = "\t▼";
            _fazaAbutDown.UseVisualStyleBackColor = false;
            _fazaAbutDown.Click += Down_Click;
            // 
            // In1
            // 
            In1.Location = new Point(36, 164);
            In1.Name = "In1";
            In1.Size = new Size(53, 20);
            In1.TabIndex = 135;
            In1.Visible = false;
            // 
            // _fazaAbutUp
            // 
            _fazaAbutUp.FlatStyle = FlatStyle.System;
            _fazaAbutUp.Location = new Point(190, 24);
            _fazaAbutUp.Name = "_fazaAbutUp";
            _fazaAbutUp.Size = new Size(22, 14);
            _fazaAbutUp.TabIndex = 151;
            _fazaAbutUp.Tag = "fazaA";
            _fazaAbutUp.Text = "▲";
            _fazaAbutUp.UseMnemonic = false;
            _fazaAbutUp.UseVisualStyleBackColor = true;
            _fazaAbutUp.Click += Up_Click;
            // 
            // _time
            // 
            _time.AutoSize = true;
            _time.Location = new Point(394, 404);
            _time.Name = "_time";
            _time.Size = new Size(0, 13);
            _time.TabIndex = 79;
            _time.TextChanged += _time_TextChanged;
            // 
            // _labelStatus
            // 
            _labelStatus.AutoSize = true;
            _labelStatus.Location = new Point(55, 491);
            _labelStatus.Name = "_labelStatus";
            _labelStatus.Size = new Size(136, 13);
            _labelStatus.TabIndex = 81;
            _labelStatus.Text = "Нет связи с устройством";
            // 
            // _kvit
            // 
            _kvit.Location = new Point(318, 441);
            _kvit.Name = "_kvit";
            _kvit.Size = new Size(140, 33);
            _kvit.TabIndex = 82;
            _kvit.Text = "Квитировать";
            _kvit.UseVisualStyleBackColor = true;
            _kvit.Click += _kvit_Click;
            // 
            // _exitEmulation
            // 
            _exitEmulation.AutoSize = true;
            _exitEmulation.Location = new Point(164, 421);
            _exitEmulation.Name = "_exitEmulation";
            _exitEmulation.Size = new Size(201, 17);
            _exitEmulation.TabIndex = 83;
            _exitEmulation.Text = "Не выходить из режима эмуляции";
            _exitEmulation.UseVisualStyleBackColor = true;
            _exitEmulation.CheckedChanged += _isExit_CheckedChanged;
            // 
            // _statusLedControl
            // 
            _statusLedControl.Location = new Point(36, 491);
            _statusLedControl.Name = "_statusLedControl";
            _statusLedControl.Size = new Size(13, 13);
            _statusLedControl.State = LedState.NoSignaled;
            _statusLedControl.TabIndex = 80;
            // 
            // EmulationForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(717, 541);
            Controls.Add(_exitEmulation);
            Controls.Add(_kvit);
            Controls.Add(_labelStatus);
            Controls.Add(_statusLedControl);
            Controls.Add(_time);
            Controls.Add(groupBox9);
            Controls.Add(label34);
            Controls.Add(_writeEmulButton);
            Controls.Add(label33);
            Controls.Add(groupBox5);
            Controls.Add(_step);
            Controls.Add(button2);
            Controls.Add(label31);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            Name = "EmulationForm";
            Text = "EmulationForm";
            Activated += EmulationForm_Activated;
            FormClosed += EmulationForm_FormClosed;
            Load += EmulationForm_Load;
            _step.EndInit();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            voltageCheckGroupBox.ResumeLayout(false);
            voltageCheckGroupBox.PerformLayout();
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            groupBox9.ResumeLayout(false);
            voltageGroupBox.ResumeLayout(false);
            voltageGroupBox.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
