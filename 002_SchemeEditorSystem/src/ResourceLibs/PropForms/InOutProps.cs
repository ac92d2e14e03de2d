/*
 * Shows and edits the properties of one scheme block whose kind, held in
 * PropFormDescriptor.TypeElem, is "in", "out", "journal" or "journalA"; the signal choices depend
 * on the device name and firmware version. When the form is shown, BlockAndProp reads the block
 * name and userData, ChooseList builds _typeList through InitInList, InitOutList or
 * InitJournalList and fills comboBoxType, and CorrectTypeIndex turns the stored inOutType back
 * into a list position. Ok_Click writes the name and inOutType back. For devices with keyed signal
 * dictionaries, inOutType holds the dictionary key rather than the position. Journal captions are
 * kept per Device in PropFormsStrings.JournalDictionary and AlarmDictionary. CheckBlockList fills
 * the same lists without showing the form and reports whether a stored input block still matches
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.DevicesTypes.DZHModfications.MR901Modifications;
using SYREDOR.Devices.DevicesTypes.DZHModfications.MR902Modifications;
using SYREDOR.Forms.Structures;
using SYREDOR.Interfaces;
using SchemeEditorSystem.managers;
using Unicon.Common.Connection;

namespace SchemeEditorSystem.ResourceLibs.PropForms
{
    /// <summary>
    /// Property dialog for one block, built on PropForm, whose PropFormDescriptor and okClicked
    /// carry the edited block in and the result out. The dialog changes the descriptor in place, so
    /// the caller reads name and userData from it after Close; Cancel puts back the values it saved
    /// on open.
    /// </summary>
    public class InOutProps : PropForm
    {
        #region [Private fields]

        /// <summary>
        /// Signal names currently offered in comboBoxType. For most devices the selected position
        /// in this list is what gets stored as inOutType. Several builders return lists held by
        /// PropFormsStrings, so this field may refer to a shared list.
        /// </summary>
        private List<string> _typeList;
        /// <summary>
        /// Base (database) index taken from userData "baseNum" and used as the baseNum argument of
        /// InitInList. CheckBaseIndex may reset it to 0, and Cancel writes it back to userData.
        /// </summary>
        private int _preIndBase;
        /// <summary>
        /// Stored inOutType read on open; it is passed to CorrectTypeIndex and then updated by
        /// comboBoxType_SelectedIndexChanged while the caption box is visible.
        /// </summary>
        private int _preIndType;
        /// <summary>
        /// Block name as it was on open. textName_TextChanged overwrites the descriptor name on
        /// every keystroke, so Cancel needs this copy to restore it.
        /// </summary>
        private string _preName;
        /// <summary>
        /// Latin device key that every device switch in this class matches on. Some Cyrillic
        /// spellings, such as "МР761ОБР", pass through GetEnDevName unchanged and are matched
        /// separately.
        /// </summary>
        private string _deviceName = string.Empty;
        private string _preSign;
        /// <summary>
        /// Firmware version as a double. It stays 0 with the name-only constructor, so every case
        /// gated by a minimum version (for example ("MR771", &gt;= 1.04)) fails for such a form.
        /// </summary>
        private double _deviceVers;
        /// <summary>
        /// Device the block belongs to. It is null with the name-only constructor. It is the key
        /// for the per-device caption lists and the source of Info and plant data for the keyed
        /// signal dictionaries.
        /// </summary>
        private readonly Device _deviceObj;
        /// <summary>
        /// Set by textBox_PreviewKeyDown when a Ctrl editing shortcut is pressed, so that the next
        /// KeyPress skips character validation once.
        /// </summary>
        private bool _comandFlag;
        private System.ComponentModel.IContainer components = null;
        #endregion [Private fields]

        #region [GUI]
        private Label label1;
        private TextBox TypeBox;
        private Button Ok;
        private Label label3;
        private TextBox textName;
        private Label labelSignal;
        private ComboBox comboBoxType;
        private ComboBox baseComboBox;
        private Label _baseLabel;
        private Button Cancel;
        private MaskedTextBox captionOfSygnal;
        private Label captionLabel;
        #endregion [GUI]

        #region [Ctor's]
        /// <summary>
        /// Form built from a device name only: there is no Device object, the version stays 0 and
        /// journal captions are unavailable.
        /// </summary>
        public InOutProps(string deviceName)
        {
            this.InitializeComponent();
            this._deviceName = deviceName;
            this._typeList = new List<string>();
        }

        /// <summary>
        /// Form built from a device: the name comes from DeviceType, and the version comes from
        /// Info.VersionDouble.
        /// </summary>
        public InOutProps(Device deviceObj)
        {
            this.InitializeComponent();
            this._deviceObj = deviceObj;
            // An empty DeviceType falls back to the node's display name converted by GetEnDevName,
            // for example "МР801 (в.3.xx)" becomes "MR801".
            this._deviceName = string.IsNullOrEmpty(deviceObj.DeviceType) ? this.GetEnDevName(((INodeView)deviceObj).NodeName) : deviceObj.DeviceType;
            this._deviceVers = this._deviceObj.Info.VersionDouble;
            this._typeList = new List<string>();
        }
        #endregion [Ctor's]
        /// <summary>
        /// Maps Cyrillic display names, including variants with a version suffix, to the Latin keys
        /// used elsewhere in this class; "МР741" maps to "TZL". Any other name is returned
        /// unchanged, which is why some switches below also list the Cyrillic spelling.
        /// </summary>
        private string GetEnDevName(string ruName)
        {
            switch (ruName)
            {
                case "МР600":
                    return "MR600";
                case "МР761":
                    return "MR761";
                case "МР762":
                    return "MR762";
                case "МР763":
                    return "MR763";
                case "МР801":
                case "МР801 (до в.2.08)":
                case "МР801 (в.3.xx)":
                    return "MR801";
                case "МР801двг":
                    return "MR801DVG";
                case "МР801дзл":
                    return "MR801LDP";
                case "МР901 (в.3.xx)":
                case "МР901 (до в.2.13)":
                    return "MR901";
                case "МР902 (в.3.xx)":
                case "МР902 (до в.2.13)":
                    return "MR902";
                case "МР771":
                    return "MR771";
                case "МР5":
                    return "MR5";
                case "МР741":
                    return "TZL";
            }
            // Unlisted names pass through as they are, so a Latin name already in use comes back
            // the same.
            return ruName;
        }

        //инициализация комбобокса "База"
        private string[] BaseStrings
        {
            // The order of these entries matters: the index the user picks becomes baseNum and is
            // passed straight to InitInList as its base selector. For example, MR761 at version
            // 3.05 gets five bases, and index 4 selects the GOOSE list.
            get
            {
                // Cases that break fall through to the tail below. For example, MR761 at 2.00
                // matches neither range and gets the three-entry default, as do MR801DVG, TZL and
                // MR801 below 3.
                switch (this._deviceName)
                {
                    case "MR5":
                        return new[] { "База данных 1", "База данных 2" };
                    case "MR761":
                    case "MR762":
                        // From 2.01 up to but not including 3.03 the base Управления is offered;
                        // from 3.03 on, the GOOSE base is added as a fifth entry.
                        if (this._deviceVers >= 2.01 && this._deviceVers < 3.03) return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления" };
                        if (this._deviceVers >= 3.03) return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления", "Входных GOOSE" };
                        break;
                    case "MR763":
                        if (this._deviceVers >= 2.01 && this._deviceVers < 3.03) return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления" };
                        if (this._deviceVers >= 3.03) return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления", "Входных GOOSE" };
                        break;
                    case "MR771":
                        if (this._deviceVers >= 1.02 && this._deviceVers < 1.07) return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления" };
                        if (this._deviceVers >= 1.07) return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления", "Входных GOOSE" };
                        break;
                    case "MR801":
                        if (this._deviceVers >= 3)
                            return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления", "Входных GOOSE" };
                        break;
                    case "MR801DVG":
                        break;
                    case "MR801LDP":
                        return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления", "Входных GOOSE" };
                    case "MR901":
                    case "MR902":
                        if (this._deviceVers >= 3)
                            return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления", "Входных GOOSE" };
                        break;
                    case "MR761OBR":
                        break;
                    case "МР761ОБР":
                        // The Cyrillic OBR name below version 3 offers only two bases; at 3 and
                        // above it breaks and reaches the OBR check after the switch.
                        if (this._deviceVers < 3) return new[] { "Битовых величин", "Неисправностей" };
                        break;
                    case "TZL":
                        break;
                    case "MR741":
                        if (this._deviceVers >= 3.09) return new[] { "Битовых величин", "Неисправностей", "Параметров", "Управления", "Входных GOOSE" };
                        break;
                    // Any device name not listed above, including Cyrillic names that GetEnDevName
                    // did not convert, gets the same three bases.
                    default:
                        return new[] { "Битовых величин", "Неисправностей", "Параметров" };
                }
                // Either spelling of OBR at version 3 or above gets four bases without Управления,
                // so index 3 there is the GOOSE base.
                if ((this._deviceName == "MR761OBR" || this._deviceName == "МР761ОБР") && this._deviceVers >= 3)
                    return new[] { "Битовых величин", "Неисправностей", "Параметров", "Входных GOOSE" };
                return new[] { "Битовых величин", "Неисправностей", "Параметров" };
            }
        }

        #region [Event Handlers]

        /// <summary>
        /// Commits the dialog. It first stores the plain combo position, then replaces it with a
        /// dictionary key where the device keys its signals. Journal blocks of caption-capable
        /// devices take a separate path, and in every case the dialog closes with okClicked set.
        /// </summary>
        private void Ok_Click(object sender, EventArgs e)
        {
            // Default inOutType is the selected position. The device branches below overwrite it
            // when the stored value must be a dictionary key instead.
            PropFormDescriptor.userData["inOutType"] = this.comboBoxType.SelectedIndex.ToString(CultureInfo.InvariantCulture);
            // This device and version set matches the one for which InitJournalOutput shows the
            // caption box, so caption editing is saved only where it was offered.
            switch ((this._deviceName, this._deviceVers))
            {
                case ("MR801LDP", _):
                case ("MR761OBR", _):
                case ("МР761ОБР", _):
                case ("MR771", >= 1.04):
                case ("MR761", >= 3):
                case ("MR762", >= 3):
                case ("MR763", >= 3):
                case ("MR741", >= 3.09):
                case ("MR801", >= 3):
                case ("MR901", >= 3):
                case ("MR902", >= 3):
                    // The caption path needs a Device object, because captions are stored per
                    // device, and a journal kind. Input and output blocks of these devices
                    // continue below.
                    if (this._deviceObj != null && (PropFormDescriptor.TypeElem == "journal" || PropFormDescriptor.TypeElem == "journalA"))
                    {
                        this.SavePropJaJs();
                        this.okClicked = true;
                        this.Close();
                        return;
                    }
                    break;
            }
            
            
            // Name format is "text[ signal]". CheckInput later splits on '[' and ']' to recover
            // the signal, so both brackets must stay.
            PropFormDescriptor.name = this.textName.Text + "[ " + this._typeList[this.comboBoxType.SelectedIndex] + "]";

            //сохранение номера типа
            if (PropFormDescriptor.TypeElem == "in")
            {
                // Only input blocks that already carry baseNum have a base selector; other input
                // blocks keep the plain position as inOutType.
                if (PropFormDescriptor.userData.ContainsKey("baseNum"))
                {
                    int typeEl = this.baseComboBox.SelectedIndex;
                    PropFormDescriptor.userData["baseNum"] = typeEl.ToString(CultureInfo.InvariantCulture);
                    // The chosen base decides which dictionary turns the selected text into a key.
                    // Bases that are not listed keep the position.
                    switch (typeEl)
                    {
                        case 0:
                            {
                                string value = string.Empty;
                                int key = 0;
                                // Each branch looks up the key whose text equals the selected
                                // item. CorrectTypeIndex does the reverse lookup with the same
                                // dictionary and arguments, and the two must stay in step so that
                                // a saved key reopens at the same entry. For example, a text at
                                // position 5 with key 37 is stored as "37" and reopens at 5.
                                switch ((this._deviceName, _deviceVers))
                                {
                                    //Сборка имени новымми данными
                                    case ("MR771", >= 1.14):
                                    // Devices using the shared universal signal table. The name
                                    // takes its text from the table's value list by position, and
                                    // the key lookup compares trimmed texts.
                                    case ("MR761", >= 3.09):
                                    case ("MR762", >= 3.09):
                                    case ("MR761OBR", >= 3.1):
                                    case ("MR741", >= 3.09):
                                        try
                                        {
                                            // If the lookup finds no matching text, First throws.
                                            // The catch shows a message and the dialog still
                                            // closes with whatever was written before the failure.
                                            List<string> baseComboSignals = PropFormsStrings.MRUniversalSignals.Values.ToList();//расшифровка сигналов
                                            this.PropFormDescriptor.name = this.textName.Text + "[ " + baseComboSignals[this.comboBoxType.SelectedIndex] + " ]";
                                            value = this.comboBoxType.SelectedItem.ToString().Trim();
                                            key = PropFormsStrings.MRUniversalSignals.First(d => d.Value.Trim().Equals(value)).Key;
                                            PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception)
                                        {
                                            MessageBox.Show("Не найден элемент в словаре, ошибка при формировании списка!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    // MR901 from 2.1 up to 3 keys its bit signals by the
                                    // dictionary built from the device's plant.
                                    case ("MR901" or "МР901", >= 2.1 and < 3):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        key = PropFormsStrings.MR901SignalsBig(this._deviceObj.Info.Plant).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case ("MR901" or "МР901", >= 3):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        // The version 3 MR901 dictionary takes both Info and
                                        // DevicePlant; CorrectTypeIndex passes the same pair.
                                        key = PropFormsStrings.Mr901NewSignals(this._deviceObj.Info, this._deviceObj.DevicePlant).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case ("MR902" or "МР902", >= 2.1 and < 3):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        key = PropFormsStrings.MR902SignalsBig(_deviceObj.Info.Plant).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case ("MR902" or "МР902", >= 3):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        key = PropFormsStrings.Mr902NewSignals(this._deviceObj.Info).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case ("MR801" or "МР801", >= 3):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        // The version is converted from the Info.Version string
                                        // here and in CorrectTypeIndex, not taken from
                                        // VersionDouble, so both sides build the same dictionary.
                                        key = PropFormsStrings.MR801BitSignals(this._deviceObj.Info.Plant, Common.VersionConverter(this._deviceObj.Info.Version)).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                    case ("MR761OBR" or "МР761ОБР", >= 3 and < 3.1):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        key = PropFormsStrings.MR761OBRNewBits(this._deviceObj.Info.Plant).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                    // Занесение в словарь типа сигнала
                                    case ("MR5", >= 70.2 and < 73):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        key = PropFormsStrings.Mr5SygnalsV70(this._deviceVers).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                    // MR801LDP keys its bit signals for any version, using the
                                    // dictionary built from Info.
                                    case ("MR801LDP", _):
                                        value = this.comboBoxType.SelectedItem.ToString();
                                        key = PropFormsStrings.MR801LDPBitSignals(this._deviceObj.Info).First(d => d.Value.Equals(value)).Key;
                                        PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                                        break;
                                }
                                
                            }
                            break;
                        // Base 2 of MR901, at any version, is keyed by the DZHParams dictionary.
                        case 2:
                            if (this._deviceName == "MR901" || this._deviceName == "МР901")
                            {
                                string value = this.comboBoxType.SelectedItem.ToString();
                                int key = PropFormsStrings.DZHParams.First(d => d.Value.Equals(value)).Key;
                                PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                            }
                            break;
                        // Base 3 of MR901 and MR902 from version 3 uses the shared control-signal
                        // dictionary for both devices.
                        case 3:
                            if ((this._deviceName == "MR901" || this._deviceName == "МР901") && this._deviceVers >= 3)
                            {
                                string value = this.comboBoxType.SelectedItem.ToString();
                                int key = PropFormsStrings.MR90xControlSignalsNEW().First(d => d.Value.Equals(value)).Key;
                                PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                            }
                            if ((this._deviceName == "MR902" || this._deviceName == "МР902") && this._deviceVers >= 3)
                            {
                                string value = this.comboBoxType.SelectedItem.ToString();
                                int key = PropFormsStrings.MR90xControlSignalsNEW().First(d => d.Value.Equals(value)).Key;
                                PropFormDescriptor.userData["inOutType"] = key.ToString(CultureInfo.InvariantCulture);
                            }
                            break;
                    }
                }
            }
            else if (PropFormDescriptor.TypeElem == "out")
            {
                // Output blocks of these versions rename the block from the MRSSLList entry at the
                // selected position. A failure is ignored and leaves the name set above.
                switch ((this._deviceName, this._deviceVers))
                {
                    case ("MR771", >= 1.14):
                    case ("MR761", >= 3.09):
                    case ("MR762", >= 3.09):
                    case ("MR761OBR", >= 3.1):
                    case ("MR741", >= 3.09):
                        try
                        {
                            this.PropFormDescriptor.name = this.textName.Text + "[ " + PropFormsStrings.MRSSLList[this.comboBoxType.SelectedIndex] + "]";
                        }
                        catch (Exception) { }
                        break;
                }
            }

            // okClicked tells the caller to take the edited descriptor; Cancel_Click sets it
            // false.
            this.okClicked = true;
            this.Close();
        }
        /// <summary>
        /// Saves an edited journal caption. The text is padded with spaces to 20 characters,
        /// matching the 20-position mask of captionOfSygnal, and it replaces the entry at the
        /// selected position in the device's journal or alarm list. For example, a 4-character
        /// caption gets 16 spaces. The padded text is also stored in userData "sign", and
        /// BlockAndProp writes it back into the list the next time the form opens.
        /// </summary>
        private void SavePropJaJs()
        {
            PropFormDescriptor.name = this.textName.Text + "[ " + this.captionOfSygnal.Text + "]";
            string sygnal = this.captionOfSygnal.Text;
            if (sygnal.Length < 20)
            {
                int count = 20 - sygnal.Length;
                for(int i = 0; i < count; i++)
                {
                    sygnal += " ";
                }
            }
            int selectedIndex = this.comboBoxType.SelectedIndex;
            if (PropFormDescriptor.TypeElem == "journal")
            {
                List<string> list = PropFormsStrings.JournalDictionary[this._deviceObj];
                // Insert followed by RemoveAt(index + 1) removes the old entry that the insert
                // shifted right, so the list keeps its length with the new caption at the selected
                // index.
                list.Insert(selectedIndex, sygnal);
                list.RemoveAt(selectedIndex + 1);
                PropFormsStrings.JournalDictionary[this._deviceObj][selectedIndex] = sygnal;
            }
            else
            {
                List<string> list = PropFormsStrings.AlarmDictionary[this._deviceObj];
                list.Insert(selectedIndex, sygnal);
                list.RemoveAt(selectedIndex + 1);
                PropFormsStrings.AlarmDictionary[this._deviceObj][selectedIndex] = sygnal;
            }
            // The padded caption goes into the block's own data so it travels with the scheme.
            PropFormDescriptor.userData["sign"] = sygnal;
        }
        #endregion [Event Handlers]

        #region [Public methods]
        /// <summary>
        /// Returns the keyed bit-signal dictionary for the devices whose input signals are stored
        /// by key; any other name gets a new empty dictionary. The version is passed through only
        /// for MR801.
        /// </summary>
        public static Dictionary<int, string> InitDictionary(string deviceName, string devicePlant, double deviceVersion)
        {
            switch (deviceName)
            {
                case "MR901":
                case "МР901":
                    return PropFormsStrings.MR901SignalsBig(devicePlant);
                case "MR902":
                case "МР902":
                    return PropFormsStrings.MR902SignalsBig(devicePlant);
                case "MR761OBR":
                case "МР761ОБР":
                    return PropFormsStrings.MR761OBRNewBits(devicePlant);
                case "MR801":
                case "МР801":
                    return PropFormsStrings.MR801BitSignals(devicePlant, deviceVersion);
                   
            }
            return new Dictionary<int, string>();
        }
        /// <summary>
        /// Same selection driven by DeviceInfo, taking the plant and VersionDouble from it, with
        /// MR801LDP added.
        /// </summary>
        public static Dictionary<int, string> InitDictionary(DeviceInfo deviceInfo)
        {
            switch (deviceInfo.Name)
            {
                case "MR901":
                case "МР901":
                    return PropFormsStrings.MR901SignalsBig(deviceInfo.Plant);
                case "MR902":
                case "МР902":
                    return PropFormsStrings.MR902SignalsBig(deviceInfo.Plant);
                case "MR761OBR":
                case "МР761ОБР":
                    return PropFormsStrings.MR761OBRNewBits(deviceInfo.Plant);
                case "MR801":
                case "МР801":
                    return PropFormsStrings.MR801BitSignals(deviceInfo.Plant, deviceInfo.VersionDouble);
                case "MR801LDP":
                    return PropFormsStrings.MR801LDPBitSignals(deviceInfo);

            }
            return new Dictionary<int, string>();
        }


        /// <summary>
        /// Selects the list of input signal names for a device, base index and version. Within each
        /// tuple switch the first matching case wins, so narrower version ranges must come before
        /// wider ones. Cases that find no base break out to a new empty list at the end. Many
        /// branches return lists held in PropFormsStrings rather than copies built here.
        /// </summary>
        public static List<string> InitInList(string device, int baseNum = 0, double deviceVersion = 1, string devicePlant = "", DeviceInfo deviceInfo = null)
        {
            List<string> devCls = new List<string>();
            switch (device)
            {
                case "МР5":
                case "MR5":
                    // MR5 is picked by version band, and baseNum 0 against any other value chooses
                    // between the first and second base. For example, 72.0 with base 0 gives the
                    // values of Mr5SygnalsV70(72.0), and with base 1 it gives Mr5SignalsBase2V70.
                    if (deviceVersion >= 50 && deviceVersion < 55)
                    {
                        if (baseNum == 0)
                            return PropFormsStrings.Mr5SignalsV50(deviceVersion).Values.ToList();
                        return PropFormsStrings.Mr5SignalsBase2V50(deviceVersion).Values.ToList();
                    }
                    else if (deviceVersion >= 55 && deviceVersion < 60)
                    {
                        if (baseNum == 0)
                            return PropFormsStrings.Mr5SignalsBase1V55;
                        return PropFormsStrings.Mr5SignalsBase2V55;
                    }
                    else if (deviceVersion >= 60 && deviceVersion < 70)
                    {
                        if (baseNum == 0)
                            return PropFormsStrings.Mr5SignalsV60;
                        return PropFormsStrings.Mr5SignalsBase2V60;
                    }
                    else if (deviceVersion >= 70 && deviceVersion < 73)
                    {
                        if (baseNum == 0)
                            return PropFormsStrings.Mr5SygnalsV70(deviceVersion).Values.ToList();
                        return PropFormsStrings.Mr5SignalsBase2V70;
                    }
                    else if (deviceVersion >= 73 && deviceVersion < 75)
                    {
                        if (baseNum == 0)
                            return PropFormsStrings.Mr5SygnalsV73;
                        return PropFormsStrings.Mr5SignalsBase2V73;
                    }
                    else
                    {
                        if (baseNum == 0)
                            return deviceVersion > 75 ? PropFormsStrings.Mr5SignalsBase1V75_01 : PropFormsStrings.Mr5SignalsBase1V75;
                        else
                        {
                            // The shared DeviceVersion is set before the second-base list is read.
                            PropFormsStrings.DeviceVersion = deviceVersion;
                            return PropFormsStrings.Mr5SignalsBase2V75;
                        }
                    }
                case "MR550":
                    return PropFormsStrings.Mr550Signals;
                case "MR500":
                    return PropFormsStrings.MR500Signals;
                case "MR700":
                    return PropFormsStrings.MR700Signals;
                case "MR750":
                    return PropFormsStrings.MR750Signals;
                case "TZL":
                case "MR741":
                    // From 3.09 on, TZL and MR741 use the universal tables. When
                    // MRUniversalSignals has not been loaded, the default set is used instead.
                    if (deviceVersion > 3.08)
                    {
                        switch (baseNum)
                        {
                            case 0:
                                if (PropFormsStrings.MRUniversalSignals != null)
                                    return PropFormsStrings.MRUniversalSignals.Values.ToList();
                                else return PropFormsStrings.MRUniversalSignalsDefault().Values.ToList();
                            case 1:
                                return PropFormsStrings.MRUniversalNeispr;
                            case 2:
                                return PropFormsStrings.MR771Params(deviceVersion);
                            case 3:
                                return PropFormsStrings.MRUniversalControlSignals();
                            case 4:
                                return PropFormsStrings.MR771GooseSignals;
                        }
                    }
                    else 
                    { 
                        // devCls refers to the shared TZLSignals list, so from 3.03 on the two
                        // assignments below change that list itself for every later caller.
                        devCls = PropFormsStrings.TZLSignals;
                        if (deviceVersion >= 3.03)
                        {
                            devCls[4] = " БД1:4   Вход К1";
                            devCls[11] = " БД1:11  Вход К2";
                        }
                    }
                    // For 3.09 and later with a base above 4, devCls is still the empty list
                    // created at the start.
                    return devCls;
                case "MR600":
                    return deviceVersion < 3.02 ? PropFormsStrings.MR600SignalsBeforeV3_02 : PropFormsStrings.MR600SignalsAfterV3_02;
                case "MR801":
                    // MR801 from version 3 has five bases; older firmware has three, and any other
                    // base breaks to the empty list.
                    if (deviceVersion >= 3)
                    {
                        switch (baseNum)
                        {
                            case 0:
                                return PropFormsStrings.MR801BitSignals(devicePlant, deviceVersion).Values.ToList();
                            case 1:
                                return PropFormsStrings.MR801Neispr(deviceVersion);
                            case 2:
                                return PropFormsStrings.MR801Params;
                            case 3:
                                return PropFormsStrings.MR801ControlSignalsNEW(devicePlant, deviceVersion).Values.ToList();
                            case 4:
                                return PropFormsStrings.MR771GooseSignals;
                        }
                    }
                    else
                    {
                      switch (baseNum)
                        {
                            case 0:
                                return PropFormsStrings.UDZTBits(deviceVersion);
                            case 1:
                                return PropFormsStrings.UDZTNeispr;
                            case 2:
                                return PropFormsStrings.UDZTParams;
                        }
                    }
                    break;
                case "MR801DVG":
                    switch (baseNum)
                    {
                        case 0:
                            return PropFormsStrings.Mr801DvgSignals;
                        case 1:
                            return PropFormsStrings.MR801DvgAlarm;
                        case 2:
                            return PropFormsStrings.MR801DvgParams;
                    }
                    break;
                case "MR801LDP":
                    switch (baseNum)
                    {
                        case 0:
                            return PropFormsStrings.MR801LDPBitSignals(deviceInfo).Values.ToList();
                        case 1:
                            return PropFormsStrings.MR801LDPNeispr(deviceInfo);
                        case 2:
                            return PropFormsStrings.MR801LDPParams;
                        case 3:
                            return PropFormsStrings.MR801LDPControlSignals(deviceInfo).Values.ToList();
                        case 4:
                            return PropFormsStrings.MR771GooseSignals;
                    }
                    break;
                case "MR771":
                    // For 1.14 and later, bases 0, 1 and 3 use the universal tables. Bases 2 and 4
                    // at those versions fall through to the generic cases, for example (2, 1.2)
                    // gives MR771Params(1.2).
                    switch ((baseNum, deviceVersion))
                    {
                        case (0, >= 1.14):
                            if (PropFormsStrings.MRUniversalSignals != null)
                                return PropFormsStrings.MRUniversalSignals.Values.ToList();
                            return PropFormsStrings.MRUniversalSignalsDefault().Values.ToList();
                            case (1, >= 1.14): 
                                return PropFormsStrings.MRUniversalNeispr;
                            case (3, >= 1.14): 
                                return PropFormsStrings.MRUniversalControlSignals();
                        case (0, _): 
                            return PropFormsStrings.MR771Bits(deviceVersion);
                        case (1, _): 
                            return PropFormsStrings.MR771Neispr;
                        case (2, _): 
                            return PropFormsStrings.MR771Params(deviceVersion);
                        case (3, _): 
                            return PropFormsStrings.MR771ControlSignals;
                        case (4, _): 
                            return PropFormsStrings.MR771GooseSignals;
                    }
                    break;
                case "MR731":
                    switch (baseNum)
                    {
                        case 0:
                            return PropFormsStrings.MR761BitsV2;
                        case 1:
                            return PropFormsStrings.MR761Neispr;
                        case 2:
                            return PropFormsStrings.MR761Params;
                    }
                    break;
                case "MR761":
                    switch ((baseNum, deviceVersion))
                    {
                        // (0, > 3.08) must stay above (0, >= 3); otherwise 3.09 and later would get
                        // the V3 bit list.
                        case (0, > 3.08):
                            if (PropFormsStrings.MRUniversalSignals != null)
                                return PropFormsStrings.MRUniversalSignals.Values.ToList();
                            return PropFormsStrings.MRUniversalSignalsDefault().Values.ToList();
                        case (0, >= 3):
                            return PropFormsStrings.MR761BitsV3(deviceVersion);
                        case (0, >= 2.04 and < 3):
                            return PropFormsStrings.MR761BitsV204;
                        case (0, >= 2 and < 2.04):
                            return PropFormsStrings.MR761BitsV2;
                        case (0, _):
                            return PropFormsStrings.MR761Bits;
                        // Base 1 at 3.09 or later must stay above (1, >= 3); otherwise the
                        // universal fault list would never be reached.
                        case (1, >= 3.09):
                            return PropFormsStrings.MRUniversalNeispr;
                        case (1, >= 3):
                            // One exact plant string selects a plant-specific fault list; any
                            // other plant at 3 or above gets the common list.
                            if(devicePlant == @"T4N4D42R19")
                                return PropFormsStrings.MR761Foult4T4H(devicePlant);
                            return PropFormsStrings.MR76xNeispr;
                        case (1, _):
                            return PropFormsStrings.MR761Neispr;
                        case (2, _):
                            return PropFormsStrings.MR761Params;
                        // Control signals switch to the universal list above 3.08, so 3.09 gets
                        // the universal list and 3.08 gets MR761ControlSignals.
                        case (3, > 3.08):
                            return PropFormsStrings.MRUniversalControlSignals();
                        case (3, _):
                            return PropFormsStrings.MR761ControlSignals;
                        case (4, _):
                            return PropFormsStrings.MR76xGooseSignals;
                    }
                    break;
                case "MR762":
                    switch ((baseNum, deviceVersion))
                    {
                        // The first range reaches up to 3.02, so MR762 3.01 gets the V204 list,
                        // 3.02 to 3.08 get MR761BitsV3 and 3.09 on get the universal table.
                        case (0, >= 2.04 and < 3.02):
                            return PropFormsStrings.MR761BitsV204;
                        case (0, >= 2 and < 2.04):
                            return PropFormsStrings.MR761BitsV2;
                        case (0, >= 3.09):
                            if (PropFormsStrings.MRUniversalSignals != null)
                                return PropFormsStrings.MRUniversalSignals.Values.ToList();
                            return PropFormsStrings.MRUniversalSignalsDefault().Values.ToList();
                        case (0, >= 3):
                            return PropFormsStrings.MR761BitsV3(deviceVersion);
                        case (0, _):
                            return PropFormsStrings.MR761Bits;
                        case (1, >= 3):
                            return PropFormsStrings.MR76xNeispr;
                        case (1, _):
                            return PropFormsStrings.MR761Neispr;
                        case (2, _):
                            return PropFormsStrings.MR762Params;
                        case (3, _):
                            return PropFormsStrings.MR761ControlSignals;
                        case (4, _):
                            return PropFormsStrings.MR76xGooseSignals;
                    }
                    break;
                case "MR763":
                    switch ((baseNum, deviceVersion))
                    {
                        // MR763 uses the same bands as MR762 but has no universal case, so 3.09
                        // and later still get MR761BitsV3.
                        case (0, >= 2.04 and < 3.02):
                            return PropFormsStrings.MR761BitsV204;
                        case (0, >= 2 and < 2.04):
                            return PropFormsStrings.MR761BitsV2;
                        case (0, >= 3):
                            return PropFormsStrings.MR761BitsV3(deviceVersion);
                        case (0, _):
                            return PropFormsStrings.MR761Bits;
                        case (1, >= 3):
                            return PropFormsStrings.MR76xNeispr;
                        case (1, _):
                            return PropFormsStrings.MR761Neispr;
                        case (2, _):
                            return PropFormsStrings.MR763Params;
                        case (3, _):
                            return PropFormsStrings.MR761ControlSignals;
                        case (4, _):
                            return PropFormsStrings.MR76xGooseSignals;
                    }
                    break;
                case "МР901":
                case "MR901":
                    switch ((baseNum, deviceVersion))
                    {
                        // These two base 0 cases read Plant from deviceInfo instead of the
                        // devicePlant argument, so callers pass DeviceInfo for MR901 input lists.
                        case (0, >= 2.1 and < 3):
                            return PropFormsStrings.MR901SignalsBig(deviceInfo.Plant).Values.ToList();
                        case (0, >= 3):
                            return PropFormsStrings.Mr901NewSignals(deviceInfo, devicePlant).Values.ToList();
                        case (0, _):
                            return PropFormsStrings.DZHBits(deviceVersion);
                        case (1, >= 2.1 and < 3):
                            return PropFormsStrings.DZHNeisprV203(devicePlant);
                        case (1, >= 3):
                            return PropFormsStrings.Mr901NewNeispr(devicePlant);
                        case (1, _):
                            return PropFormsStrings.DZHNeispr;
                        case (2, _):
                            return PropFormsStrings.DZHParams.Values.ToList();
                        case (3, _):
                            return PropFormsStrings.MR90xControlSignalsNEW().Values.ToList();
                        case (4, _):
                            return PropFormsStrings.MR771GooseSignals;
                    }
                    break;
                case "МР902":
                case "MR902":
                    switch ((baseNum, deviceVersion))
                    {
                        case (0, >= 2.1 and < 3):
                            return PropFormsStrings.MR902SignalsBig(deviceInfo.Plant).Values.ToList();
                        case (0, >= 3):
                            return PropFormsStrings.Mr902NewSignals(deviceInfo).Values.ToList();
                        case (0, _):
                            return PropFormsStrings.MR902Bits(deviceVersion);
                        // The fault list changes at 2.03, while base 0 changes at 2.1, so 2.05
                        // gets the V203 faults together with the older bit list.
                        case (1, >= 2.03 and < 3):
                            return PropFormsStrings.MR902NeisprV203;
                        case (1, >= 3):
                            return PropFormsStrings.Mr902NewNeispr(deviceInfo.Plant);
                        case (1, _):
                            return PropFormsStrings.MR902Neispr;
                        case (2, >= 3):
                            return PropFormsStrings.Mr902NewParams;
                        case (2, _):
                            return PropFormsStrings.MR902Params;
                        case (3, _):
                            return PropFormsStrings.MR90xControlSignalsNEW().Values.ToList();
                        case (4, _):
                            return PropFormsStrings.MR771GooseSignals;
                    }
                    break;
                case "MR761OBR":
                case "МР761ОБР":
                    // For OBR, base 2 returns the universal control signals and base 3 the GOOSE
                    // list. Base 0 is split at 3 and 3.1, and the newest firmware uses the
                    // universal table.
                    switch ((baseNum, deviceVersion))
                    {
                        case (0, < 3):
                            return PropFormsStrings.MR761OBRBits;
                        case (0, >= 3 and < 3.1):
                            return PropFormsStrings.MR761OBRNewBits(devicePlant).Values.ToList();
                        case (0, _):
                            if (PropFormsStrings.MRUniversalSignals != null)
                                return PropFormsStrings.MRUniversalSignals.Values.ToList();
                            return PropFormsStrings.MRUniversalSignalsDefault().Values.ToList();
                        case (1, < 3):
                            return PropFormsStrings.MR761OBRNeispr;
                        case (1, _):
                            return PropFormsStrings.MR761ObrNewFault.Values.ToList();
                        case (2, _):
                            return PropFormsStrings.MRUniversalControlSignals();
                        case (3, _):
                            return PropFormsStrings.MR771GooseSignals;
                    }
                    break;
                case "KL27":
                case "КЛ27":
                    return PropFormsStrings.KL27Signals;
            }
            return new List<string>();
        }

        /// <summary>
        /// Builds generic output names "ССЛ 1" to "ССЛ n"; a count of 0 gives an empty list.
        /// </summary>
        public static List<string> InitOutList(int count = 32)
        {
            List<string> list = new List<string>(count);
            for (int i = 0; i < count; i++)
            {
                list.Add("ССЛ " + (i + 1));
            }
            return list;
        }
        /// <summary>
        /// Devices and versions listed here get 48 outputs; all others get 32, for example
        /// ("MR901", 2.05) gives 32.
        /// </summary>
        public static List<string> InitOutList(string deviceName, double deviceVers) 
        {
            switch ((deviceName, deviceVers))
            {
                case ("MR901", >= 2.1):
                case ("MR902", >= 2.1):
                    return InitOutList(48);
                case ("MR801", >= 3):
                    return InitOutList(48);
                case ("MR761OBR" or "МР761ОБР", >= 3):
                    return InitOutList(48);
            }
            return InitOutList(32);
        }
        #endregion [Public methods]

        /// <summary>
        /// Builds journal entry names by appending the journal prefix and a number starting at 1; a
        /// prefix of "ЖС " gives "Запись в ЖС 1".
        /// </summary>
        public static List<string> InitJournalList(string journal, int count)
        {
            List<string> list = new List<string>(count);
            for (int i = 0; i < count; i++)
            {
                list.Add("Запись в " + journal + (i + 1));
            }
            return list;
        }

        #region [private methods]

        /// <summary>
        /// Attached to the form's Shown event, so the descriptor is read once the controls exist
        /// and are visible, since InitInput and InitJournalOutput test Visible flags.
        /// </summary>
        private void BlockAndProp_Load(object sender, EventArgs e)
        {
            this.BlockAndProp();
        }

        /// <summary>
        /// The order is fixed: the stored values are read first, then ChooseList builds the lists,
        /// and only then are the selections restored, because CorrectTypeIndex searches
        /// comboBoxType.Items.
        /// </summary>
        private void BlockAndProp()
        {
            TypeBox.Text = PropFormDescriptor.TypeElem;
            this.Text = PropFormDescriptor.description + " - свойства";
            this._preName = PropFormDescriptor.name;
            // userData must already hold inOutType; the dictionary indexer throws when the key is
            // absent.
            this._preIndType = Convert.ToInt32(PropFormDescriptor.userData["inOutType"]);
            // A saved caption is put back into the device's shared list at the stored position, so
            // the combo shows captions that were saved with the scheme.
            if (PropFormDescriptor.userData.ContainsKey("sign") && this._deviceObj != null)
            {
                if (PropFormDescriptor.TypeElem == "journal")
                {
                    PropFormsStrings.JournalDictionary[_deviceObj][_preIndType] = PropFormDescriptor.userData["sign"];
                }
                if (PropFormDescriptor.TypeElem == "journalA")
                {
                    PropFormsStrings.AlarmDictionary[_deviceObj][_preIndType] = PropFormDescriptor.userData["sign"];
                }
            }
            // The editable name is the text before the first '['; the bracketed signal part is
            // added back in Ok_Click.
            this.textName.Text = PropFormDescriptor.name.Split('[')[0];
            this.ChooseList();

            try
            {
                if (this.baseComboBox.Visible)
                {
                    // Setting the base raises baseCombo_SelectedIndexChanged, which rebuilds the
                    // type list and selects entry 0; the type selection below then overrides that.
                    this.baseComboBox.SelectedIndex = this._preIndBase;
                }

                // The stored key is turned into a combo position. A value of -1, when the text is
                // not found, clears the selection, while any other value outside the list throws
                // and is handled by the catch.
                int index = CorrectTypeIndex((ushort)_preIndType);
                this.comboBoxType.SelectedIndex = index;
            }
            catch
            {
                // If the saved base or signal no longer fits the lists, the dialog falls back to
                // the first base and the first signal (none of an empty list) instead of failing on
                // open.
                if (this.baseComboBox.Visible)
                {
                    this._preIndBase = 0;
                    this.baseComboBox.SelectedIndex = 0;
                }
                this._preIndType = 0;
                // Math.Min picks 0 for a non-empty list and -1, meaning no selection, for an empty
                // one.
                this.comboBoxType.SelectedIndex = Math.Min(0, this.comboBoxType.Items.Count - 1);
            }
        }
        /// <summary>
        /// For base 0 of keyed devices, and for the MR901/902 parameter and control bases, it looks
        /// up the signal text for a stored key and returns that text's position in
        /// comboBoxType.Items. Everywhere else it returns the value unchanged. A missing key in an
        /// indexed dictionary throws and yields 0, while the universal table's FirstOrDefault gives
        /// a null text and therefore -1.
        /// </summary>
        private int CorrectTypeIndex(ushort index)
        {
            int result;
            string typeSignal;
            try
            {
                int indType = index;
                // Only input blocks on base 0 use keyed bit dictionaries; the checks below cover
                // bases 2 and 3.
                if (_preIndBase == 0 && PropFormDescriptor.TypeElem == "in")
                {
                    switch ((_deviceName, _deviceVers))
                    {
                        case ("MR771", >= 1.14):
                        case ("MR761", >= 3.09):
                        case ("MR761OBR", >= 3.1):
                        case ("MR762", >= 3.09):
                        case ("MR741", >= 3.09):
                            {
                                // The universal table falls back to the default set when it has
                                // not been loaded, matching what InitInList showed.
                                typeSignal = PropFormsStrings.MRUniversalSignals != null ? PropFormsStrings.MRUniversalSignals.FirstOrDefault(i => i.Key == index).Value : PropFormsStrings.MRUniversalSignalsDefault()[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR901" or "МР901", >= 2.1 and < 3):
                            {
                                typeSignal = PropFormsStrings.MR901SignalsBig(_deviceObj.Info.Plant)[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR901" or "МР901", >= 3):
                            {
                                typeSignal = PropFormsStrings.Mr901NewSignals(_deviceObj.Info, _deviceObj.DevicePlant)[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR902" or "МР902", >= 2.1 and < 3):
                            {
                                typeSignal = PropFormsStrings.MR902SignalsBig(_deviceObj.Info.Plant)[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR902" or "МР902", >= 3):
                            {
                                typeSignal = PropFormsStrings.Mr902NewSignals(_deviceObj.Info)[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR801" or "МР801", >= 3):
                            {
                                typeSignal = PropFormsStrings.MR801BitSignals(_deviceObj.Info.Plant, Common.VersionConverter(_deviceObj.Info.Version))[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR761OBR" or "МР761ОБР", >= 3 and < 3.1):
                            {
                                typeSignal = PropFormsStrings.MR761OBRNewBits(_deviceObj.Info.Plant)[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR5", >= 70.2 and < 73): 
                            {
                                typeSignal = 
                                    PropFormsStrings.Mr5SygnalsV70(_deviceVers)[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                        case ("MR801LDP", _):
                            {
                                typeSignal = PropFormsStrings.MR801LDPBitSignals(_deviceObj.Info)[index];
                                indType = this.comboBoxType.Items.IndexOf(typeSignal);
                            }
                            break;
                    } 
                }
                // Base 2 of MR901 stores DZHParams keys at any version.
                if (_preIndBase == 2 && PropFormDescriptor.TypeElem == "in")
                {
                    if (_deviceName == "MR901" || _deviceName == "МР901")
                    {
                        typeSignal = PropFormsStrings.DZHParams[index];
                        indType = this.comboBoxType.Items.IndexOf(typeSignal);
                    }
                }
                if (_preIndBase == 3 && PropFormDescriptor.TypeElem == "in")
                {
                    if ((_deviceName == "MR901" || _deviceName == "МР901") && _deviceVers >= 3)
                    {
                        typeSignal = PropFormsStrings.MR90xControlSignalsNEW()[index];
                        indType = this.comboBoxType.Items.IndexOf(typeSignal);
                    }
                    if ((_deviceName == "MR902" || _deviceName == "МР902") && _deviceVers >= 3)
                    {
                        typeSignal = PropFormsStrings.MR90xControlSignalsNEW()[index];
                        indType = this.comboBoxType.Items.IndexOf(typeSignal);
                    }
                }
                // If no branch matched, the stored value is used directly as the position.
                result = indType;
            }
            catch(Exception)
            {
                // Any failed lookup selects the first entry.
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Builds _typeList for the block kind and refills comboBoxType. For inputs, CheckBaseIndex
        /// may reset the base and type and rebuild the input list.
        /// </summary>
        private void ChooseList()
        {
            switch (PropFormDescriptor.TypeElem)
            {
                case "in":
                    this.InitInput();
                    break;
                case "out":
                    this.InitOutput();
                    break;
                case "journal":
                    this.InitJournalOutput("ЖС ");
                    break;
                case "journalA":
                    this.InitJournalOutput("ЖА ");
                    break;
            }

            // The items are refilled before CheckBaseIndex because CorrectTypeIndex searches
            // comboBoxType.Items, not _typeList.
            this.comboBoxType.Items.Clear();
            this.comboBoxType.Items.AddRange(this._typeList.ToArray());
            if (PropFormDescriptor.TypeElem == "in")
                this.CheckBaseIndex();
        }

        /// <summary>
        /// If the stored signal lies at or past the end of the list for the stored base, the type
        /// is reset to 0. For MR5, MR801 and OBR the base is reset to 0 as well. Then baseNum is
        /// written and the lists are rebuilt once.
        /// </summary>
        private void CheckBaseIndex()
        {
            // Compares a position, not the raw key. A not-found result of -1 never triggers the
            // reset; for example, a stored position of 40 in a 32-entry list does.
            int i =  CorrectTypeIndex((ushort)this._preIndType);
            if (this._typeList.Count <= i)
            {
                bool isObr = this._deviceName == "MR761OBR" || this._deviceName == "МР761ОБР"; // сброс сигналов исправности на ОБР
                this._preIndType = 0;
                if ((this._deviceName == "MR5" || this._deviceName == "MR801") | isObr) // сброс базы для MR5(UDZT) и MR801
                    this._preIndBase = 0;
                if (!PropFormDescriptor.userData.ContainsKey("baseNum")) // Если нет userData, добавляем его (все EL, кроме MR5(UDZT) и МР801, который имеют выбор базы). Было выбрано 0
                    PropFormDescriptor.userData.Add("baseNum", this._preIndType.ToString(CultureInfo.CurrentCulture));
                else this.PropFormDescriptor.userData["baseNum"] = this._preIndBase.ToString(CultureInfo.CurrentCulture); //есть - перезаполняем ( у MR5(UDZT) база не 0, а, например, 2)
                // baseNum is written before the rebuild because InitInput rereads _preIndBase from
                // userData; otherwise the rebuild would use the old base again. The rebuild does not
                // check again: signal 0 is past the end only of an empty list, which stays empty.
                this.InitInput();
                this.comboBoxType.Items.Clear();
                this.comboBoxType.Items.AddRange(this._typeList.ToArray());
            }
        }
        /// <summary>
        /// Sets up the input view: the caption controls are hidden, and the base selector is shown
        /// only when userData carries baseNum, in which case _preIndBase is reread from it. If any
        /// step throws, the exception is swallowed and _typeList keeps its previous contents.
        /// </summary>
        private void InitInput()
        {
            this.captionOfSygnal.Visible = false;
            this.captionLabel.Visible = false;
            try
            {

                if (PropFormDescriptor.userData.ContainsKey("baseNum"))
                {
                    this._baseLabel.Visible = true;
                    this.baseComboBox.Visible = true;
                    this.baseComboBox.Items.Clear();
                    this.baseComboBox.Items.AddRange(this.BaseStrings);
                    this._preIndBase = Convert.ToInt32(PropFormDescriptor.userData["baseNum"]);
                }
                else
                {
                    this._baseLabel.Visible = false;
                    this.baseComboBox.Visible = false;
                }
                // The builders in PropFormsStrings read this shared Info, so it is set before
                // InitInList runs; it becomes null for a name-only form.
                PropFormsStrings.Info = this._deviceObj?.Info;
                this._typeList = InitInList(this._deviceName, this._preIndBase, this._deviceVers, this._deviceObj?.Info?.Plant,
                    this._deviceObj?.Info);
                this.labelSignal.Text = @"Входной сигнал";
                // Inputs allow a longer drop-down (30 rows) than outputs and journals (10).
                this.comboBoxType.MaxDropDownItems = 30;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Выводит тип конфига устройства
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private string GetDeviceConfig(Device device)
        {
            // Returns Info.Plant for MR801 and OBR when this form's version is 3 or above,
            // DevicePlant for any other device, and an empty string for null.
            if (device == null) return string.Empty;
            if ((device.DeviceType == "MR801" || device.DeviceType == "МР801") && this._deviceVers >= 3)
            {
                return device.Info.Plant;
            }

            if ((device.DeviceType == "MR761OBR" || device.DeviceType == "МР761ОБР") && _deviceVers >= 3)
            {
                return device.Info.Plant;
            }
            return device.DevicePlant;
        }

        /// <summary>
        /// Output blocks have no base and no caption. The first matching tuple decides the list.
        /// For example, MR761 3.05 matches &gt; 3.03 and gets 48, while 3.03 itself falls to the
        /// default 32, and MR741 below 3.09 gets 24.
        /// </summary>
        private void InitOutput()
        {
            this.captionOfSygnal.Visible = false;
            this.captionLabel.Visible = false;
            this._baseLabel.Visible = false;
            this.baseComboBox.Visible = false;

            switch ((this._deviceName, this._deviceVers))
            {
                case ("TZL" or "MR741", < 3.09):
                case ("MR600" or "MR550" or "MR500" or "MR700" or "MR750" or "MR5", _):
                    this._typeList = InitOutList(24);
                    break;
                case ("MR741", >= 3.09):
                case ("MR771", >= 1.14):
                case ("MR761", >= 3.09):
                case ("MR761OBR" or "МР761ОБР", >= 3.1):
                case ("MR762", >= 3.09):
                    // When MRSSLList is loaded, _typeList refers to that shared list, so Ok_Click
                    // names the block from the same entries the user saw.
                    this._typeList = PropFormsStrings.MRSSLList != null ? PropFormsStrings.MRSSLList : InitOutList(48);
                    break;
                case ("MR771", >= 1.07):
                case ("MR761", > 3.03):
                case ("MR762", >= 3.03):
                case ("MR761OBR" or "МР761ОБР", _):
                case ("MR901" or "MR902", >= 2.1):
                case ("MR763", >= 3.03):
                case ("MR801", >= 3):
                case ("MR801LDP", _):
                    this._typeList = InitOutList(48);
                    break;
                default:
                    this._typeList = InitOutList(32);
                    break;
            }

            this.labelSignal.Text = @"Выходной сигнал";
            this.comboBoxType.MaxDropDownItems = 10;
        }

        /// <summary>
        /// Journal blocks show the caption box only for the listed versions and only when a Device
        /// object exists. The entry count is 100 for the second device set and 64 otherwise, so,
        /// for example, MR761 2.x gets 100 entries but no caption box.
        /// </summary>
        private void InitJournalOutput(string jn)
        {
            bool isMore96 = false;

            switch ((_deviceName, _deviceVers))
            {
                case ("MR771", >= 1.04):
                case ("MR761", >= 3):
                case ("MR762", >= 3):
                case ("MR763", >= 3):
                case ("MR801", >= 3):
                case ("MR741", >= 3.09):
                case ("MR901", >= 3):
                case ("MR902", >= 3):
                case ("MR801LDP", _):
                case ("MR761OBR" or "МР761ОБР", _):
                    // Captions are kept per Device object; a form made from a device name only has none.
                    this.captionOfSygnal.Visible = this._deviceObj != null;
                    this.captionLabel.Visible = this._deviceObj != null;
                    break;
            }

            this._baseLabel.Visible = false;
            this.baseComboBox.Visible = false;
            switch ((this._deviceName, this._deviceVers))
            {
                case ("MR761", _):
                case ("MR761OBR" or "МР761ОБР", _):
                case ("MR762", _):
                case ("MR763", _):
                case ("MR771", _):
                case ("MR801", _):
                case ("MR901", _):
                case ("MR902", _):
                case ("MR741", >= 3.09):
                case ("MR801LDP", _):
                    isMore96 = true;
                    break;
            }

            int countSignal = isMore96 ? 100 : 64;
            this._typeList = InitJournalList(jn, countSignal);
            this.labelSignal.Text = @"Запись в журнал";
            this.comboBoxType.MaxDropDownItems = 10;
        }

        /// <summary>
        /// Keeps the descriptor name in step with the box while the user types; Ok_Click rebuilds
        /// it with the signal part and Cancel restores _preName.
        /// </summary>
        private void textName_TextChanged(object sender, EventArgs e)
        {
            PropFormDescriptor.name = this.textName.Text;
        }

        /// <summary>
        /// Ignored while the base selector is hidden. Otherwise the input list is rebuilt for the
        /// newly chosen base, and the first signal is selected, since old positions do not carry
        /// over between bases.
        /// </summary>
        private void baseCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.baseComboBox.Visible)
                return;
            PropFormsStrings.Info = this._deviceObj?.Info;
            this._typeList = InitInList(_deviceName, this.baseComboBox.SelectedIndex, _deviceVers,
                this._deviceObj?.Info?.Plant, this._deviceObj?.Info);
            this.comboBoxType.Items.Clear();
            this.comboBoxType.Items.AddRange(this._typeList.ToArray());
            this.comboBoxType.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts back the base read on open, or the one reset by CheckBaseIndex, and the old name.
        /// Captions that BlockAndProp wrote back into the shared lists stay as they are.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            if (PropFormDescriptor.TypeElem == "in" && PropFormDescriptor.userData.ContainsKey("baseNum"))
            {
                PropFormDescriptor.userData["baseNum"] = this._preIndBase.ToString();
            }
            PropFormDescriptor.name = this._preName;
            this.okClicked = false;
            this.Close();
        }


        /// <summary>
        /// Builds the same lists as ChooseList without showing the form and without CheckBaseIndex.
        /// It returns false when CheckInput reports that an input block no longer matches its list,
        /// and true otherwise, so every non-input block passes.
        /// </summary>
        public bool CheckBlockList()
        {
            // The base is read here because InitInput sets _preIndBase only when baseNum exists;
            // without it the form keeps base 0.
            this._preIndBase = PropFormDescriptor.userData.ContainsKey("baseNum") ? Convert.ToInt32(PropFormDescriptor.userData["baseNum"]) : 0;
            bool result = false;
            switch (PropFormDescriptor.TypeElem)
            {
                case "in":
                    this.InitInput();
                    break;
                case "out":
                    this.InitOutput();
                    break;
                case "journal":
                    this.InitJournalOutput("ЖС ");
                    break;
                case "journalA":
                    this.InitJournalOutput("ЖА ");
                    break;
            }

            this.comboBoxType.Items.Clear();
            this.comboBoxType.Items.AddRange(this._typeList.ToArray());

            if (PropFormDescriptor.TypeElem == "in")
                result = this.CheckInput();
            if (result)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the stored signal does not fit the current list, in which case
        /// CheckBlockList reports a mismatch. Texts are compared after trimming, upper-casing and
        /// removing spaces and dots, so "[ Д 1.2 ]" is compared as "Д12". Any exception, such as a
        /// name without '[', counts as a match.
        /// </summary>
        private bool CheckInput()
        {
            try
            {
                bool flag = false;
                this.captionOfSygnal.Visible = false;
                this.captionLabel.Visible = false;
                string signalText = string.Empty;
                // An empty block placeholder or an empty name is reported as a mismatch.
                if (PropFormDescriptor.name == "Пустой блок")
                {
                    return true;
                }
                if (PropFormDescriptor.name != string.Empty)
                {
                    signalText = PropFormDescriptor.name.Split('[')[1].Split(']')[0].Trim().ToUpper().Replace(@" ", @"").Replace(@".", @"");
                }
                else return true;
                List<string> SignalsList = _typeList.Select(s => s.Trim().ToUpper().Replace(@" ", @"").Replace(@".", @"")).ToList();
                // When the text is absent, CompareString still gets a chance per entry, and the
                // first loose match accepts the block.
                if (!SignalsList.Contains(signalText.ToUpper().Replace(@" ", @"").Replace(@".", @"")) && signalText != string.Empty)
                {
                    bool normalWork = false;
                    foreach (var signal in SignalsList)
                    {
                        normalWork = PropFormsStrings.CompareString(signal, signalText);
                        if (normalWork) return false;
                    }
                    flag = true;
                    // Конвертация сигналов для обратной совместимости с устройствами предыдущих версий и файлов более новым ПО
                    // конвертация из изменённых сигналов в старые
                    if (SignalsList.Any(s => s.Contains(@"БД1")) && PropFormDescriptor.userData.Count == 3)
                    {
                        // The first userData entry, as enumerated, is kept and the other two are
                        // dropped.
                        var value1 = PropFormDescriptor.userData.Values.ToList()[0];
                        var key1 = PropFormDescriptor.userData.Keys.ToList()[0];
                        PropFormDescriptor.userData = new Dictionary<string, string> { { key1, value1 } };
                    }
                    //конвертация из старых в новые
                    else if (!SignalsList.Any(s => s.Contains(@"БД1")) && PropFormDescriptor.userData.Count == 1)
                    {
                        // The single entry is kept, and inOutName and baseNum "0" are added so
                        // that the base selector appears on the next open.
                        var value1 = PropFormDescriptor.userData.Values.ToList()[0];
                        var key1 = PropFormDescriptor.userData.Keys.ToList()[0];
                        PropFormDescriptor.userData = new Dictionary<string, string> {
                            { key1, value1 },
                            { "inOutName", " "},
                            { "baseNum", "0"}
                        };
                    }
                    return true;
                }
                // The text was found; its position is then checked against the stored inOutType,
                // either directly or through CorrectTypeIndex for keyed devices.
                int indexFind = SignalsList.IndexOf(signalText);
                // A stored value that is negative or above 65535 makes the conversion throw, which
                // the catch treats as a match.
                ushort ushortRes = Convert.ToUInt16(PropFormDescriptor.userData["inOutType"]);
                if (ushortRes != indexFind)
                {
                    // For keyed devices the stored key differs from the position, so it is
                    // converted before being compared with the position found.
                    int corrInd = CorrectTypeIndex((ushort)ushortRes);
                    if (corrInd != indexFind)
                    {
                        flag = true;
                    }
                }
                return flag;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Active only while the caption box is visible, that is, for journal blocks of
        /// caption-capable devices: it loads the caption of the selected entry from the device's
        /// list and records the position.
        /// </summary>
        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.captionOfSygnal.Visible)
                return;
            int count = this.comboBoxType.SelectedIndex;
            switch ((this._deviceName, this._deviceVers))
            {
                case ("MR771", >= 1.04):
                case ("MR761", >= 3):
                case ("MR762", >= 3):
                case ("MR763", >= 3):
                case ("MR801", >= 3):
                case ("MR741", >= 3.09):
                case ("MR901", >= 3):
                case ("MR902", >= 3):
                case ("MR801LDP", _):
                case ("MR761OBR" or "МР761ОБР", _):
                    if (PropFormDescriptor.TypeElem == "journal")
                        this.captionOfSygnal.Text = PropFormsStrings.JournalDictionary[this._deviceObj][count];
                    if (PropFormDescriptor.TypeElem == "journalA")
                        this.captionOfSygnal.Text = PropFormsStrings.AlarmDictionary[this._deviceObj][count];
                    break;
            }
                // This is reached only after the visibility check, so _preIndType follows the
                // selection only while captions are shown.
                this._preIndType = count;
        }
        /// <summary>
        /// Ctrl with Delete, Z, X, C, V or Backspace marks the next KeyPress as an editing command;
        /// any other key clears the mark.
        /// </summary>
        private void textBox_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Z || e.KeyCode == Keys.X || e.KeyCode == Keys.C || e.KeyCode == Keys.V || e.KeyCode == Keys.Back)
                {
                    this._comandFlag = true;
                }
                else
                {
                    this._comandFlag = false;
                }
            }
            else
            {
                this._comandFlag = false;
            }
        }
        /// <summary>
        /// The command mark is consumed by exactly one KeyPress and then cleared.
        /// </summary>
        private void textBox_KeyPress(Object sender, KeyPressEventArgs e)
        {
            if (this._comandFlag)
            {
                this._comandFlag = false;
                return;
            }
            // An accepted character is typed; any other is typed and then removed by the Backspace
            // that IsValidKey queues.
            this.IsValidKey(e.KeyChar);
        }
        /// <summary>
        /// Accepts Cyrillic А–Я and а–я, Latin letters and digits, plus space (0x20) and dot
        /// (0x2E). Ё and ё lie outside the Cyrillic range and are treated as rejected characters.
        /// For a rejected character a Backspace keystroke is queued through SendKeys; the caller
        /// ignores the return value.
        /// </summary>
        private bool IsValidKey(Char c)
        {
            if (!Regex.Match(c.ToString(), @"[А-Яа-я]|[A-Za-z]|[0-9]").Success)
            {
                if (c == 0x20 || c == 0x2E)
                    return true;
                else
                {
                    SendKeys.Send(@"{BS}");
                    return false;
                }
            }
            return true;
        }
        #endregion [private methods]

        #region [Component methods]
        /// <summary>
        /// Releases the designer container, if one was created, before the base form disposes
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates and places the controls and wires the handlers. The caption box uses a
        /// 20-position mask with a space prompt, matching the 20-character padding in SavePropJaJs.
        /// Shown is bound to BlockAndProp_Load, Ok is the accept button, and Cancel is both the
        /// cancel button and a Cancel dialog result.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.TypeBox = new System.Windows.Forms.TextBox();
            this.Ok = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.labelSignal = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.baseComboBox = new System.Windows.Forms.ComboBox();
            this._baseLabel = new System.Windows.Forms.Label();
            this.Cancel = new System.Windows.Forms.Button();
            this.captionOfSygnal = new System.Windows.Forms.MaskedTextBox();
            this.captionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Тип элемента";
            this.TypeBox.Location = new System.Drawing.Point(92, 9);
            this.TypeBox.Name = "TypeBox";
            this.TypeBox.ReadOnly = true;
            this.TypeBox.Size = new System.Drawing.Size(118, 20);
            this.TypeBox.TabIndex = 1;
            this.TypeBox.Text = "Логический Элемент";
            this.Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.Ok.Location = new System.Drawing.Point(75, 123);
            this.Ok.Name = "Ok";
            this.Ok.Size = new System.Drawing.Size(111, 24);
            this.Ok.TabIndex = 5;
            this.Ok.Text = "Принять";
            this.Ok.UseVisualStyleBackColor = true;
            this.Ok.Click += new System.EventHandler(this.Ok_Click);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(222, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Имя элемента";
            this.textName.Location = new System.Drawing.Point(309, 9);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(85, 20);
            this.textName.TabIndex = 7;
            this.textName.TextChanged += new System.EventHandler(this.textName_TextChanged);
            this.labelSignal.AutoSize = true;
            this.labelSignal.Location = new System.Drawing.Point(12, 95);
            this.labelSignal.Name = "labelSignal";
            this.labelSignal.Size = new System.Drawing.Size(42, 13);
            this.labelSignal.TabIndex = 12;
            this.labelSignal.Text = "сигнал";
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.DropDownWidth = 330;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Location = new System.Drawing.Point(114, 92);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(280, 21);
            this.comboBoxType.TabIndex = 11;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            this.baseComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baseComboBox.FormattingEnabled = true;
            this.baseComboBox.Location = new System.Drawing.Point(273, 65);
            this.baseComboBox.Name = "baseComboBox";
            this.baseComboBox.Size = new System.Drawing.Size(121, 21);
            this.baseComboBox.TabIndex = 13;
            this.baseComboBox.SelectedIndexChanged += new System.EventHandler(this.baseCombo_SelectedIndexChanged);
            this._baseLabel.AutoSize = true;
            this._baseLabel.Location = new System.Drawing.Point(216, 68);
            this._baseLabel.Name = "_baseLabel";
            this._baseLabel.Size = new System.Drawing.Size(32, 13);
            this._baseLabel.TabIndex = 14;
            this._baseLabel.Text = "База";
            this.Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(219, 123);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(111, 24);
            this.Cancel.TabIndex = 15;
            this.Cancel.Text = "Отмена";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // captionOfSygnal
            // 
            this.captionOfSygnal.Location = new System.Drawing.Point(114, 39);
            this.captionOfSygnal.Mask = "CCCCCCCCCCCCCCCCCCCC";
            this.captionOfSygnal.Name = "captionOfSygnal";
            this.captionOfSygnal.PromptChar = ' ';
            this.captionOfSygnal.Size = new System.Drawing.Size(280, 20);
            this.captionOfSygnal.TabIndex = 16;
            this.captionOfSygnal.Visible = false;
            this.captionOfSygnal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.captionOfSygnal.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBox_PreviewKeyDown);
            // 
            // captionLabel
            // 
            this.captionLabel.AutoSize = true;
            this.captionLabel.Location = new System.Drawing.Point(12, 42);
            this.captionLabel.Name = "captionLabel";
            this.captionLabel.Size = new System.Drawing.Size(95, 13);
            this.captionLabel.TabIndex = 14;
            this.captionLabel.Text = "Подпись сигнала";
            this.captionLabel.Visible = false;
            // 
            // InOutProps
            // 
            this.AcceptButton = this.Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(406, 159);
            this.ControlBox = false;
            this.Controls.Add(this.captionOfSygnal);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.captionLabel);
            this.Controls.Add(this._baseLabel);
            this.Controls.Add(this.baseComboBox);
            this.Controls.Add(this.labelSignal);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Ok);
            this.Controls.Add(this.TypeBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(422, 198);
            this.Name = "InOutProps";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Логический элемент  - свойства";
            this.Shown += new System.EventHandler(this.BlockAndProp_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion [Component methods]
    }
}
