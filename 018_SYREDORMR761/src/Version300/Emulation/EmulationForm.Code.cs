/*
 * Runs the MR761 v3 emulation page. Thirty analog boxes (amplitude, phase and frequency for ten
 * channels) and 42 discretes are gathered into a WriteStructEmul and saved through the device's V2
 * write entity, while a third entity reads the time signal, time and status in a cycle from Load
 * until close. The up and down buttons, the discretes and the write toggle all go through
 * WriteEmulation, which saves only while IsWrite is set, and each good save is followed by a
 * read-back that refills the controls. Kvit uses a second entity: it reads the values, writes a
 * zeroed structure with IsRestart, then writes the kept values back, and IsKvit tells
 * EmulationWriteOk which step has finished. Whether a write raises StatusTime depends on a chosen
 * time signal (IsSelect) together with either start-on-any-change (IsStart) or the start box of
 * the changed control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms;
using SYREDOR.Interfaces;
using SYREDOR.MR761.Version300.Emulation.Structures;

namespace SYREDOR.MR761.Version300.Emulation
{
    /// <summary>
    /// Поля, конструкторы и обработчики страницы эмуляции v3, которые подключает InitializeComponent.
    /// The page works as the same family's MRUniversal emulation page (028): the values are written as
    /// one WriteStructEmul while "Записать эмуляцию" is on, time and status are read in a cycle.
    /// </summary>
    public partial class EmulationForm
    {
        /// <summary>
        /// Text shown in a message box when a save of either write entity fails.
        /// </summary>
        private const string WRITE_FAIL = "Не удалось записать эмуляцию.";

        private readonly MR761 _device;
        /// <summary>
        /// Writes the emulation values and reads them back; taken from device.V2 in the
        /// constructor.
        /// </summary>
        private readonly MemoryEntity<WriteStructEmul> _writeEntity;
        /// <summary>
        /// Second WriteStructEmul entity, used only by Kvit for its read and its zeroing write, so
        /// its results go to their own handlers.
        /// </summary>
        private readonly MemoryEntity<WriteStructEmul> _writeNullEntity;
        /// <summary>
        /// Read in a cycle for the time signal, time and status; never written here.
        /// </summary>
        private readonly MemoryEntity<ReadStructEmul> _readEntity;
        /// <summary>
        /// Structure built from the controls or read back from the device; it is put into
        /// _writeEntity.Value before each save or load.
        /// </summary>
        private WriteStructEmul _currentWriteStruct;
        /// <summary>
        /// Values read by Kvit before zeroing; sent by the next WriteEmulation while IsKvit is set.
        /// </summary>
        private WriteStructEmul _tempWriteStruct;
        /// <summary>
        /// Amplitude, phase and frequency of Ia, Ib, Ic, In, In1, Ua, Ub, Uc, Un, Un1: channel i is
        /// boxes 3i..3i+2, so a box's kind is its index mod 3 and boxes below 15 are currents.
        /// </summary>
        private MaskedTextBox[] _boxes;
        /// <summary>
        /// The 42 discrete boxes, _d1 to _d40 then _k1 and _k2; index i matches
        /// DiscretInputs.Discrets[i] both when writing and when reading back.
        /// </summary>
        private CheckBox[] _discrets;
        /// <summary>
        /// Start boxes that are enabled and disabled together: the analog ones and the one paired
        /// with each discrete.
        /// </summary>
        private readonly List<CheckBox> _startControls = new List<CheckBox>();
        /// <summary>
        /// Mirrors _startTime; when set, any change raises StatusTime while a signal is selected.
        /// </summary>
        private bool IsStart;
        /// <summary>
        /// Set while a time signal other than index 0 is selected.
        /// </summary>
        private bool IsSelect;
        /// <summary>
        /// Set while the write toggle is on; only then do value changes call WriteEmulation.
        /// </summary>
        private bool IsWrite;
        /// <summary>
        /// Set from Kvit's read until the kept values are written; tells EmulationWriteOk and
        /// WriteEmulation which step is running.
        /// </summary>
        private bool IsKvit;
        /// <summary>
        /// Mirrors _exitEmulation and is checked on each new time text.
        /// </summary>
        private bool IsExit;
        /// <summary>
        /// Last step used by the up and down buttons: 1 or 0 for phases, the _step value otherwise.
        /// </summary>
        private double _incriment;

        #region Forms designer

        private IContainer components;
        private CheckBox _startTime;
        private ComboBox _signal;
        private ToolTip toolTip1;
        private Label label31;
        private Button button2;
        private Label label32;
        private Label label33;
        private MaskedTextBox _status;
        private NumericUpDown _step;
        private GroupBox groupBox5;
        private Label _timeSignal;
        private Label label35;
        private GroupBox groupBox8;
        private CheckBox _startK1;
        private CheckBox _startK2;
        private CheckBox checkBox38;
        private CheckBox checkBox35;
        private CheckBox checkBox1;
        private CheckBox checkBox34;
        private CheckBox checkBox2;
        private CheckBox checkBox36;
        private CheckBox checkBox3;
        private CheckBox checkBox33;
        private CheckBox checkBox4;
        private CheckBox checkBox37;
        private CheckBox checkBox5;
        private CheckBox checkBox32;
        private CheckBox checkBox6;
        private CheckBox checkBox31;
        private CheckBox checkBox7;
        private CheckBox checkBox39;
        private CheckBox checkBox8;
        private CheckBox checkBox30;
        private CheckBox checkBox9;
        private CheckBox checkBox40;
        private CheckBox checkBox10;
        private CheckBox checkBox29;
        private CheckBox checkBox11;
        private CheckBox checkBox28;
        private CheckBox checkBox12;
        private CheckBox checkBox27;
        private CheckBox checkBox13;
        private CheckBox checkBox26;
        private CheckBox checkBox14;
        private CheckBox checkBox25;
        private CheckBox checkBox15;
        private CheckBox checkBox24;
        private CheckBox checkBox16;
        private CheckBox checkBox23;
        private CheckBox checkBox17;
        private CheckBox checkBox22;
        private CheckBox checkBox18;
        private CheckBox checkBox21;
        private CheckBox checkBox19;
        private CheckBox checkBox20;
        private GroupBox voltageCheckGroupBox;
        private CheckBox _startFazaUc;
        private CheckBox _startUa;
        private CheckBox _startFUn1;
        private CheckBox _startUb;
        private CheckBox _startUc;
        private CheckBox _startFUn;
        private CheckBox _startUn;
        private CheckBox _startUn1;
        private CheckBox _startFUc;
        private CheckBox _startFazaUa;
        private CheckBox _startFazaUb;
        private CheckBox _startFUb;
        private CheckBox _startFazaUn;
        private CheckBox _startFazaUn1;
        private CheckBox _startFUa;
        private GroupBox groupBox6;
        private CheckBox _startFazaB;
        private CheckBox _startFazaN;
        private CheckBox _startFazaC;
        private CheckBox _startFazaA;
        private CheckBox _startIn;
        private CheckBox _startIc;
        private CheckBox _startFa;
        private CheckBox _startIa;
        private CheckBox _startIb;
        private CheckBox _startFb;
        private CheckBox _startFc;
        private CheckBox _startFn;
        private CheckBox _writeEmulButton;
        private Label label34;
        private GroupBox groupBox9;
        private GroupBox voltageGroupBox;
        private MaskedTextBox FUn1;
        private MaskedTextBox Ua;
        private Button _fazaUabutUp;
        private Button _FUn1butDown;
        private MaskedTextBox Un1;
        private Button _fazaUabutDown;
        private Button _FUn1butUp;
        private Button _Un1butDown;
        private MaskedTextBox fazaUa;
        private MaskedTextBox FUn;
        private Button _Un1butUp;
        private Button _fazaUbbutUp;
        private Button _FUnbutDown;
        private MaskedTextBox Un;
        private Button _fazaUbbutDown;
        private Button _FUnbutUp;
        private Button _UnbutDown;
        private MaskedTextBox fazaUb;
        private MaskedTextBox FUc;
        private Button _UnbutUp;
        private Button _fazaUcbutUp;
        private Button _FUcbutDown;
        private MaskedTextBox Uc;
        private Button _fazaUcbutDown;
        private Button _FUcbutUp;
        private Button _UcbutDown;
        private MaskedTextBox fazaUc;
        private MaskedTextBox FUb;
        private Button _UcbutUp;
        private Button _fazaUnbutUp;
        private Button _FUbbutDown;
        private MaskedTextBox Ub;
        private Button _fazaUnbutDown;
        private Button _FUbbutUp;
        private Button _UbbutDown;
        private MaskedTextBox fazaUn;
        private MaskedTextBox FUa;
        private Button _UbbutUp;
        private Button _fazaUn1butUp;
        private Button _FUabutDown;
        private Button _UabutDown;
        private Button _fazaUn1butDown;
        private Button _FUabutUp;
        private Button _UabutUp;
        private MaskedTextBox fazaUn1;
        private Label label18;
        private Label label28;
        private Label label17;
        private Label label29;
        private Label label16;
        private Label label30;
        private Label label21;
        private Label label25;
        private Label label20;
        private Label label26;
        private Label label19;
        private Label label27;
        private Label label24;
        private Label label22;
        private Label label23;
        private GroupBox groupBox2;
        private CheckBox _k2;
        private CheckBox _k1;
        private CheckBox _d40;
        private CheckBox _d39;
        private CheckBox _d38;
        private CheckBox _d37;
        private CheckBox _d36;
        private CheckBox _d35;
        private CheckBox _d34;
        private CheckBox _d33;
        private CheckBox _d32;
        private CheckBox _d31;
        private CheckBox _d30;
        private CheckBox _d29;
        private CheckBox _d28;
        private CheckBox _d27;
        private CheckBox _d26;
        private CheckBox _d25;
        private CheckBox _d24;
        private CheckBox _d23;
        private CheckBox _d22;
        private CheckBox _d21;
        private CheckBox _d20;
        private CheckBox _d19;
        private CheckBox _d18;
        private CheckBox _d17;
        private CheckBox _d16;
        private CheckBox _d15;
        private CheckBox _d14;
        private CheckBox _d13;
        private CheckBox _d12;
        private CheckBox _d11;
        private CheckBox _d10;
        private CheckBox _d9;
        private CheckBox _d8;
        private CheckBox _d7;
        private CheckBox _d6;
        private CheckBox _d5;
        private CheckBox _d4;
        private CheckBox _d3;
        private CheckBox _d2;
        private CheckBox _d1;
        private GroupBox groupBox4;
        private MaskedTextBox Ia;
        private MaskedTextBox Fn1;
        private Label label1;
        private Button _Fn1butDown;
        private Label label2;
        private Button _Fn1butUp;
        private Label label3;
        private MaskedTextBox Fn;
        private Label label6;
        private Button _FnbutDown;
        private Label label5;
        private Button _FnbutUp;
        private Label label4;
        private MaskedTextBox Fc;
        private Label label9;
        private Button _FcbutDown;
        private Label label8;
        private Button _FcbutUp;
        private Label label7;
        private MaskedTextBox Fb;
        private Label label12;
        private Button _FbbutDown;
        private Label label11;
        private Button _FbbutUp;
        private Label label10;
        private MaskedTextBox Fa;
        private Label label15;
        private Button _FabutDown;
        private Label label14;
        private Button _FabutUp;
        private Label label13;
        private MaskedTextBox fazan1;
        private Button _IabutUp;
        private Button _FazaN1butDown;
        private Button _IabutDown;
        private Button _FazaN1butUp;
        private Button _IbbutUp;
        private MaskedTextBox fazaIn;
        private Button _IbbutDown;
        private Button _fazaNbutDown;
        private MaskedTextBox Ib;
        private Button _fazaNbutUp;
        private Button _IcbutUp;
        private MaskedTextBox fazaIc;
        private Button _IcbutDown;
        private Button _fazaCbutDown;
        private MaskedTextBox Ic;
        private Button _fazaCbutUp;
        private Button _InbutUp;
        private MaskedTextBox fazaIb;
        private Button _InbutDown;
        private Button _fazaBbutDown;
        private MaskedTextBox In;
        private Button _fazaBbutUp;
        private Button _In1butUp;
        private MaskedTextBox fazaIa;
        private Button _In1butDown;
        private Button _fazaAbutDown;
        private MaskedTextBox In1;
        private Button _fazaAbutUp;
        private Label _time;
        private Label _labelStatus;
        private Button _kvit;
        private ToolTip kvitTooltip;
        private CheckBox _exitEmulation;
        private LedControl _statusLedControl;

        #endregion

        public EmulationForm()
        {
        }

        /// <summary>
        /// InitializeComponent must run first, because the handlers and Init use its controls.
        /// Every result handler is attached here, and EmulationWriteOk serves both write entities.
        /// </summary>
        public EmulationForm(MR761 device)
        {
            this.InitializeComponent();
            this._device = device;
            this._writeEntity = device.V2.WriteStructEmulation;
            this._writeNullEntity = device.V2.WriteStructEmulationNull;
            this._readEntity = device.V2.ReadStructEmulation;
            this._readEntity.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, this.ReadOk);
            this._readEntity.ReadFail += HandlerHelper.CreateHandler(this, () =>
            {
                // Clearing the hidden status box makes the next good read restore the LED.
                this._status.Text = "";
                this.EmulationReadFail();
            });
            // A good read of the write entity refills the controls; a good write goes to
            // EmulationWriteOk, which either reads back or finishes Kvit.
            this._writeEntity.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, this.EmulationReadOk);
            this._writeEntity.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, this.EmulationWriteOk);
            this._writeEntity.WriteFail += HandlerHelper.CreateHandler(this, () =>
            {
                // The entity's pending struct queries are removed before the error is shown.
                this._writeEntity.RemoveStructQueries();
                this.EmulationWriteFail();
            });
            this._writeEntity.ReadFail += HandlerHelper.CreateHandler(this, () =>
            {
                this._writeEntity.RemoveStructQueries();
                this.EmulationReadFail();
            });
            // The null entity's read starts Kvit's zeroing write; its write success is handled by
            // EmulationWriteOk, which tells the two steps apart by IsKvit.
            this._writeNullEntity.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, this.NullEmulationReadOk);
            this._writeNullEntity.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, this.EmulationWriteOk);
            this._writeNullEntity.WriteFail += HandlerHelper.CreateHandler(this, () =>
            {
                this._writeNullEntity.RemoveStructQueries();
                this.EmulationWriteFail();
                // _kvit_Click disabled the button; without this, a failed Kvit would leave it
                // disabled.
                this._kvit.Enabled = true;
            });
            this._writeNullEntity.ReadFail += HandlerHelper.CreateHandler(this, () =>
            {
                this._writeNullEntity.RemoveStructQueries();
                this.EmulationReadFail();
                this._kvit.Enabled = true;
            });
            this.Init();
        }

        private void Init()
        {
            this.kvitTooltip.SetToolTip(this._kvit, "Применяется для сброса углов при изменении частоты");
            // The up, down and start arrays below follow the same order; a box moved here must
            // move in all four arrays, because the loop pairs them by index.
            this._boxes = new[]
            {
                this.Ia, this.fazaIa, this.Fa, this.Ib, this.fazaIb, this.Fb, this.Ic, this.fazaIc, this.Fc,
                this.In, this.fazaIn, this.Fn, this.In1, this.fazan1, this.Fn1,
                this.Ua, this.fazaUa, this.FUa, this.Ub, this.fazaUb, this.FUb, this.Uc, this.fazaUc, this.FUc,
                this.Un, this.fazaUn, this.FUn, this.Un1, this.fazaUn1, this.FUn1
            };
            Button[] up =
            {
                this._IabutUp, this._fazaAbutUp, this._FabutUp, this._IbbutUp, this._fazaBbutUp, this._FbbutUp,
                this._IcbutUp, this._fazaCbutUp, this._FcbutUp, this._InbutUp, this._fazaNbutUp, this._FnbutUp,
                this._In1butUp, this._FazaN1butUp, this._Fn1butUp,
                this._UabutUp, this._fazaUabutUp, this._FUabutUp, this._UbbutUp, this._fazaUbbutUp, this._FUbbutUp,
                this._UcbutUp, this._fazaUcbutUp, this._FUcbutUp, this._UnbutUp, this._fazaUnbutUp, this._FUnbutUp,
                this._Un1butUp, this._fazaUn1butUp, this._FUn1butUp
            };
            Button[] down =
            {
                this._IabutDown, this._fazaAbutDown, this._FabutDown, this._IbbutDown, this._fazaBbutDown, this._FbbutDown,
                this._IcbutDown, this._fazaCbutDown, this._FcbutDown, this._InbutDown, this._fazaNbutDown, this._FnbutDown,
                this._In1butDown, this._FazaN1butDown, this._Fn1butDown,
                this._UabutDown, this._fazaUabutDown, this._FUabutDown, this._UbbutDown, this._fazaUbbutDown, this._FUbbutDown,
                this._UcbutDown, this._fazaUcbutDown, this._FUcbutDown, this._UnbutDown, this._fazaUnbutDown, this._FUnbutDown,
                this._Un1butDown, this._fazaUn1butDown, this._FUn1butDown
            };
            // In1 (hidden) has no start box
            CheckBox[] start =
            {
                this._startIa, this._startFazaA, this._startFa, this._startIb, this._startFazaB, this._startFb,
                this._startIc, this._startFazaC, this._startFc, this._startIn, this._startFazaN, this._startFn, null, null, null,
                this._startUa, this._startFazaUa, this._startFUa, this._startUb, this._startFazaUb, this._startFUb,
                this._startUc, this._startFazaUc, this._startFUc, this._startUn, this._startFazaUn, this._startFUn,
                this._startUn1, this._startFazaUn1, this._startFUn1
            };
            // Example: i = 16 ties _fazaUabutUp and _fazaUabutDown to fazaUa, whose Tag becomes
            // _startFazaUa.
            for (int i = 0; i < this._boxes.Length; i++)
            {
                // The designer's Tags ("Ia", "fazaA", "I", "" or none) give way to the box each button
                // steps, and each box is tagged with its start box, as on MRUniversal.
                up[i].Tag = down[i].Tag = this._boxes[i];
                // In1's three boxes get a null Tag, so WriteEmulation receives null for them and
                // only IsStart can raise StatusTime.
                this._boxes[i].Tag = start[i];
            }
            // Looks up _d1 to _d40 by name in groupBox2, then appends _k1 and _k2: 42 boxes in the
            // order of DiscretInputs.Discrets.
            this._discrets = Enumerable.Range(1, 40).Select(i => (CheckBox)this.groupBox2.Controls["_d" + i]).Concat(new[] { this._k1, this._k2 }).ToArray();
            foreach (CheckBox discret in this._discrets)
            {
                // Each discrete is paired with the start box in groupBox8 whose Text equals its
                // own, so the captions in the two groups must match.
                discret.Tag = this.groupBox8.Controls.OfType<CheckBox>().First(c => c.Text == discret.Text);
                // The designer wires only Д1-Д8; every discrete writes the emulation, as on MRUniversal.
                discret.CheckedChanged -= this._discret_CheckedChanged;
                // Removing first keeps a single subscription on the boxes the designer already
                // wired.
                discret.CheckedChanged += this._discret_CheckedChanged;
            }
            // 69 start boxes in all: the 27 non-null analog ones and the 42 paired with discretes.
            this._startControls.AddRange(start.Where(c => c != null));
            this._startControls.AddRange(this._discrets.Select(d => (CheckBox)d.Tag));
            foreach (CheckBox cb in this._startControls)
            {
                // They stay disabled until writing is on and a time signal is chosen.
                cb.Enabled = false;
            }
            this._startTime.Enabled = false;
            // Index 0 of this list is treated as stop time by _signal_SelectedIndexChanged.
            this._signal.Items.AddRange(StringsEmul.RelaySignals.ToArray<object>());
            // The first writes start from the entity's Value, which GetControls then fills.
            this._currentWriteStruct = this._writeEntity.Value;
        }

        private static double GetValue(MaskedTextBox box)
        {
            // Text that does not parse with the current culture, an empty box included, counts as
            // 0.
            return double.TryParse(box.Text, out double value) ? value : 0;
        }

        private TimeAndSignalStruct GetTimeSignal()
        {
            // Only StatusTime and Signal come from the controls; the other flags are left as a new
            // TimeAndSignalStruct has them, so a StopTime from an earlier write is not carried
            // over.
            return new TimeAndSignalStruct { StatusTime = this._startTime.Checked, Signal = this._signal.Text };
        }

        /// <summary>
        /// Builds the analog channels, the time signal and the discretes from the controls.
        /// </summary>
        private void GetControls()
        {
            // Channel i takes amplitude, phase and frequency from boxes 3i, 3i+1 and 3i+2; for
            // example, channel 5 (Ua) reads boxes 15, 16 and 17. New arrays are built on each
            // call.
            this._currentWriteStruct.AllAnalogData = Enumerable.Range(0, WriteStructEmul.COUNT).Select(i => new InputAnalogData
            {
                Amplitude = GetValue(this._boxes[3 * i]),
                Phase = GetValue(this._boxes[3 * i + 1]),
                Frequency = GetValue(this._boxes[3 * i + 2])
            }).ToArray();
            this._currentWriteStruct.TimeSignal = this.GetTimeSignal();
            // Discrets[i] is _discrets[i].Checked, 42 values in the order of _discrets.
            this._currentWriteStruct.DiscretInputs = new DiscretsSignals { Discrets = this._discrets.Select(d => d.Checked).ToArray() };
        }

        /// <summary>
        /// Writes the whole structure. Right after a Kvit cycle the values read before zeroing are
        /// sent instead of the controls'. With a time signal chosen, StatusTime is raised when "start on
        /// any change" or the start box of the changed control is ticked.
        /// </summary>
        private void WriteEmulation(CheckBox start = null)
        {
            if (this.IsKvit)
            {
                // The Kvit branch runs once: the flag is cleared here, so the next write uses the
                // controls again.
                this.IsKvit = false;
                // The kept values replace the controls' values; the controls are refilled later by
                // the read-back.
                this._currentWriteStruct = this._tempWriteStruct;
            }
            else
            {
                this.GetControls();
            }
            // Example: a signal is chosen, start-on-any-change is off, _startIa is ticked and Ia
            // is stepped, so StatusTime becomes true. A StatusTime already true from the controls
            // stays true.
            if (this.IsSelect && (this.IsStart || start?.Checked == true))
            {
                this._currentWriteStruct.TimeSignal.StatusTime = true;
            }
            // Cleared on every write made here, so the restart flag is carried only by Kvit's
            // zeroing write.
            this._currentWriteStruct.TimeSignal.IsRestart = false;
            this._writeEntity.Value = this._currentWriteStruct;
            // Completion arrives through AllWriteOk (EmulationWriteOk) or WriteFail.
            this._writeEntity.SaveStruct();
        }

        /// <summary>
        /// Steps the box tied to the button: a phase by 1° (wrapping at 360), anything else by the step;
        /// current amplitude stops at 200, voltage at 256, frequency at 500.
        /// </summary>
        private void Up_Click(object sender, EventArgs e)
        {
            MaskedTextBox box = (sender as Button)?.Tag as MaskedTextBox;
            if (box == null)
            {
                return;
            }
            int index = Array.IndexOf(this._boxes, box);
            double value = GetValue(box);
            if (index % 3 == 1)
            {
                // A disabled phase box is not stepped, because the increment is 0.
                this._incriment = box.Enabled ? 1 : 0;
                // The wrap is checked before adding: 359 steps to 360, and the next click gives
                // 360 − 360 + 1 = 1.
                if (value >= 360)
                {
                    value -= 360;
                }
            }
            else
            {
                this._incriment = (double)this._step.Value;
            }
            value += this._incriment;
            // Example: Ia (index 0) at 198 with step 5 gives 203, limited to 200; Ua (index 15)
            // would be limited to 256; phases skip the limit.
            double max = index % 3 == 2 ? 500 : index < 15 ? 200 : 256;
            if (index % 3 != 1 && value > max)
            {
                value = max;
            }
            // ToString uses the current culture, matching the parse in GetValue.
            box.Text = value.ToString();
            if (this.IsWrite)
            {
                // The box's start box decides, together with IsSelect, whether this write raises
                // StatusTime.
                this.WriteEmulation(box.Tag as CheckBox);
            }
        }

        /// <summary>
        /// Mirror of Up_Click: amplitude and frequency stop at 0, a negative phase gets 360 added.
        /// </summary>
        private void Down_Click(object sender, EventArgs e)
        {
            MaskedTextBox box = (sender as Button)?.Tag as MaskedTextBox;
            if (box == null)
            {
                return;
            }
            int index = Array.IndexOf(this._boxes, box);
            // The same step rule as Up_Click, including a step of 0 for a disabled phase box.
            this._incriment = index % 3 == 1 ? (box.Enabled ? 1 : 0) : (double)this._step.Value;
            double value = GetValue(box) - this._incriment;
            if (value < 0)
            {
                // Example: phase 0 minus 1 gives −1, shown as 359; amplitude 3 with step 5 gives
                // −2, shown as 0. No upper limit is applied here.
                value = index % 3 == 1 ? value + 360 : 0;
            }
            box.Text = value.ToString();
            if (this.IsWrite)
            {
                this.WriteEmulation(box.Tag as CheckBox);
            }
        }

        private void _discret_CheckedChanged(object sender, EventArgs e)
        {
            if (this.IsWrite)
            {
                // The discrete's Tag is its paired start box from groupBox8.
                this.WriteEmulation((sender as CheckBox)?.Tag as CheckBox);
            }
        }

        /// <summary>
        /// Reads the written structure back; EmulationReadOk fills the controls.
        /// </summary>
        private void readEmulation_Click(object sender, EventArgs e)
        {
            // Unlike the write toggle, connection mode alone does not allow this read.
            if (!this._device.IsConnect)
            {
                return;
            }
            // The analog and discrete parts hold no words: the read keeps the controls' values in them.
            this.GetControls();
            this._writeEntity.Value = this._currentWriteStruct;
            // The result arrives through AllReadOk (EmulationReadOk) or ReadFail.
            this._writeEntity.LoadStruct();
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Up_Click and Down_Click set _incriment again on each click.
            this._incriment = (double)this._step.Value;
        }

        /// <summary>
        /// On: the start boxes follow the chosen time signal and the structure is written, then again
        /// on every change. Off: changes are no longer written.
        /// </summary>
        private void _writeEmulButton_CheckedChanged(object sender, EventArgs e)
        {
            // Returns before any change of colours or IsWrite unless the device is connected or in
            // connection mode; the box still shows its new Checked state.
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode)
            {
                return;
            }
            if (this._writeEmulButton.Checked)
            {
                this._writeEmulButton.BackColor = Color.Black;
                this._writeEmulButton.ForeColor = Color.White;
                foreach (CheckBox cb in this._startControls)
                {
                    // Start boxes become usable only when a time signal is also selected.
                    cb.Enabled = this.IsSelect;
                }
                this._startTime.Enabled = this.IsSelect;
                this.IsWrite = true;
                // The current values are written at once, not only on the next change.
                this.WriteEmulation();
            }
            else
            {
                this._writeEmulButton.BackColor = Color.Empty;
                this._writeEmulButton.ForeColor = Color.Black;
                this.IsWrite = false;
                if (this.IsSelect)
                {
                    foreach (CheckBox cb in this._startControls)
                    {
                        cb.Enabled = false;
                    }
                    // With a signal selected, _startTime stays enabled while the other start boxes
                    // are locked.
                    this._startTime.Enabled = true;
                }
            }
        }

        /// <summary>
        /// With "do not leave emulation" ticked, the emulation is written again when the mode time
        /// reaches 0:05.
        /// </summary>
        private void _time_TextChanged(object sender, EventArgs e)
        {
            // Contains is a substring match, so any time text holding 0:05 triggers, 10:05 as
            // well. TextChanged fires only when ReadOk brings a different text, so a steady 0:05
            // writes once.
            if (this.IsExit && this._time.Text.Contains("0:05"))
            {
                this.WriteEmulation();
            }
        }

        /// <summary>
        /// Status codes 0 to 4 set the LED and the label; any other text leaves them.
        /// </summary>
        private void _status_TextChanged(object sender, EventArgs e)
        {
            switch (this._status.Text)
            {
                case "0":
                    // Code 0 sets the LED to Signaled while stopped; each running mode sets
                    // NoSignaled.
                    this._statusLedControl.State = LedState.Signaled;
                    this._labelStatus.Text = "Эмуляция остановлена";
                    break;
                case "1":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 1 без блокировки выходных сигналов запущена";
                    break;
                case "2":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 1 с блокировкой выходных сигналов запущена";
                    break;
                case "3":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 1 с блокировкой упр. выходных сигналов запущена";
                    break;
                case "4":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 2 без блокировки выходных сигналов запущена";
                    break;
            }
        }

        private void _startTime_CheckedChanged(object sender, EventArgs e)
        {
            // Read by WriteEmulation: with a signal selected, every change then raises StatusTime.
            this.IsStart = this._startTime.Checked;
        }

        /// <summary>
        /// Index 0 stops the time calculation; any other signal enables the start boxes while writing
        /// is on.
        /// </summary>
        private void _signal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 writes StopTime at once, even when writing is off and without a connection
            // check. It calls SaveStruct directly rather than WriteEmulation, so IsKvit and
            // IsRestart are not handled here.
            if (this._signal.SelectedIndex == 0)
            {
                this.GetControls();
                this._currentWriteStruct.TimeSignal.StopTime = true;
                this._writeEntity.Value = this._currentWriteStruct;
                this._writeEntity.SaveStruct();
                this.IsSelect = false;
                this._startTime.Enabled = false;
                foreach (CheckBox cb in this._startControls)
                {
                    cb.Enabled = false;
                }
            }
            else
            {
                foreach (CheckBox cb in this._startControls)
                {
                    // Start boxes follow the write toggle; _startTime is usable as soon as a
                    // signal is chosen.
                    cb.Enabled = this._writeEmulButton.Checked;
                }
                this._startTime.Enabled = true;
                this.IsSelect = true;
            }
        }

        /// <summary>
        /// Kvit: reads the structure through the null entity, writes it zeroed with IsRestart, then
        /// writes the values read back (EmulationWriteOk).
        /// </summary>
        private void _kvit_Click(object sender, EventArgs e)
        {
            if (!this._device.IsConnect)
            {
                return;
            }
            // Stays disabled until the sequence ends in EmulationWriteOk or a step of the null
            // entity fails.
            this._kvit.Enabled = false;
            // The analog and discrete parts hold no words: the read keeps the controls' values in them.
            this.GetControls();
            this._writeNullEntity.Value = this._currentWriteStruct;
            // The result arrives through AllReadOk (NullEmulationReadOk) or ReadFail.
            this._writeNullEntity.LoadStruct();
        }

        private void NullEmulationReadOk()
        {
            // Set before the zeroing write so that its AllWriteOk, routed to EmulationWriteOk,
            // takes the Kvit branch.
            this.IsKvit = true;
            this._tempWriteStruct = this._writeNullEntity.Value;
            // A new WriteStructEmul with only IsRestart set serves as the zeroed structure; the
            // kept values stay in _tempWriteStruct.
            WriteStructEmul nullStruct = new WriteStructEmul();
            nullStruct.TimeSignal.IsRestart = true;
            this._writeNullEntity.Value = nullStruct;
            this._writeNullEntity.SaveStruct();
        }

        /// <summary>
        /// After the zeroing write of Kvit the kept values are written back; after an ordinary write
        /// the structure is read back so that the controls show what the device holds.
        /// </summary>
        private void EmulationWriteOk()
        {
            if (this.IsKvit)
            {
                this._kvit.Enabled = true;
                // WriteEmulation clears IsKvit and sends _tempWriteStruct through _writeEntity;
                // that write's success comes back here and takes the read-back branch.
                this.WriteEmulation();
            }
            else
            {
                // The write entity's Value is flagged WriteTimeOk before the read-back.
                this._writeEntity.Value.TimeSignal.WriteTimeOk = true;
                this._writeEntity.LoadStruct();
            }
        }

        private void EmulationReadOk()
        {
            // The read result becomes the base of later writes.
            this._currentWriteStruct = this._writeEntity.Value;
            // Setting Checked raises _startTime_CheckedChanged, so IsStart follows the device.
            this._startTime.Checked = this._currentWriteStruct.TimeSignal.StatusTime;
            // Setting Text can select another signal item and so run _signal_SelectedIndexChanged.
            this._signal.Text = this._currentWriteStruct.TimeSignal.Signal;
            for (int i = 0; i < this._discrets.Length; i++)
            {
                // Checked raises _discret_CheckedChanged only when it changes, so while writing is
                // on, a discrete that differs from the device triggers another write.
                this._discrets[i].Checked = this._currentWriteStruct.DiscretInputs.Discrets[i];
            }
            for (int i = 0; i < WriteStructEmul.COUNT; i++)
            {
                InputAnalogData data = this._currentWriteStruct.AllAnalogData[i];
                // The same 3i layout as GetControls; values are shown with the current culture.
                this._boxes[3 * i].Text = data.Amplitude.ToString();
                this._boxes[3 * i + 1].Text = data.Phase.ToString();
                this._boxes[3 * i + 2].Text = data.Frequency.ToString();
            }
        }

        private void EmulationWriteFail()
        {
            // Used for both write entities; only a write failure also pops up a message box.
            this._statusLedControl.State = LedState.Off;
            this._labelStatus.Text = "Нет связи с устройством";
            MessageBox.Show(WRITE_FAIL);
        }

        private void EmulationReadFail()
        {
            this._statusLedControl.State = LedState.Off;
            this._labelStatus.Text = "Не удалось прочитать эмуляцию.\nНет связи с устройством.";
        }

        private void ReadOk()
        {
            // Setting the time and status texts raises their TextChanged handlers, which drive the
            // repeat write on 0:05 and the LED.
            this._timeSignal.Text = this._readEntity.Value.TimeSignal;
            this._time.Text = this._readEntity.Value.Time;
            this._status.Text = this._readEntity.Value.Status.ToString();
        }

        private void _isExit_CheckedChanged(object sender, EventArgs e)
        {
            this.IsExit = this._exitEmulation.Checked;
        }

        /// <summary>
        /// Time and status are read in a cycle while the page is open and the device connected.
        /// </summary>
        private void EmulationForm_Load(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode)
            {
                return;
            }
            // The same guard as the write toggle: connected or in connection mode.
            this._readEntity.LoadStructCycle();
        }

        /// <summary>
        /// On close the time calculation is stopped in the device and the cyclic read ends.
        /// </summary>
        private void EmulationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode)
            {
                return;
            }
            // The time signal comes from the controls with StopTime set; the analog and discrete
            // parts are those of _currentWriteStruct as last built or read.
            this._currentWriteStruct.TimeSignal = this.GetTimeSignal();
            this._currentWriteStruct.TimeSignal.StopTime = true;
            this._writeEntity.Value = this._currentWriteStruct;
            this._writeEntity.SaveStruct();
            this._readEntity.RemoveStructQueries();
            this._readEntity.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this, this.ReadOk);
        }

        /// <summary>
        /// MRUniversal reloads its device-wide strings here; this page's lists do not depend on the
        /// device, so there is nothing to reload.
        /// </summary>
        private void EmulationForm_Activated(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IFormView Members

        /// <summary>
        /// Fixed IFormView answers: node Эмуляция with the emulation icon, no child nodes, not
        /// deletable, ForceShow and Multishow false, for MR761.
        /// </summary>
        public Type ClassType => typeof(EmulationForm);
        public bool ForceShow => false;
        public Image NodeImage => SYREDOR.Forms.Properties.Resources.emulation.ToBitmap();
        public string NodeName => "Эмуляция";
        public INodeView[] ChildNodes => new INodeView[0];
        public bool Deletable => false;
        public Type FormDevice => typeof(MR761);
        public bool Multishow => false;

        #endregion
    }
}
