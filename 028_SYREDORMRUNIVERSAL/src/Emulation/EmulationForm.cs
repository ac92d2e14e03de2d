/*
 * Runs a device's emulation mode from a form. Controls are sized from the device info: three boxes
 * per current or voltage channel, discrete and relay checkboxes, and a mirror set of start
 * checkboxes. Their state is packed into a WriteStructEmul and saved through a memory entity. In
 * write mode each edit rebuilds the whole struct from the controls and writes it, and a good write
 * sets WriteTimeOk and reads the struct back. A cyclic read shows elapsed time and a status code.
 * Acknowledge reads the struct, writes a zeroed restart struct, then restores it, and scenes are
 * snapshots that go to XML and replay on a timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;
using SYREDOR.Forms.ValidatingClasses.New.Validators;
using SYREDOR.Interfaces;
using SYREDOR.MRUNIVERSAL.Emulation.Structures;
using SYREDOR.MRUNIVERSAL.Properties;

namespace SYREDOR.MRUNIVERSAL.Emulation
{
    using CheckState = System.Windows.Forms.CheckState;

    /// <summary>
    /// Serves as a device tree page. The IFormView and INodeView members at the end supply its node
    /// name, icon and device type. All device traffic goes through the three memory entities taken
    /// from the MRUniversal passed to the constructor.
    /// </summary>
    public class EmulationForm : Form, IFormView, INodeView
    {
        /// <summary>
        /// Source of the channel counts, plant code, version, type string and connection state. Its
        /// three emulation entities are taken in the constructor.
        /// </summary>
        private readonly MRUniversal _device;
        /// <summary>
        /// Mirrors the start-on-any-change checkbox. Together with IsSelect it makes every write
        /// path set StatusTime.
        /// </summary>
        private bool IsStart;
        /// <summary>
        /// True while the end-signal combo has an index other than 0. It gates enabling the start
        /// checkboxes and setting StatusTime.
        /// </summary>
        private bool IsSelect;
        /// <summary>
        /// True while write mode is on. Step buttons and checkbox changes only push to the device
        /// when it is set, and FromXml clears it while loading.
        /// </summary>
        private bool IsWrite;
        /// <summary>
        /// Set by TextChanged of the box that has focus in write mode. OnLostFocus rebuilds the
        /// struct from the controls only when it is set.
        /// </summary>
        private bool IsChange;
        /// <summary>
        /// Set between reading the pre-acknowledge struct and restoring it. WriteEmulation then
        /// sends _tempWriteStruct, and EmulationWriteOk writes again instead of reading back.
        /// </summary>
        private bool IsKvit;
        /// <summary>
        /// Mirrors the "don't leave emulation" checkbox. When set, _time_TextChanged rewrites the
        /// controls when the time text contains "0:05".
        /// </summary>
        private bool IsExit;
        /// <summary>
        /// Step used by the last Up or Down click. Each click recomputes it from the box kind and
        /// the step numeric.
        /// </summary>
        private double _incriment;
        private Size _resolution;
        /// <summary>
        /// Sized from the adjusted current and voltage counts in Init. It converts between
        /// per-channel row data and the struct's AllAnalogData array.
        /// </summary>
        private AnalogDataSet _m_dataSet;
        private List<AnalogCtrI> _currentsData;
        private List<AnalogCtrU> _voltagesData;
        /// <summary>
        /// Up and down buttons of every box, in pairs and in box order. InitButton relies on this
        /// pairing to tag them.
        /// </summary>
        private List<Button> _listButtons;
        /// <summary>
        /// Box currently edited in write mode. OnGotFocused subscribes its TextChanged and
        /// OnLostFocus unsubscribes it.
        /// </summary>
        private MaskedTextBox _currentAdduction;
        /// <summary>
        /// Entity for the user's struct. Every write path saves through it, and a successful write
        /// reads it back.
        /// </summary>
        private readonly MemoryEntity<WriteStructEmul> _memoryEntityStructEmulation;
        /// <summary>
        /// Entity used only by acknowledge: its read fetches the current struct, and its write
        /// sends the zeroed restart struct.
        /// </summary>
        private readonly MemoryEntity<WriteStructEmul> _memoryEntityNullStructEmulation;
        /// <summary>
        /// Cyclic read of elapsed time, time signal and status shown at the bottom of the form.
        /// </summary>
        private readonly MemoryEntity<ReadStructEmul> _readMemoryEntity;
        /// <summary>
        /// Struct sent by every write. Most paths rebuild it from the controls just before saving.
        /// </summary>
        private WriteStructEmul _currentWriteStruct;
        /// <summary>
        /// Struct read at the start of acknowledge; it is written back once the zero write
        /// succeeds.
        /// </summary>
        private WriteStructEmul _tempWriteStruct;

        /// <summary>
        /// Binds the start-on-any-change checkbox and the end-signal combo. Get builds a
        /// TimeAndSignalStruct from them and Set fills them from one.
        /// </summary>
        private NewStructValidator<TimeAndSignalStruct> _validatorTimeAndSignal;
        /// <summary>
        /// Get packs the discrete checkboxes into a DiscretsSignals and Set fills them; the relay
        /// validator below does the same for RelaysSignals.
        /// </summary>
        private NewStructValidator<DiscretsSignals> _discrets;
        private NewStructValidator<RelaysSignals> _relays;

        /// <summary>
        /// Start checkboxes in a fixed order: three per current channel, three per voltage channel,
        /// then one per discrete and one per relay. InitStartControls pairs them with inputs by
        /// this position.
        /// </summary>
        private List<CheckBox> _listStartControls;
        private List<CheckBox> _listDiscretsControls;
        private List<CheckBox> _listRelesControls;
        /// <summary>
        /// All analog boxes, channel by channel, currents first, three per channel. Scene values,
        /// Tags, Enter navigation and menu exclusions all index this list.
        /// </summary>
        private List<MaskedTextBox> _listTextBoxesControls;
        /// <summary>
        /// Saved scenes, each holding a name, a time, box values and discrete states by position.
        /// </summary>
        private List<EmulScene> _emulationScene;
        /// <summary>
        /// Scene playback timer. Each tick runs ChangeScene, and its interval is taken from the
        /// scene being applied.
        /// </summary>
        private readonly Timer _timer;
        /// <summary>
        /// Index of the next scene to apply. It wraps to 0 after the last scene.
        /// </summary>
        private int _sceneTick;

        #region Forms designer

        private CheckBox _startTimeCheckBox;
        private ComboBox _signalTimeComboBox;
        private ToolTip toolTip1;
        private Label label31;
        private Button _readEmulButton;
        private Label label32;
        private Label label33;
        private MaskedTextBox _statusTimeMaskedTextBox;
        private NumericUpDown _stepNumeric;
        private GroupBox _getTimeGroupBox;
        private GroupBox _diskretsTimeGroupBox;
        private CheckBox _writeEmulButton;
        private Label label34;
        private Label label35;
        private GroupBox _inputSignalsGroupBox;
        private GroupBox _voltageGroupBox;
        private GroupBox _diskretsGroupBox;
        private GroupBox _currentsGroupBox;
        private Label _timeSignal;
        private Label _time;
        private LedControl _statusLedControl;
        private Label _labelStatus;
        private Button _kvitButton;
        private ToolTip kvitTooltip;
        private CheckBox _exitEmulationCheckBox;
        private Panel _currentPanel;
        private Panel _voltagePanel;
        private Panel _discretsPanel;
        private Panel _diskretsTimePanel;
        private GroupBox _voltageTimeGroupBox;
        private Panel _voltageTimePanel;
        private GroupBox _currentsTimeGroupBox;
        private Panel _currentsTimePanel;
        private OpenFileDialog _fileProcessDialog;
        private Button _loadFromXmlButton;
        private Button _saveToXmlButton;
        private Button _addSceneEmulButton;
        private Button _startSceneButton;
        private Label _scenesLabel;
        private ComboBox _sceneComboBox;
        private Button _deleteSceneButton;
        private Button _showSceneParamButton;
        private Button _stopSceneButton;
        private GroupBox _relaysGroupBox;
        private Panel _relaysPanel;
        private TextBox _sceneTimeTB;
        private Label _sceneTimeLabel;
        private Button _saveSceneButton;

        #endregion

        private const string READ_FAIL = "Не удалось прочитать эмуляцию.";
        private const string WRITE_FAIL = "Не удалось записать эмуляцию.";

        /// <summary>
        /// Creates an empty form: InitializeComponent is not called and no device is set.
        /// </summary>
        public EmulationForm()
        {
        }

        /// <summary>
        /// Wires the device's three emulation entities to this form before Init builds any
        /// device-specific control. InitializeComponent runs first because Init places controls
        /// into designer panels. Any exception is shown and rethrown, so the form is not created.
        /// </summary>
        public EmulationForm(MRUniversal device)
        {
            try
            {
                InitializeComponent();
                this._device = device;

                // Init reads Strings.RelaySignals for the end-signal combo, so the device info and
                // the default relay list must be set before it runs.
                Strings.InitDeviceInfo(this._device.Info);
                Strings.RelaySignals = Strings.DefaultRelaySignals;

                // The timer is created here but only started by the scene Start button.
                _timer = new Timer();
                _timer.Tick += ChangeScene;

                this._memoryEntityStructEmulation = device.WriteStructEmulation;
                this._memoryEntityNullStructEmulation = device.WriteStructEmulationNull;
                this._readMemoryEntity = device.ReadStructEmulation;
                this._readMemoryEntity.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, this.ReadOk);
                // On a failed cyclic read the hidden status box is emptied. Empty text falls to
                // the default case of _status_TextChanged, so only EmulationReadFail changes the
                // LED and label.
                this._readMemoryEntity.ReadFail += HandlerHelper.CreateHandler(this, () => { 
                    _statusTimeMaskedTextBox.Text = "";
                    this.EmulationReadFail();
                });
                this._memoryEntityStructEmulation.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, this.EmulationReadOk);
                this._memoryEntityStructEmulation.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, this.EmulationWriteOk);
                // On a failed write or read-back, RemoveStructQueries is called on the entity
                // before the failure is reported.
                this._memoryEntityStructEmulation.WriteFail += HandlerHelper.CreateHandler(this,() =>
                    {
                        this._memoryEntityStructEmulation.RemoveStructQueries();
                        this.EmulationWriteFail();
                    });
                this._memoryEntityStructEmulation.ReadFail += HandlerHelper.CreateHandler(this, () => {
                    this._memoryEntityStructEmulation.RemoveStructQueries();
                    this.EmulationReadFail();
                });
                // Acknowledge uses this second entity. Its read hands over to NullEmulationReadOk,
                // and its write success goes to the shared EmulationWriteOk, which sees IsKvit and
                // writes the kept struct back.
                this._memoryEntityNullStructEmulation.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, this.NullEmulationReadOk);
                this._memoryEntityNullStructEmulation.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, this.EmulationWriteOk);
                // Both failure paths on this entity re-enable the acknowledge button that
                // _kvit_Click disabled, so the user can try again.
                this._memoryEntityNullStructEmulation.WriteFail += HandlerHelper.CreateHandler(this, () => {
                    this._memoryEntityNullStructEmulation.RemoveStructQueries();
                    this.EmulationWriteFail();
                    this._kvitButton.Enabled = true;
                });
                this._memoryEntityNullStructEmulation.ReadFail += HandlerHelper.CreateHandler(this, () =>
                {
                    this._memoryEntityNullStructEmulation.RemoveStructQueries();
                    this.EmulationReadFail();
                    this._kvitButton.Enabled = true;
                });

                // A blank struct gives the write paths a target before any read-back arrives.
                this._currentWriteStruct = new WriteStructEmul();
                this.Init();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                throw;
            }

        }

        /// <summary>
        /// Builds all device-dependent controls and then links them, and the order matters.
        /// InitAnalogControls fills the box and button lists, InitAnalogCheckBoxes creates the
        /// start list, and the discrete and relay builders fill theirs. Only then are validators
        /// built and Tags assigned, since each step indexes lists made before it.
        /// </summary>
        private void Init()
        {
            this._emulationScene = new List<EmulScene>();
            this.kvitTooltip.SetToolTip(this._kvitButton, "Применяется для сброса углов при изменении частоты");
            this._listDiscretsControls = new List<CheckBox>();
            this._listRelesControls = new List<CheckBox>();
            this._listTextBoxesControls = new List<MaskedTextBox>();
            this._listButtons = new List<Button>();


            // A device reporting 8 currents gets 4 current channels here, and one reporting 8
            // voltages gets 5; any other count is used as reported.
            var currentCount = _device.Info.CurrentsCount == 8 ? 4 : _device.Info.CurrentsCount;
            var voltageCount = _device.Info.VoltagesCount == 8 ? 5 : _device.Info.VoltagesCount;
            var countD = _device.Info.DiskretsCount;
            var countR = _device.Info.RelaysCount;
            // Sets how many relay checkboxes are drawn. The six listed plants get two more than
            // RelaysCount and any other plant gets one fewer. For example RelaysCount 32 on
            // "T4N4D42R32" gives 34 checkboxes, and RelaysCount 35 on an unlisted plant also gives
            // 34.
            switch (this._device.Info.Plant)
            {
                case "T4N4D42R32":
                case "T4N5D42R32":
                case "T4N4D74R64":
                case "T4N5D74R64":
                case "T0N0D74R32":
                case "T0N0D114R56":
                    countR = countR + 2;
                    break;
                default:
                    countR = countR - 1;
                    break;
            }

            // The data set takes the adjusted channel counts. Its DataI and DataU arrays therefore
            // match the lengths of _currentsData and _voltagesData, which GetAnalogData and
            // ShowAnalogData walk by the same index.
            _m_dataSet = new AnalogDataSet(currentCount, voltageCount);
            this.InitAnalogControls(currentCount, voltageCount);
            this.InitAnalogCheckBoxes(currentCount, voltageCount, countD, countR);
            this.InitCheckBoxDiskrets(countD);
            this.InitCheckBoxRelays(countR);

            // Discrete and relay checkboxes share one handler. In write mode it rebuilds and
            // writes the whole struct, not just the changed signal.
            foreach (CheckBox t in this._listDiscretsControls)
            {
                t.CheckedChanged += this._discret_CheckedChanged;
            }

            foreach (var t in this._listRelesControls)
            {
                t.CheckedChanged += this._discret_CheckedChanged;
            }

            foreach (MaskedTextBox t in this._listTextBoxesControls)
            {
                t.MouseDown += this.MouseRightClick;
            }

            // Start checkboxes stay disabled until an end signal is chosen and write mode is on.
            // _signal_SelectedIndexChanged and _writeEmulButton_CheckedChanged turn them back on.
            foreach (var t in this._listStartControls)
            {
                t.Enabled = false;
            }

            this._startTimeCheckBox.Enabled = false;

            // Each validator gets one ControlInfoCheck per checkbox in list order, which is
            // creation order. Entry i of the validator is therefore the i-th drawn checkbox.
            var discrets = new ControlInfoCheck[this._listDiscretsControls.Count];
            for (int i = 0; i < this._listDiscretsControls.Count; i++)
            {
                discrets[i] = new ControlInfoCheck(this._listDiscretsControls[i]);
            }
            this._discrets = new NewStructValidator<DiscretsSignals>(this.toolTip1, discrets);

            var reles = new ControlInfoCheck[this._listRelesControls.Count];
            for (int i = 0; i < this._listRelesControls.Count; i++)
            {
                reles[i] = new ControlInfoCheck(this._listRelesControls[i]);
            }
            this._relays = new NewStructValidator<RelaysSignals>(this.toolTip1, reles);

            // Strings.RelaySignals, reset in the constructor, supplies the combo's items.
            this._validatorTimeAndSignal = new NewStructValidator<TimeAndSignalStruct>(this.toolTip1,
                                                                                       new ControlInfoCheck(this._startTimeCheckBox),
                                                                                       new ControlInfoCombo(this._signalTimeComboBox, Strings.RelaySignals));

            // SubscribeEvents comes after the validators exist, because the combo handler calls
            // their Get. InitButton and InitStartControls need the box, button and start lists
            // complete.
            this.SubscribeEvents();
            this.InitButton();
            this.InitStartControls();
            this.GotFocusInControl();
        }

        private void SubscribeEvents()
        {
            _signalTimeComboBox.SelectedIndexChanged += this._signal_SelectedIndexChanged;
        }
        /// <summary>
        /// Wires three handlers on every box. Focus selects the text and, in write mode, starts
        /// watching for edits; losing focus writes; Enter moves to the next box.
        /// </summary>
        private void GotFocusInControl()
        {
            foreach (MaskedTextBox tb in _listTextBoxesControls)
            {
                tb.GotFocus += this.OnGotFocused;
                tb.LostFocus += this.OnLostFocus;
                tb.KeyDown += this.ControlKeyDown;
            }
        }

        /// <summary>
        /// Writes on leaving a box in write mode. The struct is rebuilt from all controls only if
        /// the text changed during this focus; otherwise the struct already held is saved again.
        /// StatusTime is forced on when an end signal is selected and either this box's start
        /// checkbox or start-on-any-change is checked.
        /// </summary>
        private void OnLostFocus(object sender, EventArgs e)
        {
            if (this._writeEmulButton.Checked && sender is MaskedTextBox)
            {
                // The box's Tag is the start checkbox for the same channel parameter, set by
                // InitStartControls.
                this._currentAdduction = (MaskedTextBox) sender;
                if (this.IsChange)
                {
                    var tempCheckBox = this._currentAdduction.Tag as CheckBox;
                    // Cleared before rebuilding so the next focus starts with no recorded edit.
                    this.IsChange = false;
                    this.GetAnalogData();
                    this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
                    this._currentWriteStruct.DiscretInputs = this._discrets.Get();
                    this._currentWriteStruct.RelaysSignals = this._relays.Get();
                    if (IsSelect)
                    {
                        if (tempCheckBox.Checked || this.IsStart)
                        {
                            this._currentWriteStruct.TimeSignal.StatusTime = true;
                        }
                    }
                }
                // IsRestart is cleared on every ordinary write; only the zero struct of
                // acknowledge carries it.
                this._currentWriteStruct.TimeSignal.IsRestart = false;
                this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
                this._memoryEntityStructEmulation.SaveStruct();
                // Undoes the TextChanged subscription made in OnGotFocused, so IsChange tracks
                // only edits made during one focus.
                this._currentAdduction.TextChanged -= this.OnTextChanged;
            }
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            this.IsChange = true;
        }

        /// <summary>
        /// Enter advances focus through the flat box list. An empty box becomes "0" first, the
        /// index after the last box wraps to 0, and hidden boxes are skipped forward. With 24
        /// boxes, Enter on index 23 gives 24, which equals Count and wraps to 0.
        /// </summary>
        private void ControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                MaskedTextBox tb = sender as MaskedTextBox;
                if (tb?.Text == string.Empty)
                {
                    tb.Text = "0";
                }
                int index = this._listTextBoxesControls.IndexOf(tb) + 1;
                if (index == this._listTextBoxesControls.Count)
                {
                    index = 0;
                }
                if (!this._listTextBoxesControls[index].Visible)
                {
                    while (!this._listTextBoxesControls[index].Visible)
                    {
                        index++;
                    }
                }
                this._listTextBoxesControls[index].Focus();
            }
        }

        /// <summary>
        /// Selects the whole text so typing replaces it. In write mode the box becomes
        /// _currentAdduction and sets IsChange on edits until OnLostFocus unsubscribes.
        /// </summary>
        private void OnGotFocused(object sender, EventArgs e)
        {
            var text = sender as MaskedTextBox;
            text?.SelectAll();
            if (this._writeEmulButton.Checked)
            {
                this._currentAdduction = sender as MaskedTextBox;
                this._currentAdduction.TextChanged += this.OnTextChanged;
            }
        }

        /// <summary>
        /// Tags each up and down button with its box. _listButtons holds an up button then a down
        /// button for each box in order, so buttons 2k and 2k+1 both point at box k; buttons 4 and
        /// 5 reach box 2. The extra i++ in the body makes the loop advance two buttons per pass.
        /// </summary>
        private void InitButton()
        {
            int j = 0;
            for (int i = 0; i < this._listButtons.Count; i++)
            {
                this._listButtons[i].Tag = this._listTextBoxesControls[j];
                this._listButtons[i+1].Tag = this._listTextBoxesControls[j];
                j++;
                i++;
            }
        }
        /// <summary>
        /// Gives every box, discrete and relay checkbox its start checkbox as Tag, replacing the
        /// Tag = 0 set at creation. Boxes and start checkboxes share the same three-per-channel
        /// order, so box j takes start checkbox j. i then moves past the last box: with 24 boxes it
        /// ends at 23, becomes 24, and discrete 0 gets start checkbox 24. Relays continue after the
        /// discretes.
        /// </summary>
        private void InitStartControls()
        {
            int i = 0;
            for (int j = 0; j < this._listTextBoxesControls.Count; j++)
            {
                this._listTextBoxesControls[j].Tag = this._listStartControls[j];
                i = j;
            }
            if (i != 0) i++;
            for (int j = 0; j < this._listDiscretsControls.Count; j++)
            {
                this._listDiscretsControls[j].Tag = this._listStartControls[i];
                i++;
            }
            for (int j = 0; j < this._listRelesControls.Count; j++)
            {
                this._listRelesControls[j].Tag = this._listStartControls[i];
                i++;
            }
        }
        /// <summary>
        /// Draws relay checkboxes in columns of 27 rows, 16 px apart, at x = 3, 50 and 97. For
        /// example i = 30 lands in the second column at y = 3 + 16 * 3 = 51. Labels are 1-based.
        /// </summary>
        private void InitCheckBoxRelays(int countR)
        {
            for (var i = 0; i < countR; i++)
            {
                CheckBox checkBoxRele = new CheckBox { Text = "Р" + (i + 1), AutoSize = true, Tag = 0 };
                if (i <= 26)
                {
                    checkBoxRele.Location = new Point(3, 3 + (16 * i));
                }
                if (i > 26 & i < 54)
                {
                    checkBoxRele.Location = new Point(50, 3 + (16 * (i - 27)));
                }
                if (i >= 54)
                {
                    checkBoxRele.Location = new Point(97, 3 + (16 * (i - 54)));
                }
                this._listRelesControls.Add(checkBoxRele);
                this._relaysPanel.Controls.Add(checkBoxRele);
            }
        }
        /// <summary>
        /// Lays out the discrete checkboxes according to the reported count. Each case sets the
        /// columns and rows and relabels the last entries as K1, K2 and so on instead of Д numbers.
        /// Some layouts also hide the currents group, narrow the form by 150 px and move the
        /// discrete group to the top left.
        /// </summary>
        private void InitCheckBoxDiskrets(int countD)
        {
            var arcSensorList = Strings.ArcSensorDiscretsList;
            switch (countD)
            {
                case 114:
                {
                    for (var i = 0; i < countD; i++)
                    {
                        CheckBox checkBoxDiscret = new CheckBox
                        {
                            Text = "Д" + (i + 1),
                            AutoSize = true,
                            Tag = 0
                        };
                        // Columns hold 21 rows here. At i = 21 both the first and second tests
                        // match and the later one wins, so Д22 goes to the top of the second
                        // column at (50, 3). Entries 112 and 113 become K1 and K2.
                        if (i <= 21)
                        {
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                        }
                        if (i >= 21 & i < 42)
                        {
                            checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 21)));
                        }
                        if (i >= 42 & i < 63)
                        {
                            checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 42)));
                        }
                        if (i >= 63 & i < 84)
                        {
                            checkBoxDiscret.Location = new Point(144, 3 + (16 * (i - 63)));
                        }
                        if (i >= 84 & i < 105)
                        {
                            checkBoxDiscret.Location = new Point(191, 3 + (16 * (i - 84)));
                        }
                        if (i >= 105)
                        {
                            if (i > 111)
                            {
                                checkBoxDiscret.Text = "K" + (i - 111);
                            }
                            checkBoxDiscret.Location = new Point(238, 3 + (16 * (i - 105)));
                        }
                        this._listDiscretsControls.Add(checkBoxDiscret);
                        this._discretsPanel.Controls.Add(checkBoxDiscret);
                    }
                    // With this layout the currents group is hidden, the form loses 150 px of
                    // width, and the time group shifts left by the same amount.
                    this._currentsGroupBox.Visible = false;
                    this.Size = new Size(this.Size.Width - 150, this.Size.Height);
                    this._getTimeGroupBox.Location = new Point(this._getTimeGroupBox.Location.X - 150,
                                                               this._getTimeGroupBox.Location.Y);
                    this._diskretsGroupBox.Location = new Point(6, 15);
                    this._diskretsGroupBox.Size = new Size(310, 367);
                    break;
                }
                case 74:
                {
                    for (var i = 0; i < countD; i++)
                    {
                        CheckBox checkBoxDiscret = new CheckBox
                        {
                            Text = "Д" + (i + 1),
                            AutoSize = true,
                            Tag = 0
                        };
                        // MR761OBR uses four 21-row columns and hides the currents group below;
                        // other types use three 27-row columns. In both layouts, entries 72 and 73
                        // become K1 and K2.
                        if (this._device.DeviceType != "MR761OBR")
                        {
                            if (i <= 26)
                            {
                                checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                            }
                            if (i >= 27 & i < 54)
                            {
                                checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 27)));
                            }
                            if (i >= 54)
                            {
                                if (i > 71)
                                {
                                    checkBoxDiscret.Text = "K" + (i - 71);
                                }
                                checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 54)));
                            }
                        }
                        else
                        {
                            if (i <= 21)
                            {
                                checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                            }
                            if (i >= 21 & i < 42)
                            {
                                checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 21)));
                            }
                            if (i >= 42 & i < 63)
                            {
                                checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 42)));
                            }
                            if (i >= 63)
                            {
                                if (i > 71)
                                {
                                    checkBoxDiscret.Text = "K" + (i - 71);
                                }
                                checkBoxDiscret.Location = new Point(144, 3 + (16 * (i - 63)));
                            }
                        }
                        this._listDiscretsControls.Add(checkBoxDiscret);
                        this._discretsPanel.Controls.Add(checkBoxDiscret);
                    }
                    if (this._device.DeviceType == "MR761OBR")
                    {
                        this._currentsGroupBox.Visible = false;
                        this.Size = new Size(this.Size.Width - 150, this.Size.Height);
                        this._getTimeGroupBox.Location = new Point(this._getTimeGroupBox.Location.X - 150,
                                                                   this._getTimeGroupBox.Location.Y);
                        this._diskretsGroupBox.Location = new Point(6, 15);
                        this._diskretsGroupBox.Size = new Size(300, 367);
                    }
                    break;
                }
                // Three 27-row columns; entries 56 and 57 become K1 and K2.
                case 58:
                {
                    for (var i = 0; i < countD; i++)
                    {
                        CheckBox checkBoxDiscret = new CheckBox
                        {
                            Text = "Д" + (i + 1),
                            AutoSize = true,
                            Tag = 0
                        };
                        if (i <= 26)
                        {
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                        }
                        if (i >= 27 & i < 54)
                        {
                            checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 27)));
                        }
                        if (i >= 54)
                        {
                            if (i > 55)
                            {
                                checkBoxDiscret.Text = "K" + (i - 55);
                            }
                            checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 54)));
                        }
                        this._listDiscretsControls.Add(checkBoxDiscret);
                        this._discretsPanel.Controls.Add(checkBoxDiscret);
                    }
                    if (this._device.DeviceType == "MR761OBR")
                    {
                        this._currentsGroupBox.Visible = false;
                        this.Size = new Size(this.Size.Width - 150, this.Size.Height);
                        this._getTimeGroupBox.Location = new Point(this._getTimeGroupBox.Location.X - 150,
                                                                   this._getTimeGroupBox.Location.Y);
                        this._diskretsGroupBox.Location = new Point(6, 15);
                        this._diskretsGroupBox.Size = new Size(300, 367);
                    }
                    break;
                }
                case 42:
                {
                    // With an arc sensor, the first eight entries take names from
                    // Strings.ArcSensorDiscretsList and the second column moves to x = 3 + 90 =
                    // 93; otherwise it sits at x = 50. Entries 40 and 41 become K1 and K2.
                    var indent = this._device.Info.ArcSensor ? 90 : 43;
                    for (var i = 0; i < countD; i++)
                    {
                        var checkBoxDiscret = new CheckBox { AutoSize = true, Tag = 0 };
                        if (this._device.Info.ArcSensor && i < 8)
                        {
                            checkBoxDiscret.Text = arcSensorList[i];
                        }
                        else
                        {
                            checkBoxDiscret.Text = "Д" + (i + 1);
                        }
                        if (i <= 26)
                        {
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                        }
                        if (i >= 27)
                        {
                            if (i > 39)
                            {
                                checkBoxDiscret.Text = "K" + (i - 39);
                            }
                            checkBoxDiscret.Location = new Point(
                                this._device.Info.ArcSensor ? 3 + indent : 50, 3 + (16 * (i - 27)));
                        }
                        this._listDiscretsControls.Add(checkBoxDiscret);
                        this._discretsPanel.Controls.Add(checkBoxDiscret);
                    }
                    break;
                }
                case 26:

                    // Versions above 3.15 draw all 26 entries and label the last two K1 and K2;
                    // older versions draw 24. All sit in one column, and no Tag is set here
                    // because InitStartControls assigns one.
                    var ver = this._device.Info.VersionDouble ;
                    var count = (ver > 3.15)
                                    ? countD
                                    : countD - 2;
                    for (int i = 0; i < count; i++)
                    {
                        var checkBoxDiscret = new CheckBox { AutoSize = true };
                        if (this._device.Info.ArcSensor && i < 8)
                        {
                            checkBoxDiscret.Text = arcSensorList[i];
                        }
                        else
                        {
                            checkBoxDiscret.Text = "Д" + (i + 1);
                        }
                        if (i<27)
                        {
                            if (i > 23 && this._device.Info.VersionDouble > 3.15)
                            {
                                checkBoxDiscret.Text = "K" + (i - 23);
                            }
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));    
                        }
                        this._listDiscretsControls.Add(checkBoxDiscret);
                        this._discretsPanel.Controls.Add(checkBoxDiscret);
                    }
                    break;
                // One column; entries 16 and 17 become K1 and K2.
                case 18:
                {
                    for (var i = 0; i < countD; i++)
                    {
                        CheckBox checkBoxDiscret = new CheckBox
                        {
                            Text = "Д" + (i + 1),
                            AutoSize = true,
                            Tag = 0
                        };
                        if (i <= 26)
                        {
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                        }
                        if (i >= 16)
                        {
                            checkBoxDiscret.Text = "K" + (i - 15);
                        }
                        this._listDiscretsControls.Add(checkBoxDiscret);
                        this._discretsPanel.Controls.Add(checkBoxDiscret);
                    }
                    break;
                }
                // Any other count draws 64 checkboxes, whatever DiskretsCount says, in three
                // 27-row columns, with entries 62 and 63 as K1 and K2.
                default:
                {
                    for (int i = 0; i < 64; i++)
                    {
                        CheckBox checkBoxDiscret = new CheckBox
                        {
                            Text = "Д" + (i + 1),
                            AutoSize = true,
                            Tag = 0
                        };
                        if (i <= 26)
                        {
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                        }
                        if (i >= 27 & i < 54)
                        {
                            checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 27)));
                        }
                        if (i >= 54)
                        {
                            if (i > 61)
                            {
                                checkBoxDiscret.Text = "K" + (i - 61);
                            }
                            checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 54)));
                        }
                        this._listDiscretsControls.Add(checkBoxDiscret);
                        this._discretsPanel.Controls.Add(checkBoxDiscret);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Builds the start checkboxes that choose which changes start the time count. Each current
        /// channel, then each voltage channel, gets three: amplitude (Tag 0), phase (Tag 1) and
        /// frequency (Tag 2). Then come one per discrete and one per relay. InitStartControls pairs
        /// them with inputs by position, so this order must match the order of boxes, discretes and
        /// relays.
        /// </summary>
        private void InitAnalogCheckBoxes(int countI, int countU, int countD, int countR)
        {
            this._listStartControls = new List<CheckBox>();
            var arcSensorList = Strings.ArcSensorDiscretsList;

            #region Блок управления временем

            for (int i = 0; i < countI; i++)
            {
                var currentsCheck = new CheckBox { Text = ("I" + (i + 1)), AutoSize = true, Tag = 0, Location = new Point(11, 16 * i) };
                this._currentsTimePanel.Controls.Add(currentsCheck);
                this._listStartControls.Add(currentsCheck);

                var phaseCheck = new CheckBox { Text = ("fi" + (i + 1)), AutoSize = true, Tag = 1, Location = new Point(52, 16 * i) };
                this._currentsTimePanel.Controls.Add(phaseCheck);
                this._listStartControls.Add(phaseCheck);

                var freqCheck = new CheckBox { Text = ("Fi" + (i + 1)), AutoSize = true, Tag = 2, Location = new Point(93, 16 * i) };
                this._listStartControls.Add(freqCheck);
                this._currentsTimePanel.Controls.Add(freqCheck);
            }

            for (int i = 0; i < countU; i++)
            {
                var voltageCheck = new CheckBox { Text = ("U" + (i + 1)), AutoSize = true, Tag = 0, Location = new Point(11, 16 * i) };
                this._voltageTimePanel.Controls.Add(voltageCheck);
                this._listStartControls.Add(voltageCheck);

                var phaseCheck = new CheckBox { Text = ("fi" + (i + 1)), AutoSize = true, Tag = 1, Location = new Point(53, 16 * i) };
                this._voltageTimePanel.Controls.Add(phaseCheck);
                this._listStartControls.Add(phaseCheck);

                var freqCheck = new CheckBox { Text = ("Fi" + (i + 1)), AutoSize = true, Tag = 2, Location = new Point(93, 16 * i) };
                this._voltageTimePanel.Controls.Add(freqCheck);
                this._listStartControls.Add(freqCheck);
            }

            var listCheckDiscrets = new List<CheckBox>();
            
            switch (countD)
            {
                // Discrete mirrors use 22-row columns here. The last column starts at i = 110, so
                // Д111, Д112, K1 and K2 share it.
                case 114:
                    {
                        for (int i = 0; i < countD; i++)
                        {
                            CheckBox checkBoxDiscret = new CheckBox { Text = ("Д" + (i + 1)), AutoSize = true, Tag = 0 };

                            if (i <= 21)
                            {
                                checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                            }
                            if (i >= 22 & i < 44)
                            {
                                checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 22)));
                            }
                            if (i >= 44 & i < 66)
                            {
                                checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 44)));
                            }
                            if (i >= 66 & i < 88)
                            {
                                checkBoxDiscret.Location = new Point(144, 3 + (16 * (i - 66)));
                            }
                            if (i >= 88 & i < 110)
                            {
                                checkBoxDiscret.Location = new Point(191, 3 + (16 * (i - 88)));
                            }
                            if (i >= 110)
                            {
                                if (i > 111) checkBoxDiscret.Text = "K" + (i - 111);
                                checkBoxDiscret.Location = new Point(238, 3 + (16 * (i - 110)));
                            }

                            listCheckDiscrets.Add(checkBoxDiscret);
                            this._diskretsTimePanel.Controls.Add(checkBoxDiscret);
                        }
                        this._diskretsTimeGroupBox.Location = new Point(3, 95);
                        this._diskretsTimeGroupBox.Size = new Size(310, 378);
                        this._relaysGroupBox.Location = new Point(this._relaysGroupBox.Location.X + 20,
                                                                  this._relaysGroupBox.Location.Y);
                        break;
                    }
                case 74:
                    {
                        for (int i = 0; i < countD; i++)
                        {
                            var checkBoxDiscret = new CheckBox { Text = ("Д" + (i + 1)), AutoSize = true, Tag = 0 };
                            // MR761OBR gets four 22-row columns and a wider group at (3, 95), with
                            // the relay group moved 30 px right. Other types get three 27-row
                            // columns in a 149 px wide group.
                            if (this._device.DeviceType != "MR761OBR")
                            {
                                if (i <= 26)
                                {
                                    checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                                }
                                if (i >= 27 & i < 54)
                                {
                                    checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 27)));
                                }
                                if (i >= 54)
                                {
                                    if (i > 71) checkBoxDiscret.Text = "K" + (i - 71);
                                    checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 54)));
                                }
                            }
                            else
                            {
                                if (i <= 21)
                                {
                                    checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                                }
                                if (i >= 22 & i < 44)
                                {
                                    checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 22)));
                                }
                                if (i >= 44 & i < 66)
                                {
                                    checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 44)));
                                }
                                if (i >= 66)
                                {
                                    if (i > 71) checkBoxDiscret.Text = "K" + (i - 71);
                                    checkBoxDiscret.Location = new Point(144, 3 + (16 * (i - 66)));
                                }   
                            }
                            
                            listCheckDiscrets.Add(checkBoxDiscret);
                            this._diskretsTimePanel.Controls.Add(checkBoxDiscret);
                        }
                        if (this._device.DeviceType != "MR761OBR")
                        {
                            this._diskretsTimeGroupBox.Size = new Size(149, 390);
                        }
                        else
                        {
                            this._diskretsTimeGroupBox.Location = new Point(3, 95);
                            this._diskretsTimeGroupBox.Size = new Size(300, 398);
                            this._relaysGroupBox.Location = new Point(this._relaysGroupBox.Location.X + 30,
                                this._relaysGroupBox.Location.Y);
                        }
                        break;
                    }
                case 58:
                    {
                        for (int i = 0; i < countD; i++)
                        {
                            var checkBoxDiscret = new CheckBox { Text = ("Д" + (i + 1)), AutoSize = true, Tag = 0 };
                            if (i <= 26)
                            {
                                checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                            }
                            if (i >= 27 & i < 54)
                            {
                                checkBoxDiscret.Location = new Point(50, 3 + (16 * (i - 27)));
                            }
                            if (i >= 54)
                            {
                                if (i > 55) checkBoxDiscret.Text = "K" + (i - 55);
                                checkBoxDiscret.Location = new Point(97, 3 + (16 * (i - 54)));
                            }
                            listCheckDiscrets.Add(checkBoxDiscret);
                            this._diskretsTimePanel.Controls.Add(checkBoxDiscret);
                        }
                        this._diskretsTimeGroupBox.Size = new Size(149, 390);
                        break;
                    }
                // Two 22-row columns: the second sits at x = 85 with an arc sensor and at x = 65
                // without one. Entries 40 and 41 become K1 and K2.
                case 42:
                {
                        for (int i = 0; i < countD; i++)
                    {
                        var checkBoxDiscret = new CheckBox { AutoSize = true, Tag = 0 };
                        if (this._device.Info.ArcSensor && i < 8)
                        {
                            checkBoxDiscret.Text = arcSensorList[i];
                        }
                        else
                        {
                            checkBoxDiscret.Text = "Д" + (i + 1);
                        }
                        if (i <= 21)
                        {
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                        }
                        if (i >= 22 & i < 44)
                        {
                            if (i > 39) checkBoxDiscret.Text = "K" + (i - 39);
                            if (this._device.Info.ArcSensor) checkBoxDiscret.Location = new Point(85, 3 + (16 * (i - 22)));
                            else checkBoxDiscret.Location = new Point(65, 3 + (16 * (i - 22)));
                        }
                        listCheckDiscrets.Add(checkBoxDiscret);
                        this._diskretsTimePanel.Controls.Add(checkBoxDiscret);
                    }
                    break;
                }
                case 26:
                    
                    // Same version rule as the input side: above 3.15 all 26 entries with K1 and
                    // K2 last, otherwise 24. The group sizes are reassigned on every pass with the
                    // same values.
                    double ver = +this._device.Info.VersionDouble;
                    var count = (ver > 3.15)
                                    ? countD
                                    : countD - 2;
                    for (int i = 0; i < count; i++)
                    {
                        var checkBoxDiscret = new CheckBox { AutoSize = true };
                        if (this._device.Info.ArcSensor && i < 8)
                        {
                            checkBoxDiscret.Text = arcSensorList[i];
                        }
                        else
                        { 
                            checkBoxDiscret.Text = "Д" + (i + 1);
                        }
                        if (i < 27)
                        {
                            if(i > 23 && this._device.Info.VersionDouble > 3.15) checkBoxDiscret.Text = "K" + (i - 23);
                            checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                        }
                        listCheckDiscrets.Add(checkBoxDiscret);
                        this._diskretsTimePanel.Controls.Add(checkBoxDiscret);
                        this._diskretsTimeGroupBox.Size = new Size(149, 445);
                        this._getTimeGroupBox.Size = new Size(316, 546);
                    }
                    break;
                // 64 mirrors in columns of 22, 22 and 20 at x = 3, 57 and 112, with entries 62 and
                // 63 as K1 and K2.
                default:
                    {
                        for (int i = 0; i < 64; i++)
                        {
                            var checkBoxDiscret = new CheckBox { Text = ("Д" + (i + 1)), AutoSize = true, Tag = 0 };
                            if (i <= 21)
                            {
                                checkBoxDiscret.Location = new Point(3, 3 + (16 * i));
                            }
                            if (i >= 22 & i < 44)
                            {
                                checkBoxDiscret.Location = new Point(57, 3 + (16 * (i - 22)));
                            }
                            if (i >= 44)
                            {
                                if (i > 61) checkBoxDiscret.Text = "K" + (i - 61);
                                checkBoxDiscret.Location = new Point(112, 3 + (16 * (i - 44)));
                            }
                            listCheckDiscrets.Add(checkBoxDiscret);
                            this._diskretsTimePanel.Controls.Add(checkBoxDiscret);
                        }
                        break;
                    }
            }
            // Relay mirrors go into the start list so that each relay checkbox gets a start
            // checkbox as its Tag.
            for (int i = 0; i < countR; i++)
            {
                var checkBoxRele = new CheckBox { Text = "Р" + (i + 1), AutoSize = true, Tag = 0 };
                if (i <= 26)
                {
                    checkBoxRele.Location = new Point(3, 3 + (16 * i));
                }
                if (i >= 27 & i < 54)
                {
                    checkBoxRele.Location = new Point(50, 3 + (16 * (i - 27)));
                }
                if (i >= 54)
                {
                    checkBoxRele.Location = new Point(109, 3 + (16 * (i - 54)));
                }
                listCheckDiscrets.Add(checkBoxRele);
            }
                

            // Discrete and relay mirrors go after all analog ones, the position InitStartControls
            // expects.
            this._listStartControls.AddRange(listCheckDiscrets);

            // Runs after InitAnalogControls because it reads _currentsData and _voltagesData.
            this.SetSizeAndLocationTime();

            #endregion
        }

        /// <summary>
        /// Creates one row control per current and voltage channel and collects their boxes and
        /// buttons into the flat lists. Boxes are appended channel by channel, currents first,
        /// which fixes every index used elsewhere. Buttons are added as up then down for each
        /// parameter, the pairing InitButton expects.
        /// </summary>
        private void InitAnalogControls(int countI, int countU)
        {
            string[] prefixs = { "a", "b", "c", "n", "n1" };

            #region Токи

            this._currentsData = new List<AnalogCtrI>();

            for (int i = 0; i < countI; i++)
            {
                // Channels past the prefix table (plants of 20 or 24 currents) are named by number.
                var data = new AnalogCtrI("I" + (i < prefixs.Length ? prefixs[i] : (i + 1).ToString()), "fi" + (i + 1), "Fi" + (i + 1));
                this._listTextBoxesControls.AddRange(data.TextBoxes);
                foreach (var textBox in data.TextBoxes)
                {
                    textBox.LostFocus += OnLostFocus;
                }
                for (int j = 0; j < data.UpButtons.Length; j++)
                {
                    data.UpButtons[j].Click += this.Up_Click;
                    this._listButtons.Add(data.UpButtons[j]);
                    data.DownButtons[j].Click += this.Down_Click;
                    this._listButtons.Add(data.DownButtons[j]);
                }

                this._currentsData.Add(data);
            }

            #endregion

            #region Напряжения

            this._voltagesData = new List<AnalogCtrU>();

            for (int i = 0; i < countU; i++)
            {
                // Voltage names index the prefix table directly, so at most five voltage channels
                // fit; the 8-to-5 mapping in Init stays within that.
                var data = new AnalogCtrU("U" + prefixs[i], "fu" + (i + 1), "Fu" + (i + 1));
                this._listTextBoxesControls.AddRange(data.TextBoxes);
                foreach (var textBox in data.TextBoxes)
                {
                    textBox.LostFocus += OnLostFocus;
                }
                for (int j = 0; j < data.UpButtons.Length; j++)
                {
                    data.UpButtons[j].Click += this.Up_Click;
                    this._listButtons.Add(data.UpButtons[j]);
                    data.DownButtons[j].Click += this.Down_Click;
                    this._listButtons.Add(data.DownButtons[j]);
                }
                this._voltagesData.Add(data);
            }

            #endregion

            this.ChangeLocationFormAndControls();
        }

        /// <summary>
        /// Макет для управления временем отсутствующие диаграмы
        /// </summary>
        private void SetSizeAndLocationTime()
        {
            //Статика
            for (int i = 0; i < this._currentsData.Count; i++)
            {
                // Applies only with more than four currents, and each pass overwrites the size, so
                // the last channel decides. For 24 currents i ends at 23, giving a group height of
                // 89 + 15 * 21 = 404 and putting the voltage group at y = 190 + 315 = 505.
                if (this._currentsData.Count > 4)
                {
                    this._currentsTimeGroupBox.Size = new Size(147, (89 + (15 * (i - 2))));
                    this._voltageTimeGroupBox.Location = new Point(6, (190 + (15 * (i - 2))));
                }
            }
            // Five voltage channels, the most InitAnalogControls allows, get a taller voltage time
            // group.
            if (this._voltagesData.Count > 4)
            {
                this._voltageTimeGroupBox.Size = new Size(147, 155);
            }
        }
        /// <summary>
        /// Stacks the channel rows 26 px apart (row 2 at y = 3 + 52 = 55) and grows the groups for
        /// larger channel counts. The group size is overwritten on each pass; for 24 currents the
        /// final height is 160 + 26 * 19 = 654.
        /// </summary>
        private void ChangeLocationFormAndControls()
        {
            this._resolution = Screen.PrimaryScreen.Bounds.Size;
            //Статика
            for (int i = 0; i < this._currentsData.Count; i++)
            {
                if (this._currentsData.Count > 4)
                {
                    this._currentsGroupBox.Size = new Size(367, 160 + (26 * (i - 4)));
                }
                this._currentsData[i].Location = new Point(3, 3 + (26 * i));
                this._currentPanel.Controls.Add(this._currentsData[i]);
            }
            if (this._currentsData.Count > 4)
            {
                this._voltageGroupBox.Location = new Point(6, 175);
            }
            for (int i = 0; i < this._voltagesData.Count; i++)
            {
                this._voltagesData[i].Location = new Point(3, 3 + (26 * i));
                this._voltagePanel.Controls.Add(this._voltagesData[i]);
            }
            if (this._voltagesData.Count > 4)
            {
                this._voltageGroupBox.Size = new Size(367, 232);
            }
            // 24 currents on a primary screen under 800 px tall get a fixed 751 x 659 input group.
            if (this._currentsData.Count == 24 && this._resolution.Height < 800) this._inputSignalsGroupBox.Size = new Size(751, 659);
            // With no voltage channels, both voltage groups are hidden and the relay and discrete
            // groups move left into their place.
            if (this._voltagesData.Count == 0)
            {
                this._voltageGroupBox.Visible = false;
                this._voltageTimeGroupBox.Visible = false;
                this._inputSignalsGroupBox.Size = new Size(545, 475);
                this._relaysGroupBox.Location = new Point(315, 15);
                this._diskretsGroupBox.Location = new Point(376, 15);
            }
        }

        /// <summary>
        /// Steps the box tied to this button. Phase boxes (name contains "faza") step by 1, or by 0
        /// when the box is disabled. All other boxes step by the step numeric, which moves in 0.01.
        /// Text is parsed and written back in the current culture, as the form reads its boxes.
        /// </summary>
        private void Up_Click(object sender, EventArgs e)
        {
            Button senderButton = sender as Button;
            MaskedTextBox maskedText = senderButton?.Tag as MaskedTextBox;

            // An empty box counts as 0 before parsing.
            if (maskedText != null && maskedText.Text == "")
            {
                maskedText.Text = "0";
            }
            if (maskedText != null && maskedText.Name.Contains("faza"))
            {
                this._incriment = maskedText.Enabled == true ? 1 : 0;
                // A phase at 360 or more wraps down before stepping: 360 becomes 0 and then 1. A
                // phase that reaches 360 by this step stays at 360 until the next click.
                if (Convert.ToDouble(maskedText.Text) >= 360)
                {
                    maskedText.Text = (Convert.ToDouble(maskedText.Text) - 360).ToString();
                }
            }
            else
            {
                this._incriment = (double)(double)this._stepNumeric.Value;
            }
            if (maskedText != null)
            {
                double currentValue = Convert.ToDouble(maskedText.Text);
                maskedText.Text = (currentValue + this._incriment).ToString();
            }

            // Upper limits depend on the box name: "I" names that are not phases stop at 200, "U"
            // names at 256, and "F" names at 500. A name matching several tests gets each clamp in
            // turn.
            if (maskedText != null && (maskedText.Name.Contains("I") && !maskedText.Name.Contains("faza")))
            {
                if (Convert.ToDouble(maskedText.Text) > 200)
                {
                    maskedText.Text = 200.ToString();
                }
            }
            if (maskedText != null && (maskedText.Name.Contains("U") && !maskedText.Name.Contains("faza")))
            {
                if (Convert.ToDouble(maskedText.Text) > 256)
                {
                    maskedText.Text = 256.ToString();
                }
            }
            if (maskedText != null && (maskedText.Name.Contains("F")))
            {
                if (Convert.ToDouble(maskedText.Text) > 500)
                {
                    maskedText.Text = 500.ToString();
                }
            }
            // In write mode the whole struct is rebuilt and written. StatusTime is set when an end
            // signal is selected and either this box's start checkbox or start-on-any-change is
            // checked.
            if (this.IsWrite)
            {
                this.GetAnalogData();
                this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
                this._currentWriteStruct.DiscretInputs = this._discrets.Get();
                this._currentWriteStruct.RelaysSignals = this._relays.Get();
                var tempCkeckBox = maskedText.Tag as CheckBox;
                if (this.IsSelect)
                {
                    if (tempCkeckBox.Checked || this.IsStart)
                    {
                        this._currentWriteStruct.TimeSignal.StatusTime = true;
                    }
                }
                this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
                this._memoryEntityStructEmulation.SaveStruct();
            }
        }

        /// <summary>
        /// Mirrors Up_Click without the 360 wrap or upper limits. After subtracting,
        /// ValidationControl applies the lower bounds; for example, phase 0 with step 1 gives -1
        /// and then 359.
        /// </summary>
        private void Down_Click(object sender, EventArgs e)
        {
            Button senderButton = sender as Button;
            MaskedTextBox maskedText = senderButton?.Tag as MaskedTextBox;

            if (maskedText != null && maskedText.Text == "")
            {
                maskedText.Text = "0";
            }
            if (maskedText != null && maskedText.Name.Contains("faza"))
            {
                this._incriment = maskedText.Enabled == false ? 0 : 1;
            }
            else
            {
                this._incriment = (double)this._stepNumeric.Value;
            }
            if (maskedText != null)
            {
                double currentValue = Convert.ToDouble(maskedText.Text);
                maskedText.Text = (currentValue - this._incriment).ToString();
            }

            this.ValidationControl(maskedText);
            if (this.IsWrite)
            {
                this.GetAnalogData();
                this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
                this._currentWriteStruct.DiscretInputs = this._discrets.Get();
                this._currentWriteStruct.RelaysSignals = this._relays.Get();
                var tempCkeckBox = maskedText.Tag as CheckBox;
                if (this.IsSelect)
                {
                    if (tempCkeckBox.Checked || this.IsStart)
                    {
                        this._currentWriteStruct.TimeSignal.StatusTime = true;
                    }
                }
                this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
                this._memoryEntityStructEmulation.SaveStruct();
            }
        }

        /// <summary>
        /// Lower bounds after a step down. Amplitudes ("I" or "U" names that are not phases) and
        /// frequencies ("F") below 0 become 0. A phase below 0 gets 360 added once, so -1 becomes
        /// 359.
        /// </summary>
        private void ValidationControl(MaskedTextBox mtx)
        {
            if (mtx != null && ((mtx.Name.Contains("I") && !mtx.Name.Contains("faza")) || 
                (mtx.Name.Contains("U") && !mtx.Name.Contains("faza")) || 
                (mtx.Name.Contains("F"))))
            {
                if (Convert.ToDouble(mtx.Text) < 0)
                {
                    mtx.Text = 0.ToString();
                }
            }
            if (mtx != null && mtx.Name.Contains("faza"))
            {
                if (Convert.ToDouble(mtx.Text) < 0)
                {
                    mtx.Text = (Convert.ToDouble(mtx.Text) + 360).ToString();
                }
            }
        }

        /// <summary>
        /// Copies each channel row into the data set and packs the result into AllAnalogData, so
        /// the struct reflects the boxes at the moment of the call.
        /// </summary>
        private void GetAnalogData()
        {
            for (int i = 0; i < this._m_dataSet.DataI.Length; i++)
            {
                this._m_dataSet.DataI[i] = this._currentsData[i].GetDataI();
            }
            for (int i = 0; i < this._m_dataSet.DataU.Length; i++)
            {
                this._m_dataSet.DataU[i] = this._voltagesData[i].GetDataU();
            }

            this._currentWriteStruct.AllAnalogData = this._m_dataSet.GetData();
        }

        /// <summary>
        /// Fires for both discrete and relay checkboxes. The sender's Tag is its start checkbox
        /// from InitStartControls, and StatusTime follows the same rule as for boxes.
        /// </summary>
        private void _discret_CheckedChanged(object sender, EventArgs e)
        {
            if (this.IsWrite)
            {
                this.GetAnalogData();
                this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
                this._currentWriteStruct.DiscretInputs = this._discrets.Get();
                this._currentWriteStruct.RelaysSignals = this._relays.Get();
                var senderControl = sender as CheckBox;
                var tempCkeckBox = senderControl.Tag as CheckBox;
                if (this.IsSelect)
                {
                    if (tempCkeckBox.Checked || this.IsStart)
                    {
                        this._currentWriteStruct.TimeSignal.StatusTime = true;
                    }
                }
                this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
                this._memoryEntityStructEmulation.SaveStruct();
            }
        }

        /// <summary>
        /// Starts acknowledge: the button is disabled and the current struct is read through the
        /// second entity, then NullEmulationReadOk continues. The button comes back either in
        /// EmulationWriteOk after success or in that entity's failure handlers.
        /// </summary>
        private void _kvit_Click(object sender, EventArgs e)
        {
            if (!this._device.IsConnect)
                return;
            
            this._kvitButton.Enabled = false;
            this._memoryEntityNullStructEmulation.LoadStruct();
        }

        /// <summary>
        /// Sets the matching phase of the next two channels from this one; with three boxes per
        /// channel, focus + 3 and focus + 6 hold the same parameter of those channels. Direct order
        /// adds 240 then 120 and reverse order adds 120 then 240, each reduced by 360 when above
        /// 359. From 30, direct gives 270 and 150 and reverse gives 150 and 270. The text must be a
        /// whole number, since Convert.ToInt32 throws on "12.5".
        /// </summary>
        private void BalanceCorner(MaskedTextBox tb, bool isDirect)
        {
            var focus = this._listTextBoxesControls.IndexOf(tb);

            int value = Convert.ToInt32(tb.Text);
            int k;
            int j;
            if (isDirect)
            {
                for (int i = focus; i < this._listTextBoxesControls.Count; i++)
                {
                    if (i == focus + 3)
                    {
                        int valuek = 0;
                        valuek = value + 240;
                        if (valuek > 359)
                        {
                            k = valuek - 360;
                            this._listTextBoxesControls[i].Text = Convert.ToString(k);
                        }
                        else
                        {
                            this._listTextBoxesControls[i].Text = Convert.ToString(valuek);
                        }
                    }
                    if (i == focus + 6)
                    {
                        int valuej = 0;
                        valuej = value + 120;
                        if (valuej > 359)
                        {
                            j = valuej - 360;
                            this._listTextBoxesControls[i].Text = Convert.ToString(j);
                        }
                        else
                        {
                            this._listTextBoxesControls[i].Text = Convert.ToString(valuej);
                        }
                    }
                }
            }
            else
            {
                for (int i = focus; i < this._listTextBoxesControls.Count; i++)
                {
                    if (i == focus + 3)
                    {
                        int valuek = 0;
                        valuek = value + 120;
                        if (valuek > 359)
                        {
                            k = valuek - 360;
                            this._listTextBoxesControls[i].Text = Convert.ToString(k);
                        }
                        else
                        {
                            this._listTextBoxesControls[i].Text = Convert.ToString(valuek);
                        }
                    }
                    if (i == focus + 6)
                    {
                        int valuej = 0;
                        valuej = value + 240;
                        if (valuej > 359)
                        {
                            j = valuej - 360;
                            this._listTextBoxesControls[i].Text = Convert.ToString(j);
                        }
                        else
                        {
                            this._listTextBoxesControls[i].Text = Convert.ToString(valuej);
                        }
                    }
                }
            }
        }
        //Уравнивание амплитуд
        private void BalanceAmplitudes(MaskedTextBox tb)
        {
            // Copies this box's text to others. "IMTB" or "UMTB" names copy to focus + 3 and focus
            // + 6, the same parameter of the next two channels. "A" names copy into the third box
            // of every current channel and "R" names into the third box of every voltage channel.
            // The tests are independent, so one name can trigger several.
            var focus = this._listTextBoxesControls.IndexOf(tb);
            var value = tb.Text;
            if (tb.Name.Contains("IMTB") || tb.Name.Contains("UMTB"))
            {
                for (var i = focus; i < this._listTextBoxesControls.Count; i++)
                {
                    if (i == focus + 3)
                    {
                        this._listTextBoxesControls[i].Text = value;
                    }
                    if (i == focus + 6)
                    {
                        this._listTextBoxesControls[i].Text = value;
                    }
                }
            }
            if (tb.Name.Contains("A"))
            {
                foreach (var data in this._currentsData)
                {
                    data.TextBoxes[2].Text = value;
                }
            }
            if (tb.Name.Contains("R"))
            {
                foreach (var data in this._voltagesData)
                {
                    data.TextBoxes[2].Text = value;
                }
            }
        }

        /// <summary>
        /// Установка номинального значения тока или напряжения в TextBox
        /// </summary>
        private void NominalValue(MaskedTextBox tb)
        {
            if (tb.Name[0] == 'I')
            {
                tb.Text = "5";
            }
            if (tb.Name[0] == 'U')
            {
                var nominal = 57.73;
                tb.Text = nominal.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// При нажатии ПКМ на текстбокс появляется контекстное меню, и при выборе одного из пункта его содержимое устанавливается в TextBox
        /// </summary>
        /// <param name="sender"> В качестве параметра выступает объект, на котором сработало событие</param>
        private void MouseRightClick(object sender, MouseEventArgs e)
        {
            // A left press selects the text. A right press rebuilds the box's context menu from
            // scratch, so its items follow the current plant and the box's index and name.
            var tb = sender as MaskedTextBox;
            if (tb == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                tb.SelectAll();
            }
            if (e.Button == MouseButtons.Right)
            {
                // focus is the box's position in the flat list. Each plant case below compares it
                // with fixed indexes and leaves the equalize item off those boxes.
                var focus = this._listTextBoxesControls.IndexOf(tb);
                ContextMenu c = new ContextMenu();
                // Every menu action changes box text and, when write mode is on, calls
                // WriteEmulation, which rebuilds the struct from all controls.
                c.MenuItems.Add("Номинальное значение", new EventHandler((object o, EventArgs ea)=>
                {
                    this.NominalValue(tb);
                    if (this._writeEmulButton.Checked)
                    {
                        this.WriteEmulation();
                    }
                }));
                c.MenuItems.Add("Ноль", new EventHandler((object o, EventArgs ea)=>
                {
                    tb.Text = "0";
                    if (this._writeEmulButton.Checked)
                    {
                        this.WriteEmulation();
                    }
                }));
               

                switch (this._device.Info.Plant)
                {
                    case "T4N4D26R19":
                    case "T4N4D18R16":
                    case "T4N4D42R32":
                    case "T4N4D42R35":
                    case "T4N4D74R64":
                    case "T4N4D74R67":
                        if(focus != 6 && focus != 9 && focus != 18 && focus != 21)   
                        {
                            c.MenuItems.Add("Уравнять амплитуды 3-х каналов", new EventHandler((object o, EventArgs ea) =>
                            {
                                this.BalanceAmplitudes(tb);
                                if (this._writeEmulButton.Checked)
                                {
                                    this.WriteEmulation();
                                }
                            }));
                        }
                        break;
                    case "T4N5D26R19":
                    case "T4N5D42R32":
                    case "T4N5D42R35":
                    case "T4N5D74R64":
                    case "T4N5D74R67":
                    case "T8N8D42R35":
                        if (focus != 6 && focus != 9 && focus != 21 && focus != 24)
                        {
                            c.MenuItems.Add("Уравнять амплитуды 3-х каналов", new EventHandler((object o, EventArgs ea) =>
                            {
                                this.BalanceAmplitudes(tb);
                                if (this._writeEmulButton.Checked)
                                {
                                    this.WriteEmulation();
                                }
                            }));
                        }
                        break;
                    case "T5N3D42R35":
                    case "T5N3D42R32":
                    case "T5N3D74R35":
                    case "T5N3D74R32":
                        if (focus != 9 && focus != 12 && focus != 18 && focus != 21)
                        {
                            c.MenuItems.Add("Уравнять амплитуды 3-х каналов", new EventHandler((object o, EventArgs ea) =>
                            {
                                this.BalanceAmplitudes(tb);
                                if (this._writeEmulButton.Checked)
                                {
                                    this.WriteEmulation();
                                }
                            }));
                        }
                        break;
                    case "T5N4D42R35":
                    case "T5N4D42R32":
                    case "T5N4D74R35":
                    case "T5N4D74R32":
                        if (focus != 9 && focus != 12 && focus != 21 && focus != 24)
                        {
                            c.MenuItems.Add("Уравнять амплитуды 3-х каналов", new EventHandler((object o, EventArgs ea) =>
                            {
                                this.BalanceAmplitudes(tb);
                                if (this._writeEmulButton.Checked)
                                {
                                    this.WriteEmulation();
                                }
                            }));
                        }
                        break;
                    case "T24N0D40R35":
                    case "T24N0D24R51":
                    case "T24N0D32R43":
                        if (focus != 66 && focus != 67 && focus != 69 && focus != 70)
                        {
                            c.MenuItems.Add("Уравнять амплитуды 3-х каналов", new EventHandler((object o, EventArgs ea) =>
                            {
                                this.BalanceAmplitudes(tb);
                                if (this._writeEmulButton.Checked)
                                {
                                    this.WriteEmulation();
                                }
                            }));
                        }
                        break;
                    case "T20N4D40R35":
                    case "T20N4D32R43":
                        if (focus != 54 && focus != 55 && focus != 57 && focus != 58 && focus != 66 && focus != 67 && focus != 69 && focus != 70)
                        {
                            c.MenuItems.Add("Уравнять амплитуды 3-х каналов", new EventHandler((object o, EventArgs ea) =>
                            {
                                this.BalanceAmplitudes(tb);
                                if (this._writeEmulButton.Checked)
                                {
                                    this.WriteEmulation();
                                }
                            }));
                        }
                        break;
                    default:
                        if (focus != 42 && focus != 43 && focus != 45 && focus != 46)
                        {
                            c.MenuItems.Add("Уравнять амплитуды 3-х каналов", new EventHandler((object o, EventArgs ea) =>
                            {
                                this.BalanceAmplitudes(tb);
                                if (this._writeEmulButton.Checked)
                                {
                                    this.WriteEmulation();
                                }
                            }));
                        }
                        break;
                }
                
                // Phase boxes replace the menu with Zero plus the two balance-angle items, again
                // left off the indexes listed per plant.
                if (tb.Name.Contains("faza"))
                {
                    c.MenuItems.Clear();
                    c.MenuItems.Add("Ноль", new EventHandler((object o, EventArgs ea) =>
                    {
                        tb.Text = "0";
                        if (this._writeEmulButton.Checked)
                        {
                            this.WriteEmulation();
                        }
                    }));

                    switch (this._device.Info.Plant)
                    {
                        case "T4N4D26R19":
                        case "T4N4D18R16":
                        case "T4N4D42R32":
                        case "T4N4D42R35":
                        case "T4N4D74R64":
                        case "T4N4D74R67":
                            if(focus != 7 && focus != 10 && focus != 19 && focus != 22)
                            {
                                c.MenuItems.Add("Углы баланса", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, true);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                                c.MenuItems.Add("Обратное вращение", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, false);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                            }
                            break;
                        case "T4N5D26R19":
                        case "T4N5D42R32":
                        case "T4N5D42R35":
                        case "T4N5D74R64":
                        case "T4N5D74R67":
                        case "T8N8D42R35":
                            if (focus != 7 && focus != 10 && focus != 22 && focus != 25)
                            {
                                c.MenuItems.Add("Углы баланса", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, true);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                                c.MenuItems.Add("Обратное вращение", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, false);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                            }
                            break;
                        case "T5N3D42R35":
                        case "T5N3D42R32":
                        case "T5N3D74R35":
                        case "T5N3D74R32":
                            if (focus != 10 && focus != 13 && focus != 19 && focus != 22)
                            {
                                c.MenuItems.Add("Углы баланса", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, true);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                                c.MenuItems.Add("Обратное вращение", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, false);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                            }
                            break;
                        case "T5N4D42R35":
                        case "T5N4D42R32":
                        case "T5N4D74R35":
                        case "T5N4D74R32":
                            if (focus != 10 && focus != 13 && focus != 22 && focus != 25)
                            {
                                c.MenuItems.Add("Углы баланса", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, true);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                                c.MenuItems.Add("Обратное вращение", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, false);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                            }
                            break;
                        case "T24N0D40R35":
                        case "T24N0D24R51":
                        case "T24N0D32R43":
                            if (focus != 66 && focus != 67 && focus != 69 && focus != 70)
                            {
                                c.MenuItems.Add("Углы баланса", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, true);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                                c.MenuItems.Add("Обратное вращение", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, false);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                            }
                            break;
                        case "T20N4D40R35":
                        case "T20N4D32R43":
                            if (focus != 54 && focus != 55 && focus != 57 && focus != 58 && focus != 66 && focus != 67 && focus != 69 && focus != 70)
                            {
                                c.MenuItems.Add("Углы баланса", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, true);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                                c.MenuItems.Add("Обратное вращение", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, false);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                            }
                            break;
                        default:
                            if (focus != 42 && focus != 43 && focus != 45 && focus != 46)
                            {
                                c.MenuItems.Add("Углы баланса", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, true);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                                c.MenuItems.Add("Обратное вращение", new EventHandler((object o, EventArgs ea) =>
                                {
                                    this.BalanceCorner(tb, false);
                                    if (this._writeEmulButton.Checked)
                                    {
                                        this.WriteEmulation();
                                    }
                                }));
                            }
                            break;
                    }
                }

                // Frequency boxes get their own menu: nominal 50 and equalize frequencies through
                // BalanceAmplitudes. This check runs last, so a name matching both "faza" and "F"
                // ends with the frequency menu.
                if (tb.Name.Contains("F"))
                {
                    c.MenuItems.Clear();
                    c.MenuItems.Add("Номинальная частота", new EventHandler((object o, EventArgs ea) =>
                    {
                        tb.Text = "50";
                        if (this._writeEmulButton.Checked)
                        {
                            this.WriteEmulation();
                        }
                    }));
                    c.MenuItems.Add("Уравнять частоты", new EventHandler((object o, EventArgs ea) =>
                    {
                        this.BalanceAmplitudes(tb);
                        if (this._writeEmulButton.Checked)
                        {
                            this.WriteEmulation();
                        }
                    }));
                }
                tb.ContextMenu = c;
            }
        }

        /// <summary>
        /// Second step of acknowledge. The struct just read is kept in _tempWriteStruct, and a
        /// zeroed struct with IsRestart set is written with ten default analog entries and empty
        /// discrete and relay structs. On success EmulationWriteOk sees IsKvit and restores the
        /// kept struct; any exception here clears IsKvit.
        /// </summary>
        private void NullEmulationReadOk()
        {
            try
            {
                this.IsKvit = true;
                this._tempWriteStruct = this._memoryEntityNullStructEmulation.Value;
                var nullStruct = new WriteStructEmul {TimeSignal = new TimeAndSignalStruct()};
                nullStruct.TimeSignal.IsRestart = true;
                nullStruct.AllAnalogData = new InputAnalogData[10];
                for (var i = 0; i < nullStruct.AllAnalogData.Length; i++)
                {
                    nullStruct.AllAnalogData[i] = new InputAnalogData();
                }
                nullStruct.DiscretInputs = new DiscretsSignals();
                nullStruct.RelaysSignals = new RelaysSignals();
                this._memoryEntityNullStructEmulation.Value = nullStruct;
                this._memoryEntityNullStructEmulation.SaveStruct();
            }
            catch (Exception)
            {
                this.IsKvit = false;
            }
        }
        /// <summary>
        /// Writes the controls' state or, right after acknowledge, the struct kept before the zero
        /// write; clearing IsKvit makes that happen only once. Here StatusTime depends only on
        /// start-on-any-change, not on any single start checkbox.
        /// </summary>
        private void WriteEmulation()
        {
            if (this.IsKvit)
            {
                this.IsKvit = false;
                this._currentWriteStruct = this._tempWriteStruct;
            }
            else
            {
                this.GetAnalogData();
                this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
                this._currentWriteStruct.DiscretInputs = this._discrets.Get();
                this._currentWriteStruct.RelaysSignals = this._relays.Get();
            }

            if (this.IsSelect)
            {
                if (this.IsStart)
                {
                    this._currentWriteStruct.TimeSignal.StatusTime = true;
                }
            }
            this._currentWriteStruct.TimeSignal.IsRestart = false;
            this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
            // new TimeSpan(50) is 50 ticks, which is 5 microseconds.
            this._memoryEntityStructEmulation.SaveStruct(new TimeSpan(50));
        }

        /// <summary>
        /// Read-back after a successful write: the device's struct becomes the current one and
        /// fills the validators' controls and then the analog rows.
        /// </summary>
        private void EmulationReadOk()
        {
            this._currentWriteStruct = this._memoryEntityStructEmulation.Value;
            this._validatorTimeAndSignal.Set(this._currentWriteStruct.TimeSignal);
            this._discrets.Set(this._currentWriteStruct.DiscretInputs);
            this._relays.Set(this._currentWriteStruct.RelaysSignals);
            this.ShowAnalogData();
        }

        #region Файл

        /// <summary>
        /// Saves the current controls and the scene list to a chosen XML file, with a default name
        /// built from day, month and year. The struct is rebuilt from the controls first, so the
        /// file matches the screen. Any failure during the rebuild or serialization is shown in a
        /// message box.
        /// </summary>
        private void ToXML()
        {
            DateTime saveTime = DateTime.Now;
            var fileToSave = new SaveFileDialog();
            fileToSave.Filter = "XML Files (*.xml)|*.xml";
            fileToSave.FileName = string.Format("Эмуляция от {0}_{1}_{2}", saveTime.Day, saveTime.Month, saveTime.Year);
            if (fileToSave.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.GetAnalogData();
                    this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
                    this._currentWriteStruct.DiscretInputs = this._discrets.Get();
                    this._currentWriteStruct.RelaysSignals = this._relays.Get();
                    var toSerialization = new ForSaveEmulClass();
                    toSerialization.WriteStruct = this._currentWriteStruct;
                    toSerialization.EmulScene = this._emulationScene;
                    XmlSerializer ser = new XmlSerializer(typeof(ForSaveEmulClass));
                    using (StreamWriter sw = new StreamWriter(fileToSave.FileName))
                    {
                        // The entity's Value is updated as well, but nothing is written to the
                        // device here.
                        this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
                        ser.Serialize(sw, toSerialization);
                    }
                    MessageBox.Show("Файл успешно сохранен!", "Сохранение в файл",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Ошибка сохранения!");
                }
            }
        }

        /// <summary>
        /// Loads the write structure and the scene list from an XML file written by ToXML. Writing
        /// is held while the controls are filled, so no control change writes (and reads back) a
        /// half-loaded structure; with writing on, the whole loaded state is then written once.
        /// Any failure ends in one generic error box.
        /// </summary>
        private void FromXml(string path)
        {
            bool isWrite = this.IsWrite;
            try
            {
                this.IsWrite = false;
                this._sceneComboBox.Items.Clear();
                XmlSerializer deSerializer = new XmlSerializer(typeof(ForSaveEmulClass));
                StreamReader reader = new StreamReader(path);
                // DTD processing is prohibited and no resolver is set, so the reader neither
                // expands DTDs nor loads external resources.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                ForSaveEmulClass byte2;
                using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
                {
                    byte2 = (ForSaveEmulClass)deSerializer.Deserialize(xmlReader);
                }
                // XmlReader.Create over a TextReader leaves that reader open by default, so the
                // StreamReader is closed here.
                reader.Close();

                this._memoryEntityStructEmulation.Value = byte2.WriteStruct;
                this._currentWriteStruct = this._memoryEntityStructEmulation.Value;
                this._validatorTimeAndSignal.Set(byte2.WriteStruct.TimeSignal);
                this._discrets.Set(byte2.WriteStruct.DiscretInputs);
                this._relays.Set(byte2.WriteStruct.RelaysSignals);
                this.ShowAnalogData();
                this._emulationScene = byte2.EmulScene;
                for (int i = 0; i < this._emulationScene.Count; i++)
                {
                    this._sceneComboBox.Items.Add(this._emulationScene[i].NameScene);
                }
                // Setting index 0 raises _sceneComboBox_SelectedIndexChanged, which loads scene 0
                // into the boxes and discretes. The later WriteEmulation then sends those control
                // values.
                if (this._sceneComboBox.Items.Count != 0) this._sceneComboBox.SelectedIndex = 0;
                this.HideShowSceneElements(this._emulationScene.Count != 0);
                this.IsWrite = isWrite;
                if (isWrite)
                {
                    this.WriteEmulation();
                }
                MessageBox.Show("Загрузка данных из файла прошла успешно!", "Загрузка из файла",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                this.IsWrite = isWrite;
                MessageBox.Show("Ошибка загрузки файла!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        #endregion

        /// <summary>
        /// Unpacks AllAnalogData through the data set into each channel row; the reverse of
        /// GetAnalogData.
        /// </summary>
        private void ShowAnalogData()
        {
            this._m_dataSet.SetData(_currentWriteStruct.AllAnalogData);
            for (int i = 0; i < this._m_dataSet.DataI.Length; i++)
            {
                this._currentsData[i].SetDataI(this._m_dataSet.DataI[i]);
            }
            for (int i = 0; i < this._m_dataSet.DataU.Length; i++)
            {
                this._voltagesData[i].SetDataU(this._m_dataSet.DataU[i]);
            }
        }

        /// <summary>
        /// Runs after a successful write on either entity. During acknowledge it re-enables the
        /// button and writes the kept struct; WriteEmulation clears IsKvit, so the next success
        /// takes the other branch. Otherwise it sets WriteTimeOk on the entity's value and reads
        /// the struct back into EmulationReadOk.
        /// </summary>
        private void EmulationWriteOk()
        {
            if (this.IsKvit)
            {
                this._kvitButton.Enabled = true;
                this.WriteEmulation();
            }
            else
            {
                var tempValue = this._memoryEntityStructEmulation.Value;
                tempValue.TimeSignal.WriteTimeOk = true;
                this._memoryEntityStructEmulation.Value = tempValue;
                this._memoryEntityStructEmulation.LoadStruct();
            }
        }
        /// <summary>
        /// Both failure paths switch the LED off, but only a write failure also shows a message
        /// box.
        /// </summary>
        private void EmulationWriteFail()
        {
            this._statusLedControl.State = LedState.Off;
            this._labelStatus.Text = "Нет связи с устройством";
            MessageBox.Show(WRITE_FAIL);
        }
        private void EmulationReadFail()
        {
            this._statusLedControl.State = LedState.Off;
            this._labelStatus.Text = "Не удалось прочитать эмуляцию.\nНет связи с устройством.";
        }
        /// <summary>
        /// Shows each cyclic read. Writing Status into the hidden status box raises
        /// _status_TextChanged, which sets the LED and label.
        /// </summary>
        private void ReadOk()
        {
            this._timeSignal.Text = this._readMemoryEntity.Value.TimeSignal;
            this._time.Text = this._readMemoryEntity.Value.Time;
            this._statusTimeMaskedTextBox.Text = this._readMemoryEntity.Value.Status.ToString();
        }

        /// <summary>
        /// Reads the struct back only when connected; the result arrives in EmulationReadOk.
        /// </summary>
        private void _readEmulationButton_Click(object sender, EventArgs e)
        {
            if (!this._device.IsConnect)
                return;
            
            this._memoryEntityStructEmulation.LoadStruct();
        }

        /// <summary>
        /// Up_Click and Down_Click recompute _incriment from the numeric on each click, so this
        /// only keeps it in step between clicks.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            this._incriment = (double)(double)this._stepNumeric.Value;
        }

        /// <summary>
        /// Закрытие формы
        /// </summary>
        private void EmulationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Scene playback ends with the page.
            this._timer.Dispose();
            // Nothing is sent when the device is neither connected nor in connection mode.
            // Otherwise the time-signal part is refreshed from its controls and the struct is
            // written with StopTime set. The cyclic read queries are then removed.
            if (!this._device.IsConnect && !_device.DeviceDlgInfo.IsConnectionMode) return;

            this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
            this._currentWriteStruct.TimeSignal.StopTime = true;
            this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
            this._memoryEntityStructEmulation.SaveStruct();
            this._readMemoryEntity.RemoveStructQueries();
            this._readMemoryEntity.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this, this.ReadOk);
        }

        /// <summary>
        /// Открытие формы
        /// </summary>
        private void EmulationForm_Load(object sender, EventArgs e)
        {
            // Starts the cyclic read that feeds ReadOk, only when connected or in connection mode.
            if (!this._device.IsConnect && !_device.DeviceDlgInfo.IsConnectionMode) return;

            this._readMemoryEntity.LoadStructCycle();
        }

        /// <summary>
        /// Fills a key-to-name dictionary from a signal list: key 0 names item 0, odd key 2k-1
        /// names item k, and even key 2k names its inverse with "Инв.". For ["A","B","C"], keys 0
        /// to 4 are A, B, B Инв., C, C Инв. Each failed Add, such as a duplicate key or a null
        /// dictionary, is swallowed and the loop continues.
        /// </summary>
        public void AddedItemInList(List<string> signalsList, Dictionary<ushort, string> dictionary)
        {
            dictionary?.Clear();
            // D + l is always 86, so the loop below removes keys from 2 * DiskretsCount + 1 up to
            // 172 whatever the count. With 42 discretes it removes keys 85 to 172.
            int l = 88 - this._device.Info.DiskretsCount - 2;
            for (ushort i = 0; i < (signalsList.Count * 2 - 1); i++)
            {
                try
                {
                    if (i % 2 == 0 && i != 1 && i != 0)
                    {
                        dictionary.Add(i, signalsList[(i / 2)].Trim() + " Инв.");
                    }
                    else
                    {
                        dictionary.Add(i, signalsList[((i + 1) / 2)].Trim());
                    }
                }
                catch (Exception)
                {
                }
            }
            try
            {
                for (int i = (this._device.Info.DiskretsCount * 2)+1; i < ((this._device.Info.DiskretsCount + l) * 2)+1; i++)
                {
                    dictionary.Remove((ushort)i);
                }
                if (this._device.DeviceType == "MR771")
                {
                    for (int i = 623; i < 627; i++)
                    {
                        dictionary.Remove((ushort)i);
                    }
                    for (int i = 699; i < 707; i++)
                    {
                        dictionary.Remove((ushort)i);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns at once when the device is neither connected nor in connection mode. Turning
        /// write mode on sets the static ReadStructEmul.IsStatus, darkens the button, enables start
        /// checkboxes only with an end signal chosen, allows scene playback, sets IsWrite and
        /// writes the controls. Turning it off clears those flags and, with an end signal chosen,
        /// disables the per-item start checkboxes but keeps start-on-any-change enabled.
        /// </summary>
        private void _writeEmulButton_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !_device.DeviceDlgInfo.IsConnectionMode) return;

            if (this._writeEmulButton.Checked)
            {
                ReadStructEmul.IsStatus = true;
                this._writeEmulButton.BackColor = Color.Black;
                this._writeEmulButton.ForeColor = Color.White;
                if (this.IsSelect)
                {
                    foreach (CheckBox cb in this._listStartControls)
                    {
                        cb.Enabled = true;
                    }
                    this._startTimeCheckBox.Enabled = true;
                }
                else
                {
                    foreach (CheckBox cb in this._listStartControls)
                    {
                        cb.Enabled = false;
                    }
                    this._startTimeCheckBox.Enabled = false;
                }
                if (!this._device.IsConnect && !_device.DeviceDlgInfo.IsConnectionMode) return;
                this._startSceneButton.Enabled = true;
                this.IsWrite = true;
                this.WriteEmulation();
            }
            else
            {
                ReadStructEmul.IsStatus = false;
                this._writeEmulButton.BackColor = Color.Empty;
                this._writeEmulButton.ForeColor = Color.Black;
                this.IsWrite = false;
                this._startSceneButton.Enabled = false;
                if (this.IsSelect)
                {
                    foreach (CheckBox cb in this._listStartControls)
                    {
                        cb.Enabled = false;
                    }
                    this._startTimeCheckBox.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Maps the status code shown by ReadOk to LED and label. Only code "3" enables the relay
        /// group, so only then can relay checkboxes be changed. Any other text, including the empty
        /// one set on read failure, leaves everything as it was.
        /// </summary>
        private void _status_TextChanged(object sender, EventArgs e)
        {
            switch (this._statusTimeMaskedTextBox.Text)
            {
                case "0":
                    this._statusLedControl.State = LedState.Signaled;
                    this._labelStatus.Text = "Эмуляция остановлена";
                    this._relaysGroupBox.Enabled = false;
                    break;
                case "1":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 1 без блокировки выходных сигналов запущена";
                    this._relaysGroupBox.Enabled = false;
                    break;
                case "2":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 1 с блокировкой выходных сигналов запущена";
                    this._relaysGroupBox.Enabled = false;
                    break;
                case "3":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 1 с блокировкой упр. выходных сигналов запущена";
                    this._relaysGroupBox.Enabled = true;
                    break;
                case "4":
                    this._statusLedControl.State = LedState.NoSignaled;
                    this._labelStatus.Text = "Эмуляция 2 без блокировки выходных сигналов запущена";
                    this._relaysGroupBox.Enabled = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// IsStart feeds the StatusTime rule used by every write path.
        /// </summary>
        private void _startTime_CheckedChanged(object sender, EventArgs e)
        {
            var senderControl = sender as CheckBox;
            this.IsStart = senderControl.Checked;
        }

        private void _exitEmulation_CheckedChanged(object sender, EventArgs e)
        {
            this.IsExit = this._exitEmulationCheckBox.Checked;
        }

        /// <summary>
        /// Wired to both the time label and the input group's TextChanged. With "don't leave
        /// emulation" checked, a shown time containing "0:05" writes the controls again.
        /// </summary>
        private void _time_TextChanged(object sender, EventArgs e)
        {
            if (this.IsExit)
            {
                if (this._time.Text.Contains("0:05"))
                {
                    this.WriteEmulation();
                }
            }
        }

        /// <summary>
        /// Strings holds device info in static members, so it is reset to this device each time the
        /// form is activated.
        /// </summary>
        private void EmulationForm_Activated(object sender, EventArgs e)
        {
            Strings.InitDeviceInfo(this._device.Info);
        }

        /// <summary>
        /// Index 0 turns time measurement off: the struct is rebuilt with StopTime and written
        /// whether or not write mode is on, errors are swallowed, and all start checkboxes are
        /// disabled. Any other index sets IsSelect, enables start-on-any-change, and lets the
        /// per-item start checkboxes follow write mode.
        /// </summary>
        private void _signal_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._signalTimeComboBox.SelectedIndex == 0)
            {
                try
                {
                    this.GetAnalogData();
                    try
                    {
                        this._currentWriteStruct.TimeSignal = this._validatorTimeAndSignal.Get();
                        this._currentWriteStruct.DiscretInputs = this._discrets.Get();
                        this._currentWriteStruct.RelaysSignals = this._relays.Get();
                        this._currentWriteStruct.TimeSignal.StopTime = true;
                    }
                    catch (Exception)
                    {
                    }
                    this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
                    this._memoryEntityStructEmulation.SaveStruct();
                }
                catch (Exception)
                {

                }
                this.IsSelect = false;
                this._startTimeCheckBox.Enabled = false;
                foreach (CheckBox cb in this._listStartControls)
                {
                    cb.Enabled = false;
                }
            }
            else
            {
                if (!this._writeEmulButton.Checked)
                {
                    foreach (CheckBox cb in this._listStartControls)
                    {
                        cb.Enabled = false;
                        this._startTimeCheckBox.Enabled = true;
                    }
                }
                else
                {
                    foreach (CheckBox cb in this._listStartControls)
                    {
                        cb.Enabled = true;
                        this._startTimeCheckBox.Enabled = true;
                    }
                }
                this.IsSelect = true;
            }
        }

        private void _saveToXmlButton_Click(object sender, EventArgs e)
        {
            this.ToXML();
        }

        /// <summary>
        /// The chosen path goes to FromXml, which fills the controls and scene list.
        /// </summary>
        private void _loadFromXmlBtn_Click(object sender, EventArgs e)
        {
            var file = new OpenFileDialog();
            file.Filter = "XML Files (*.xml)|*.xml";
            if (file.ShowDialog() == DialogResult.OK)
            {
                this.FromXml(file.FileName);
            }
        }

        /// <summary>
        /// Removes the selected scene and rebuilds the combo. Selecting index 0 afterwards loads
        /// that scene into the controls, and any error, such as no selection, is shown in a message
        /// box.
        /// </summary>
        private void _deleteSceneButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._emulationScene.Count != 0) this._emulationScene.RemoveAt(this._sceneComboBox.SelectedIndex);

                this._sceneComboBox.Items.Clear();
                for (int i = 0; i < this._emulationScene.Count; i++)
                {
                    this._sceneComboBox.Items.Add(this._emulationScene[i].NameScene);
                }

                if (this._emulationScene.Count != 0) this._sceneComboBox.SelectedIndex = 0;
                this.HideShowSceneElements(this._emulationScene.Count != 0);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Shows the selected scene as text: its time, then name-value pairs three to a line in box
        /// order. Names come from each row's three labels, currents then voltages, so entry i
        /// matches Value[i]. An extra blank line goes before index 3 * CurrentsCount, the device's
        /// reported current count.
        /// </summary>
        private void _showSceneParamButton_Click(object sender, EventArgs e)
        {
            int j = 0;
            bool addSeparator = true;
            List<string> controlNames = new List<string>();
            for (int i = 0; i < this._currentsData.Count; i++)
            {
                controlNames.Add(this._currentsData[i].Labels[0].Text);
                controlNames.Add(this._currentsData[i].Labels[1].Text);
                controlNames.Add(this._currentsData[i].Labels[2].Text);
            }
            for (int i = 0; i < this._voltagesData.Count; i++)
            {
                controlNames.Add(this._voltagesData[i].Labels[0].Text);
                controlNames.Add(this._voltagesData[i].Labels[1].Text);
                controlNames.Add(this._voltagesData[i].Labels[2].Text);
            }

            StringBuilder sB = new StringBuilder();
            sB.AppendLine(string.Format("Время - {0} мс.", this._emulationScene[this._sceneComboBox.SelectedIndex].Time));
            sB.AppendLine(" ");
            for (int i = 0; i < controlNames.Count; i++)
            {
                if (j == 3)
                {
                    j = 0;
                    sB.AppendLine(" ");
                }
                if (i/3 == this._device.Info.CurrentsCount && addSeparator)
                {
                    sB.AppendLine(" ");
                    addSeparator = false;
                }
                if (j == 0) sB.Append(string.Format("{0} - {1}. ", controlNames[i], this._emulationScene[this._sceneComboBox.SelectedIndex].Value[i]));
                if (j == 1) sB.Append(string.Format("{0} - {1}. ", controlNames[i], this._emulationScene[this._sceneComboBox.SelectedIndex].Value[i]));
                if (j == 2) sB.Append(string.Format("{0} - {1}", controlNames[i], this._emulationScene[this._sceneComboBox.SelectedIndex].Value[i]));
                j++;
            }
            MessageBox.Show(sB.ToString(), "Информация о сценарии " + this._emulationScene[this._sceneComboBox.SelectedIndex].NameScene, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Resets to the first scene and starts the timer with that scene's time, so the first tick
        /// applies scene 0. Scene editing buttons stay disabled until Stop.
        /// </summary>
        private void _startSceneButton_Click(object sender, EventArgs e)
        {
            this._sceneTick = 0;
            _timer.Interval = this._emulationScene[this._sceneTick].Time;
            this._timer.Start();
            this._stopSceneButton.Enabled = true;
            this.EnableSceneButton(false);
        }

        /// <summary>
        /// Applies scene _sceneTick, wrapping to 0 after the last, and sets the interval to that
        /// scene's time. Each scene is therefore held for its own Time: with 100, 200 and 300 ms,
        /// scenes are applied at about 100, 200 and 400 ms, then scene 0 again at 700. Values and
        /// discrete states are read by position, and TimeSignal is not rebuilt here.
        /// </summary>
        private void ChangeScene(object sender, EventArgs e)
        {
            if (this._sceneTick == this._emulationScene.Count) this._sceneTick = 0;
            this._timer.Interval = this._emulationScene[this._sceneTick].Time;
            for (int i = 0; i < this._listTextBoxesControls.Count; i++)
            {
                this._listTextBoxesControls[i].Text = this._emulationScene[this._sceneTick].Value[i].ToString();
            }
            for (int i = 0; i < this._listDiscretsControls.Count; i++)
            {
                this._listDiscretsControls[i].CheckState = this._emulationScene[this._sceneTick].DiskretsState[i];
            }
            this.GetAnalogData();
            this._currentWriteStruct.DiscretInputs = this._discrets.Get();
            this._currentWriteStruct.RelaysSignals = this._relays.Get();
            this._memoryEntityStructEmulation.Value = this._currentWriteStruct;
            this._memoryEntityStructEmulation.SaveStruct();
            this._sceneTick++;
        }

        private void _stopSceneButton_Click(object sender, EventArgs e)
        {
            this._timer.Stop();
            this._stopSceneButton.Enabled = false;
            this.EnableSceneButton(true);
        }

        /// <summary>
        /// Disables or re-enables the scene combo and the Start, Delete, Add and Show buttons
        /// together while playback runs.
        /// </summary>
        private void EnableSceneButton(bool value)
        {
            this._sceneComboBox.Enabled = this._startSceneButton.Enabled = this._deleteSceneButton.Enabled =
            this._addSceneEmulButton.Enabled = this._showSceneParamButton.Enabled = value;
            
        }

        private void _addSceneEmulButton_Click(object sender, EventArgs e)
        {
            var form = new Forms.ScenesForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                var textBoxValues = new List<double>();
                foreach (MaskedTextBox ctr in this._listTextBoxesControls)
                {
                    textBoxValues.Add(Convert.ToDouble(ctr.Text));
                }
                var discrets = new List<CheckState>();
                foreach (CheckBox ctr in this._listDiscretsControls)
                {
                    discrets.Add(ctr.CheckState);
                }
                var emulSceneItem = new EmulScene(form.NameScene, form.Time, textBoxValues, discrets);
                this._emulationScene.Add(emulSceneItem);

                this._sceneComboBox.Items.Clear();
                for (int i = 0; i < this._emulationScene.Count; i++)
                {
                    this._sceneComboBox.Items.Add(this._emulationScene[i].NameScene);
                }
                this._sceneComboBox.SelectedIndex = 0;
            }
            else
            {
                return;
            }
            this.HideShowSceneElements(this._emulationScene.Count != 0 || this._emulationScene != null);
        }

        private void HideShowSceneElements(bool value)
        {
            this._scenesLabel.Visible = this._sceneComboBox.Visible =
                this._sceneTimeLabel.Visible = this._sceneTimeTB.Visible =
                this._startSceneButton.Visible = this._deleteSceneButton.Visible =
                this._showSceneParamButton.Visible = this._stopSceneButton.Visible = this._saveSceneButton.Visible = value;
        }

        /// <summary>
        /// Loads the selected scene into the boxes, discretes and time box. Discrete changes go
        /// through _discret_CheckedChanged, so in write mode each changed checkbox writes the
        /// struct.
        /// </summary>
        private void _sceneComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < this._listTextBoxesControls.Count; i++)
            {
                this._listTextBoxesControls[i].Text = this._emulationScene[this._sceneComboBox.SelectedIndex].Value[i].ToString();
            }
            for (int i = 0; i < this._listDiscretsControls.Count; i++)
            {
                this._listDiscretsControls[i].CheckState = this._emulationScene[this._sceneComboBox.SelectedIndex].DiskretsState[i];
            }
            this._sceneTimeTB.Text = this._emulationScene[this._sceneComboBox.SelectedIndex].Time.ToString();
        }

        /// <summary>
        /// Overwrites the selected scene with the current box values, discrete states and the time
        /// in the time box. int.Parse throws on a non-integer time.
        /// </summary>
        private void _saveSceneButton_Click(object sender, EventArgs e)
        {
            var textBoxValues = new List<double>();
            foreach (MaskedTextBox ctr in this._listTextBoxesControls)
            {
                textBoxValues.Add(Convert.ToDouble(ctr.Text));
            }
            var discrets = new List<CheckState>();
            foreach (CheckBox ctr in this._listDiscretsControls)
            {
                discrets.Add(ctr.CheckState);
            }

            EmulScene tmp = this._emulationScene[this._sceneComboBox.SelectedIndex];
            tmp.Value = textBoxValues;
            tmp.DiskretsState = discrets;
            tmp.Time = int.Parse(this._sceneTimeTB.Text);
            this._emulationScene[this._sceneComboBox.SelectedIndex] = tmp;

            MessageBox.Show("Сценайрий " + this._emulationScene[this._sceneComboBox.SelectedIndex].NameScene + " изменен");
        }
        #region IFormView Members

        /// <summary>
        /// Node metadata for the device tree: the page has no children, cannot be deleted, and
        /// belongs to MRUniversal devices. Multishow is never set here, so it stays false.
        /// </summary>
        public Type ClassType => typeof(EmulationForm);
        public bool ForceShow => false;
        public System.Drawing.Image NodeImage => Resources.emulation.ToBitmap();
        public string NodeName => "Эмуляция";
        public INodeView[] ChildNodes => new INodeView[] { };
        public bool Deletable => false;
        public Type FormDevice => typeof(MRUniversal);
        public bool Multishow { get; private set; }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Besides placing controls, it wires Load, Activated and FormClosed and
        /// hides the status box whose text drives the status LED. It starts the scene controls
        /// hidden with scene Start and Stop disabled, and attaches _time_TextChanged to both the
        /// time label and the input group.
        /// </summary>
        private void InitializeComponent()
        {
            this._startTimeCheckBox = new System.Windows.Forms.CheckBox();
            this._signalTimeComboBox = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.label31 = new System.Windows.Forms.Label();
            this._readEmulButton = new System.Windows.Forms.Button();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this._statusTimeMaskedTextBox = new System.Windows.Forms.MaskedTextBox();
            this._stepNumeric = new System.Windows.Forms.NumericUpDown();
            this._getTimeGroupBox = new System.Windows.Forms.GroupBox();
            this._timeSignal = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this._diskretsTimeGroupBox = new System.Windows.Forms.GroupBox();
            this._diskretsTimePanel = new System.Windows.Forms.Panel();
            this._voltageTimeGroupBox = new System.Windows.Forms.GroupBox();
            this._voltageTimePanel = new System.Windows.Forms.Panel();
            this._currentsTimeGroupBox = new System.Windows.Forms.GroupBox();
            this._currentsTimePanel = new System.Windows.Forms.Panel();
            this._writeEmulButton = new System.Windows.Forms.CheckBox();
            this.label34 = new System.Windows.Forms.Label();
            this._inputSignalsGroupBox = new System.Windows.Forms.GroupBox();
            this._saveSceneButton = new System.Windows.Forms.Button();
            this._sceneTimeTB = new System.Windows.Forms.TextBox();
            this._sceneTimeLabel = new System.Windows.Forms.Label();
            this._relaysGroupBox = new System.Windows.Forms.GroupBox();
            this._relaysPanel = new System.Windows.Forms.Panel();
            this._stopSceneButton = new System.Windows.Forms.Button();
            this._showSceneParamButton = new System.Windows.Forms.Button();
            this._deleteSceneButton = new System.Windows.Forms.Button();
            this._startSceneButton = new System.Windows.Forms.Button();
            this._scenesLabel = new System.Windows.Forms.Label();
            this._sceneComboBox = new System.Windows.Forms.ComboBox();
            this._addSceneEmulButton = new System.Windows.Forms.Button();
            this._diskretsGroupBox = new System.Windows.Forms.GroupBox();
            this._discretsPanel = new System.Windows.Forms.Panel();
            this._currentsGroupBox = new System.Windows.Forms.GroupBox();
            this._currentPanel = new System.Windows.Forms.Panel();
            this._voltageGroupBox = new System.Windows.Forms.GroupBox();
            this._voltagePanel = new System.Windows.Forms.Panel();
            this._time = new System.Windows.Forms.Label();
            this._labelStatus = new System.Windows.Forms.Label();
            this._kvitButton = new System.Windows.Forms.Button();
            this.kvitTooltip = new System.Windows.Forms.ToolTip();
            this._exitEmulationCheckBox = new System.Windows.Forms.CheckBox();
            this._fileProcessDialog = new System.Windows.Forms.OpenFileDialog();
            this._loadFromXmlButton = new System.Windows.Forms.Button();
            this._saveToXmlButton = new System.Windows.Forms.Button();
            this._statusLedControl = new SYREDOR.Forms.LedControl();
            ((System.ComponentModel.ISupportInitialize)(this._stepNumeric)).BeginInit();
            this._getTimeGroupBox.SuspendLayout();
            this._diskretsTimeGroupBox.SuspendLayout();
            this._voltageTimeGroupBox.SuspendLayout();
            this._currentsTimeGroupBox.SuspendLayout();
            this._inputSignalsGroupBox.SuspendLayout();
            this._relaysGroupBox.SuspendLayout();
            this._diskretsGroupBox.SuspendLayout();
            this._currentsGroupBox.SuspendLayout();
            this._voltageGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _startTimeCheckBox
            // 
            this._startTimeCheckBox.AutoSize = true;
            this._startTimeCheckBox.Location = new System.Drawing.Point(6, 74);
            this._startTimeCheckBox.Name = "_startTimeCheckBox";
            this._startTimeCheckBox.Size = new System.Drawing.Size(173, 17);
            this._startTimeCheckBox.TabIndex = 0;
            this._startTimeCheckBox.Text = "Старт по любому изменению";
            this._startTimeCheckBox.UseVisualStyleBackColor = true;
            this._startTimeCheckBox.CheckedChanged += new System.EventHandler(this._startTime_CheckedChanged);
            // 
            // _signalTimeComboBox
            // 
            this._signalTimeComboBox.FormattingEnabled = true;
            this._signalTimeComboBox.Location = new System.Drawing.Point(6, 47);
            this._signalTimeComboBox.Name = "_signalTimeComboBox";
            this._signalTimeComboBox.Size = new System.Drawing.Size(167, 21);
            this._signalTimeComboBox.TabIndex = 1;
            // 
            // label31
            // 
            this.label31.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(16, 501);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(30, 13);
            this.label31.TabIndex = 65;
            this.label31.Text = "Шаг:";
            // 
            // _readEmulButton
            // 
            this._readEmulButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._readEmulButton.Location = new System.Drawing.Point(152, 525);
            this._readEmulButton.Name = "_readEmulButton";
            this._readEmulButton.Size = new System.Drawing.Size(130, 33);
            this._readEmulButton.TabIndex = 67;
            this._readEmulButton.Text = "Прочитать эмуляцию";
            this._readEmulButton.UseVisualStyleBackColor = true;
            this._readEmulButton.Click += new System.EventHandler(this._readEmulationButton_Click);
            // 
            // label32
            // 
            this.label32.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label32.Location = new System.Drawing.Point(6, 483);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(118, 26);
            this.label32.TabIndex = 68;
            this.label32.Text = "Время с момента подачи воздействия";
            // 
            // label33
            // 
            this.label33.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(113, 492);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(135, 13);
            this.label33.TabIndex = 70;
            this.label33.Text = "Время режима эмуляции";
            // 
            // _statusTimeMaskedTextBox
            // 
            this._statusTimeMaskedTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._statusTimeMaskedTextBox.Location = new System.Drawing.Point(181, 489);
            this._statusTimeMaskedTextBox.Name = "_statusTimeMaskedTextBox";
            this._statusTimeMaskedTextBox.Size = new System.Drawing.Size(29, 20);
            this._statusTimeMaskedTextBox.TabIndex = 73;
            this._statusTimeMaskedTextBox.Visible = false;
            this._statusTimeMaskedTextBox.TextChanged += new System.EventHandler(this._status_TextChanged);
            // 
            // _stepNumeric
            // 
            this._stepNumeric.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._stepNumeric.DecimalPlaces = 2;
            this._stepNumeric.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this._stepNumeric.Location = new System.Drawing.Point(52, 499);
            this._stepNumeric.Name = "_stepNumeric";
            this._stepNumeric.Size = new System.Drawing.Size(58, 20);
            this._stepNumeric.TabIndex = 74;
            this._stepNumeric.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // _getTimeGroupBox
            // 
            this._getTimeGroupBox.Controls.Add(this._timeSignal);
            this._getTimeGroupBox.Controls.Add(this.label35);
            this._getTimeGroupBox.Controls.Add(this.label32);
            this._getTimeGroupBox.Controls.Add(this._diskretsTimeGroupBox);
            this._getTimeGroupBox.Controls.Add(this._voltageTimeGroupBox);
            this._getTimeGroupBox.Controls.Add(this._currentsTimeGroupBox);
            this._getTimeGroupBox.Controls.Add(this._startTimeCheckBox);
            this._getTimeGroupBox.Controls.Add(this._signalTimeComboBox);
            this._getTimeGroupBox.Controls.Add(this._statusTimeMaskedTextBox);
            this._getTimeGroupBox.Location = new System.Drawing.Point(709, 3);
            this._getTimeGroupBox.Name = "_getTimeGroupBox";
            this._getTimeGroupBox.Size = new System.Drawing.Size(316, 516);
            this._getTimeGroupBox.TabIndex = 75;
            this._getTimeGroupBox.TabStop = false;
            this._getTimeGroupBox.Text = "Расчёт времени";
            // 
            // _timeSignal
            // 
            this._timeSignal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._timeSignal.AutoSize = true;
            this._timeSignal.Location = new System.Drawing.Point(139, 486);
            this._timeSignal.Name = "_timeSignal";
            this._timeSignal.Size = new System.Drawing.Size(0, 13);
            this._timeSignal.TabIndex = 78;
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(6, 15);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(167, 29);
            this.label35.TabIndex = 77;
            this.label35.Text = "Сигнал окончания расчёта времени";
            // 
            // _diskretsTimeGroupBox
            // 
            this._diskretsTimeGroupBox.Controls.Add(this._diskretsTimePanel);
            this._diskretsTimeGroupBox.Location = new System.Drawing.Point(156, 97);
            this._diskretsTimeGroupBox.Name = "_diskretsTimeGroupBox";
            this._diskretsTimeGroupBox.Size = new System.Drawing.Size(149, 378);
            this._diskretsTimeGroupBox.TabIndex = 76;
            this._diskretsTimeGroupBox.TabStop = false;
            this._diskretsTimeGroupBox.Text = "Дискреты";
            // 
            // _diskretsTimePanel
            // 
            this._diskretsTimePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._diskretsTimePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F);
            this._diskretsTimePanel.Location = new System.Drawing.Point(3, 16);
            this._diskretsTimePanel.Name = "_diskretsTimePanel";
            this._diskretsTimePanel.Size = new System.Drawing.Size(143, 359);
            this._diskretsTimePanel.TabIndex = 82;
            // 
            // _voltageTimeGroupBox
            // 
            this._voltageTimeGroupBox.Controls.Add(this._voltageTimePanel);
            this._voltageTimeGroupBox.Location = new System.Drawing.Point(6, 192);
            this._voltageTimeGroupBox.Name = "_voltageTimeGroupBox";
            this._voltageTimeGroupBox.Size = new System.Drawing.Size(147, 107);
            this._voltageTimeGroupBox.TabIndex = 76;
            this._voltageTimeGroupBox.TabStop = false;
            this._voltageTimeGroupBox.Text = "Напряжения ";
            // 
            // _voltageTimePanel
            // 
            this._voltageTimePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._voltageTimePanel.Location = new System.Drawing.Point(3, 16);
            this._voltageTimePanel.Name = "_voltageTimePanel";
            this._voltageTimePanel.Size = new System.Drawing.Size(141, 88);
            this._voltageTimePanel.TabIndex = 1;
            // 
            // _currentsTimeGroupBox
            // 
            this._currentsTimeGroupBox.Controls.Add(this._currentsTimePanel);
            this._currentsTimeGroupBox.Location = new System.Drawing.Point(6, 97);
            this._currentsTimeGroupBox.Name = "_currentsTimeGroupBox";
            this._currentsTimeGroupBox.Size = new System.Drawing.Size(147, 92);
            this._currentsTimeGroupBox.TabIndex = 76;
            this._currentsTimeGroupBox.TabStop = false;
            this._currentsTimeGroupBox.Text = "Токи";
            // 
            // _currentsTimePanel
            // 
            this._currentsTimePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._currentsTimePanel.Location = new System.Drawing.Point(3, 16);
            this._currentsTimePanel.Name = "_currentsTimePanel";
            this._currentsTimePanel.Size = new System.Drawing.Size(141, 73);
            this._currentsTimePanel.TabIndex = 1;
            // 
            // _writeEmulButton
            // 
            this._writeEmulButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._writeEmulButton.Appearance = System.Windows.Forms.Appearance.Button;
            this._writeEmulButton.BackColor = System.Drawing.SystemColors.Control;
            this._writeEmulButton.Location = new System.Drawing.Point(13, 525);
            this._writeEmulButton.Name = "_writeEmulButton";
            this._writeEmulButton.Size = new System.Drawing.Size(121, 33);
            this._writeEmulButton.TabIndex = 77;
            this._writeEmulButton.Text = "Записать эмуляцию ";
            this._writeEmulButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._writeEmulButton.UseVisualStyleBackColor = false;
            this._writeEmulButton.CheckedChanged += new System.EventHandler(this._writeEmulButton_CheckedChanged);
            // 
            // label34
            // 
            this.label34.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(246, 492);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(71, 13);
            this.label34.TabIndex = 74;
            this.label34.Text = "(мин:сек,мс)";
            // 
            // _inputSignalsGroupBox
            // 
            this._inputSignalsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._inputSignalsGroupBox.Controls.Add(this._saveSceneButton);
            this._inputSignalsGroupBox.Controls.Add(this._sceneTimeTB);
            this._inputSignalsGroupBox.Controls.Add(this._sceneTimeLabel);
            this._inputSignalsGroupBox.Controls.Add(this._relaysGroupBox);
            this._inputSignalsGroupBox.Controls.Add(this._stopSceneButton);
            this._inputSignalsGroupBox.Controls.Add(this._showSceneParamButton);
            this._inputSignalsGroupBox.Controls.Add(this._deleteSceneButton);
            this._inputSignalsGroupBox.Controls.Add(this._startSceneButton);
            this._inputSignalsGroupBox.Controls.Add(this._scenesLabel);
            this._inputSignalsGroupBox.Controls.Add(this._sceneComboBox);
            this._inputSignalsGroupBox.Controls.Add(this._addSceneEmulButton);
            this._inputSignalsGroupBox.Controls.Add(this._diskretsGroupBox);
            this._inputSignalsGroupBox.Controls.Add(this._currentsGroupBox);
            this._inputSignalsGroupBox.Controls.Add(this._voltageGroupBox);
            this._inputSignalsGroupBox.Location = new System.Drawing.Point(6, 3);
            this._inputSignalsGroupBox.Name = "_inputSignalsGroupBox";
            this._inputSignalsGroupBox.Size = new System.Drawing.Size(697, 475);
            this._inputSignalsGroupBox.TabIndex = 78;
            this._inputSignalsGroupBox.TabStop = false;
            this._inputSignalsGroupBox.Text = "Входные сигналы";
            this._inputSignalsGroupBox.TextChanged += new System.EventHandler(this._time_TextChanged);
            // 
            // _saveSceneButton
            // 
            this._saveSceneButton.Location = new System.Drawing.Point(195, 388);
            this._saveSceneButton.Name = "_saveSceneButton";
            this._saveSceneButton.Size = new System.Drawing.Size(166, 23);
            this._saveSceneButton.TabIndex = 207;
            this._saveSceneButton.Text = "Сохранить сценарий";
            this._saveSceneButton.UseVisualStyleBackColor = true;
            this._saveSceneButton.Visible = false;
            this._saveSceneButton.Click += new System.EventHandler(this._saveSceneButton_Click);
            // 
            // _sceneTimeTB
            // 
            this._sceneTimeTB.Location = new System.Drawing.Point(68, 390);
            this._sceneTimeTB.Name = "_sceneTimeTB";
            this._sceneTimeTB.Size = new System.Drawing.Size(121, 20);
            this._sceneTimeTB.TabIndex = 206;
            this._sceneTimeTB.Visible = false;
            // 
            // _sceneTimeLabel
            // 
            this._sceneTimeLabel.AutoSize = true;
            this._sceneTimeLabel.Location = new System.Drawing.Point(6, 393);
            this._sceneTimeLabel.Name = "_sceneTimeLabel";
            this._sceneTimeLabel.Size = new System.Drawing.Size(40, 13);
            this._sceneTimeLabel.TabIndex = 205;
            this._sceneTimeLabel.Text = "Время";
            this._sceneTimeLabel.Visible = false;
            // 
            // _relaysGroupBox
            // 
            this._relaysGroupBox.Controls.Add(this._relaysPanel);
            this._relaysGroupBox.Location = new System.Drawing.Point(537, 15);
            this._relaysGroupBox.Name = "_relaysGroupBox";
            this._relaysGroupBox.Size = new System.Drawing.Size(152, 457);
            this._relaysGroupBox.TabIndex = 66;
            this._relaysGroupBox.TabStop = false;
            this._relaysGroupBox.Text = "Реле";
            // 
            // _relaysPanel
            // 
            this._relaysPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._relaysPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F);
            this._relaysPanel.Location = new System.Drawing.Point(3, 16);
            this._relaysPanel.Name = "_relaysPanel";
            this._relaysPanel.Size = new System.Drawing.Size(146, 435);
            this._relaysPanel.TabIndex = 42;
            // 
            // _stopSceneButton
            // 
            this._stopSceneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._stopSceneButton.Enabled = false;
            this._stopSceneButton.Location = new System.Drawing.Point(285, 446);
            this._stopSceneButton.Name = "_stopSceneButton";
            this._stopSceneButton.Size = new System.Drawing.Size(76, 23);
            this._stopSceneButton.TabIndex = 204;
            this._stopSceneButton.Text = "Стоп";
            this._stopSceneButton.UseVisualStyleBackColor = true;
            this._stopSceneButton.Visible = false;
            this._stopSceneButton.Click += new System.EventHandler(this._stopSceneButton_Click);
            // 
            // _showSceneParamButton
            // 
            this._showSceneParamButton.Location = new System.Drawing.Point(195, 359);
            this._showSceneParamButton.Name = "_showSceneParamButton";
            this._showSceneParamButton.Size = new System.Drawing.Size(166, 23);
            this._showSceneParamButton.TabIndex = 203;
            this._showSceneParamButton.Text = "Посмотреть сценарий";
            this._showSceneParamButton.UseVisualStyleBackColor = true;
            this._showSceneParamButton.Visible = false;
            this._showSceneParamButton.Click += new System.EventHandler(this._showSceneParamButton_Click);
            // 
            // _deleteSceneButton
            // 
            this._deleteSceneButton.Location = new System.Drawing.Point(195, 417);
            this._deleteSceneButton.Name = "_deleteSceneButton";
            this._deleteSceneButton.Size = new System.Drawing.Size(166, 23);
            this._deleteSceneButton.TabIndex = 202;
            this._deleteSceneButton.Text = "Удалить сценарий";
            this._deleteSceneButton.UseVisualStyleBackColor = true;
            this._deleteSceneButton.Visible = false;
            this._deleteSceneButton.Click += new System.EventHandler(this._deleteSceneButton_Click);
            // 
            // _startSceneButton
            // 
            this._startSceneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._startSceneButton.Enabled = false;
            this._startSceneButton.Location = new System.Drawing.Point(195, 446);
            this._startSceneButton.Name = "_startSceneButton";
            this._startSceneButton.Size = new System.Drawing.Size(74, 23);
            this._startSceneButton.TabIndex = 201;
            this._startSceneButton.Text = "Старт";
            this._startSceneButton.UseVisualStyleBackColor = true;
            this._startSceneButton.Visible = false;
            this._startSceneButton.Click += new System.EventHandler(this._startSceneButton_Click);
            // 
            // _scenesLabel
            // 
            this._scenesLabel.AutoSize = true;
            this._scenesLabel.Location = new System.Drawing.Point(6, 363);
            this._scenesLabel.Name = "_scenesLabel";
            this._scenesLabel.Size = new System.Drawing.Size(56, 13);
            this._scenesLabel.TabIndex = 200;
            this._scenesLabel.Text = "Сценарий";
            this._scenesLabel.Visible = false;
            // 
            // _sceneComboBox
            // 
            this._sceneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._sceneComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._sceneComboBox.FormattingEnabled = true;
            this._sceneComboBox.Location = new System.Drawing.Point(68, 360);
            this._sceneComboBox.Name = "_sceneComboBox";
            this._sceneComboBox.Size = new System.Drawing.Size(121, 21);
            this._sceneComboBox.TabIndex = 199;
            this._sceneComboBox.Visible = false;
            this._sceneComboBox.SelectedIndexChanged += new System.EventHandler(this._sceneComboBox_SelectedIndexChanged);
            // 
            // _addSceneEmulButton
            // 
            this._addSceneEmulButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._addSceneEmulButton.Location = new System.Drawing.Point(6, 446);
            this._addSceneEmulButton.Name = "_addSceneEmulButton";
            this._addSceneEmulButton.Size = new System.Drawing.Size(122, 23);
            this._addSceneEmulButton.TabIndex = 88;
            this._addSceneEmulButton.Text = "Добавить сценарий";
            this._addSceneEmulButton.UseVisualStyleBackColor = true;
            this._addSceneEmulButton.Click += new System.EventHandler(this._addSceneEmulButton_Click);
            // 
            // _diskretsGroupBox
            // 
            this._diskretsGroupBox.Controls.Add(this._discretsPanel);
            this._diskretsGroupBox.Location = new System.Drawing.Point(379, 15);
            this._diskretsGroupBox.Name = "_diskretsGroupBox";
            this._diskretsGroupBox.Size = new System.Drawing.Size(152, 457);
            this._diskretsGroupBox.TabIndex = 65;
            this._diskretsGroupBox.TabStop = false;
            this._diskretsGroupBox.Text = "Дискреты";
            // 
            // _discretsPanel
            // 
            this._discretsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._discretsPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F);
            this._discretsPanel.Location = new System.Drawing.Point(3, 16);
            this._discretsPanel.Name = "_discretsPanel";
            this._discretsPanel.Size = new System.Drawing.Size(146, 435);
            this._discretsPanel.TabIndex = 42;
            // 
            // _currentsGroupBox
            // 
            this._currentsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._currentsGroupBox.AutoSize = true;
            this._currentsGroupBox.Controls.Add(this._currentPanel);
            this._currentsGroupBox.Location = new System.Drawing.Point(6, 15);
            this._currentsGroupBox.Name = "_currentsGroupBox";
            this._currentsGroupBox.Size = new System.Drawing.Size(367, 128);
            this._currentsGroupBox.TabIndex = 198;
            this._currentsGroupBox.TabStop = false;
            this._currentsGroupBox.Text = "Токи";
            // 
            // _currentPanel
            // 
            this._currentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._currentPanel.Location = new System.Drawing.Point(3, 16);
            this._currentPanel.Name = "_currentPanel";
            this._currentPanel.Size = new System.Drawing.Size(361, 109);
            this._currentPanel.TabIndex = 0;
            // 
            // _voltageGroupBox
            // 
            this._voltageGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._voltageGroupBox.AutoSize = true;
            this._voltageGroupBox.Controls.Add(this._voltagePanel);
            this._voltageGroupBox.Location = new System.Drawing.Point(6, 146);
            this._voltageGroupBox.Name = "_voltageGroupBox";
            this._voltageGroupBox.Size = new System.Drawing.Size(367, 130);
            this._voltageGroupBox.TabIndex = 197;
            this._voltageGroupBox.TabStop = false;
            this._voltageGroupBox.Text = "Напряжения";
            // 
            // _voltagePanel
            // 
            this._voltagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._voltagePanel.Location = new System.Drawing.Point(3, 16);
            this._voltagePanel.Name = "_voltagePanel";
            this._voltagePanel.Size = new System.Drawing.Size(361, 111);
            this._voltagePanel.TabIndex = 0;
            // 
            // _time
            // 
            this._time.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._time.AutoSize = true;
            this._time.Location = new System.Drawing.Point(344, 494);
            this._time.Name = "_time";
            this._time.Size = new System.Drawing.Size(0, 13);
            this._time.TabIndex = 79;
            this._time.TextChanged += new System.EventHandler(this._time_TextChanged);
            // 
            // _labelStatus
            // 
            this._labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._labelStatus.AutoSize = true;
            this._labelStatus.Location = new System.Drawing.Point(32, 569);
            this._labelStatus.Name = "_labelStatus";
            this._labelStatus.Size = new System.Drawing.Size(136, 13);
            this._labelStatus.TabIndex = 81;
            this._labelStatus.Text = "Нет связи с устройством";
            // 
            // _kvitButton
            // 
            this._kvitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._kvitButton.Location = new System.Drawing.Point(288, 525);
            this._kvitButton.Name = "_kvitButton";
            this._kvitButton.Size = new System.Drawing.Size(130, 33);
            this._kvitButton.TabIndex = 82;
            this._kvitButton.Text = "Квитировать";
            this._kvitButton.UseVisualStyleBackColor = true;
            this._kvitButton.Click += new System.EventHandler(this._kvit_Click);
            // 
            // _exitEmulationCheckBox
            // 
            this._exitEmulationCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._exitEmulationCheckBox.AutoSize = true;
            this._exitEmulationCheckBox.Location = new System.Drawing.Point(116, 507);
            this._exitEmulationCheckBox.Name = "_exitEmulationCheckBox";
            this._exitEmulationCheckBox.Size = new System.Drawing.Size(201, 17);
            this._exitEmulationCheckBox.TabIndex = 83;
            this._exitEmulationCheckBox.Text = "Не выходить из режима эмуляции";
            this._exitEmulationCheckBox.UseVisualStyleBackColor = true;
            this._exitEmulationCheckBox.CheckedChanged += new System.EventHandler(this._exitEmulation_CheckedChanged);
            // 
            // _loadFromXmlButton
            // 
            this._loadFromXmlButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._loadFromXmlButton.Location = new System.Drawing.Point(560, 525);
            this._loadFromXmlButton.Name = "_loadFromXmlButton";
            this._loadFromXmlButton.Size = new System.Drawing.Size(130, 33);
            this._loadFromXmlButton.TabIndex = 87;
            this._loadFromXmlButton.Text = "Загрузить эмуляцию";
            this._loadFromXmlButton.UseVisualStyleBackColor = true;
            this._loadFromXmlButton.Click += new System.EventHandler(this._loadFromXmlBtn_Click);
            // 
            // _saveToXmlButton
            // 
            this._saveToXmlButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._saveToXmlButton.Location = new System.Drawing.Point(424, 525);
            this._saveToXmlButton.Name = "_saveToXmlButton";
            this._saveToXmlButton.Size = new System.Drawing.Size(130, 33);
            this._saveToXmlButton.TabIndex = 86;
            this._saveToXmlButton.Text = "Сохранить эмуляцию";
            this._saveToXmlButton.UseVisualStyleBackColor = true;
            this._saveToXmlButton.Click += new System.EventHandler(this._saveToXmlButton_Click);
            // 
            // _statusLedControl
            // 
            this._statusLedControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._statusLedControl.Location = new System.Drawing.Point(13, 569);
            this._statusLedControl.Name = "_statusLedControl";
            this._statusLedControl.Size = new System.Drawing.Size(13, 13);
            this._statusLedControl.State = SYREDOR.Forms.LedState.Off;
            this._statusLedControl.TabIndex = 80;
            // 
            // EmulationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1032, 587);
            this.Controls.Add(this._loadFromXmlButton);
            this.Controls.Add(this._saveToXmlButton);
            this.Controls.Add(this._exitEmulationCheckBox);
            this.Controls.Add(this._kvitButton);
            this.Controls.Add(this._labelStatus);
            this.Controls.Add(this._statusLedControl);
            this.Controls.Add(this._time);
            this.Controls.Add(this._inputSignalsGroupBox);
            this.Controls.Add(this.label34);
            this.Controls.Add(this._writeEmulButton);
            this.Controls.Add(this.label33);
            this.Controls.Add(this._getTimeGroupBox);
            this.Controls.Add(this._stepNumeric);
            this.Controls.Add(this._readEmulButton);
            this.Controls.Add(this.label31);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "EmulationForm";
            this.Text = "EmulationForm";
            this.Activated += new System.EventHandler(this.EmulationForm_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EmulationForm_FormClosed);
            this.Load += new System.EventHandler(this.EmulationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._stepNumeric)).EndInit();
            this._getTimeGroupBox.ResumeLayout(false);
            this._getTimeGroupBox.PerformLayout();
            this._diskretsTimeGroupBox.ResumeLayout(false);
            this._voltageTimeGroupBox.ResumeLayout(false);
            this._currentsTimeGroupBox.ResumeLayout(false);
            this._inputSignalsGroupBox.ResumeLayout(false);
            this._inputSignalsGroupBox.PerformLayout();
            this._relaysGroupBox.ResumeLayout(false);
            this._diskretsGroupBox.ResumeLayout(false);
            this._currentsGroupBox.ResumeLayout(false);
            this._voltageGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
