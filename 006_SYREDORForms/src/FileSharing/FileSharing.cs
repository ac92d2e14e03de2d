/*
 * Drives a device's file store from a form. It lists catalogs as a tree, writes firmware and
 * ordinary files to the device, reads files back to disk, deletes files and whole catalogs, sends
 * typed commands and estimates lost disk memory. Every device exchange goes through the FileDriver
 * with a callback; each callback compares the status text with the exact success message and picks
 * the next step, so most operations are chains such as DISKINFO, then a free-space check, then the
 * write. IsEnabledSendCommand turns the device controls off while a chain runs, and the callbacks
 * turn them back on when it ends. The tree selection in _selectedNodeData and the firmware path in
 * _file are shared between click handlers and callbacks, and the three path boxes are restored
 * from and saved to application settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.FileOperationsForFileSharing;
using SYREDOR.Devices.MemoryEntityClasses;

namespace SYREDOR.Forms.FileSharing
{
    public partial class FileSharing : Form
    {
        #region Поля
        /// <summary>
        /// Carries out every exchange with the device; it is built in the constructor from the
        /// Device and this form, and its DataOk event advances the progress bar by one step.
        /// </summary>
        private readonly FileDriver _fileDriver;
        /// <summary>
        /// Firmware path shared by the firmware chain: set by the .obj picker and by the write
        /// button, then read again by CreateReadOk when the Boot catalog had to be created first.
        /// </summary>
        private string _file;
        /// <summary>
        /// Progress window for the firmware chain; the write callbacks put their final status into
        /// it through ShowResultMessage.
        /// </summary>
        private readonly MessageBoxForm _messageBoxForm;
        /// <summary>
        /// Asked before each password-guarded action (firmware write, delete, format); its Password
        /// is copied onto the driver before the command is sent.
        /// </summary>
        private readonly PasswordForm _passwordForm;
        /// <summary>
        /// Current tree selection: GetAllData fills it from Node after a click, double click,
        /// delete or clear, and handlers read the catalog path, file path, name and size from it.
        /// </summary>
        private readonly SelectedNodeData _selectedNodeData;
        /// <summary>
        /// Delete queue for a catalog: OnCatalogReadForDelete fills it with the contents in delete
        /// order and the catalog last, and OnCatalogDeleteOk drops the head after each successful
        /// delete.
        /// </summary>
        private List<string> _listForDelete;
        /// <summary>
        /// Total size parsed from a DISKINFO reply; OnDiskRead divides by it for the lost-memory
        /// percentage.
        /// </summary>
        private int _totalSize;
        /// <summary>
        /// Free size from DISKINFO; compared with the local file length before writes and
        /// subtracted when lost memory is worked out.
        /// </summary>
        private int _freeSize;
        /// <summary>
        /// The device's loader, looked for beside the program. This part of the program holds
        /// none: without it the firmware write ends with the failure to read it.
        /// </summary>
        private string _progFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "progMod.obj");

        #endregion

        #region Сообщения

        /// <summary>
        /// Help listing the commands the command box accepts, shown by the command help button.
        /// </summary>
        private readonly string _comannds = "Команды:\n\n- CREATEDIR (создание директории);\n  Примеры: CREATEDIR 123, CREATEDIR TYT AND TAM\n- DISKINFO (получение общего размера данных (total) и\n  свободного размера (free) в файловой системе);\n  Пример: DISKINFO\n- GETDIR (Получить название текущей директории);\n  Пример: GETDIR\n- GETELEMENTDIR (прочитать текущий элемент директории);\n  Примеры: GETELEMENTDIR 0:, GETELEMENTDIR Osc, GETELEMENTDIR\n- NEWPASSWORD (смена пароля);\n  Пример: NEWPASSWORD AAAA BBBB\n- SETDIR (установить текущую директорию);\n  Примеры: SETDIR Osc, SETDIR \\..\n";

        /// <summary>
        /// Help for writing a file, shown by the write help button.
        /// </summary>
        private readonly string _helpOnWrite =
            "Нажмите кнопку 'F' и выберите путь к файлу.\nВ дереве выберите каталог в который хотите записать файл.\nДля записи в корневой каталог выберите любой файл,\nпринадлежащий корневому каталогу.\nНажмите кнопку 'Записать файл в устройство'.\nПримечание: файлы с одинаковыми именами в одной директории будут перезаписываться!";

        /// <summary>
        /// Help for reading a file, shown by the read help button.
        /// </summary>
        private readonly string _helpOnRead =
            "Нажмите кнопку 'C' и выберите путь к каталогу,\nв который хотите сохранить файл.\nВ дереве выберите файл, который хотите прочитать.\nНажмите кнопку 'Прочитать файл из устройства'.\nПримечание: файлы с одинаковыми именами в одной директории будут перезаписываться!";

        #endregion

        #region Конструкторы

        /// <summary>
        /// Builds no controls and no driver; every handler uses both, so a working form comes only
        /// from the Device overload.
        /// </summary>
        public FileSharing()
        {
        }

        /// <summary>
        /// Text the unlock box must match exactly for _passButton_Click to reveal the
        /// extra-functions panel.
        /// </summary>
        private string _pass = "4321";

        public FileSharing(Device device)
        {   
            // Controls must exist before the driver is wired, because the DataOk subscription
            // below binds the progress bar's PerformStep.
            this.InitializeComponent();

            this._selectedNodeData = new SelectedNodeData();
            this._messageBoxForm = new MessageBoxForm();
            this._passwordForm = new PasswordForm();
            this._listForDelete = new List<string>();
            this._fileDriver = new FileDriver(device, this);
            // With the bar's Step of 1, each DataOk moves it one unit; the maxima set before each
            // transfer are counted in 0x800-byte blocks.
            this._fileDriver.DataOk += HandlerHelper.CreateActionHandler(this, this._progressBar.PerformStep);
        }

        /// <summary>
        /// Setter only. True hides the unlock label, box, button and background panel, shows
        /// groupBox1 and grows the form to 767x440 with a taller tree; false brings the unlock
        /// controls back and hides groupBox1 but leaves the enlarged size.
        /// </summary>
        private bool IsVisibleElement
        {
            set
            {
                this._backgroundImagePanel.Visible = !value;
                this._passBtn.Visible = !value;
                this._password2MaskedTextBox.Visible = !value;
                this._aboutFunctionLabel.Visible = !value;
                this.groupBox1.Visible = value;
                if (value)
                {
                    this.Size = new System.Drawing.Size(767, 440);
                    this._filesOperationsGroupBox.Size = new System.Drawing.Size(448, 292);
                    this._filesInDeviceTreeView.Size = new System.Drawing.Size(298, 265);
                }
            }
        }

        /// <summary>
        /// Setter only: true hides the first password box and its change button, false shows them.
        /// </summary>
        private bool IsVisiblePassForUser
        {
            set
            {
                this._password1MaskedTextBox.Visible = !value;
                this._changePasswordBtn1.Visible = !value;
            }
        }

        /// <summary>
        /// Switches the twelve controls that start device exchanges; pickers, help buttons, the
        /// clear button, the unlock button and the first change-password button are left untouched.
        /// </summary>
        private bool IsEnabledSendCommand
        {
            set
            {
                this._filesInDeviceTreeView.Enabled = value;
                this._writeToDeviceBtn.Enabled = value;
                this._sendCommandBtn.Enabled = value;
                this._deleteFileBtn.Enabled = value;
                this._changePasswordBtn2.Enabled = value;
                this._readFileNamesInDeviceBtn.Enabled = value;
                this._writeFileToDeviceBtn.Enabled = value;
                this._readFileFromDeviceBtn.Enabled = value;
                this._checkDiskMemoryBtn.Enabled = value;
                this._diskInfoBtn.Enabled = value;
                this._createCatalogBtn.Enabled = value;
                this._resetPpzyBtn.Enabled = value;
            }
        }
        #endregion

        #region Начало работы

        #region при получении списка файлов

        /// <summary>
        /// Callback for the root listing: on the exact success text each entry becomes a top-level
        /// node; any other text is shown as the error. Controls come back in both cases.
        /// </summary>
        private void OnAllFilesReadOk(List<string> arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                foreach (string file in arg1)
                {
                    this._filesInDeviceTreeView.Nodes.Add(file);
                }
                this.IsEnabledSendCommand = true;
            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.IsEnabledSendCommand = true;
            }
        }

        /// <summary>
        /// Callback for a double-clicked node: its children are replaced with the returned entries
        /// and it is expanded; on failure the old children stay.
        /// </summary>
        private void OnAllCatalogReadOk(List<string> arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                this._selectedNodeData.Node.Nodes.Clear();
                foreach (string file in arg1)
                {
                    this._selectedNodeData.Node.Nodes.Add(file);
                }
                this._selectedNodeData.Node.Expand();
            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.IsEnabledSendCommand = true;
        }
        #endregion

        #region при отправке команды
        /// <summary>
        /// General command callback: on success a notice is shown and a non-empty reply is added as
        /// a top-level node, so replies such as DISKINFO appear in the tree.
        /// </summary>
        private void OnSendCommandComplete(string arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                System.Windows.Forms.MessageBox.Show("Команда успешно выполнена!", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (arg1 != String.Empty)
                {
                    _filesInDeviceTreeView.Nodes.Add(arg1);
                }
            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.IsEnabledSendCommand = true;
        }

        /// <summary>
        /// Same as OnSendCommandComplete without the success notice; the disk info button uses it,
        /// so its reply shows only as a tree node.
        /// </summary>
        private void OnSendCommandCompleteWithoutMessage(string arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                if (arg1 != String.Empty)
                {
                    _filesInDeviceTreeView.Nodes.Add(arg1);
                }
            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.IsEnabledSendCommand = true;
        }

        #endregion

        #region при записи файла
        /// <summary>
        /// DISKINFO step of the firmware write. The reply is split on ';' and only digits are kept
        /// from the first two parts, e.g. "total 5000;free 1200" gives 5000 and 1200. Fewer than
        /// two parts, no digits or a value beyond Int32 makes Parse throw, and the write is
        /// abandoned after a warning.
        /// </summary>
        private void OnSendCommandDiskInfoOnWriteComplete(string arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                try
                {
                    _totalSize = Int32.Parse(new string(arg1.Split(new[] { ';' })[0].Where(Char.IsDigit).ToArray()));
                    _freeSize = Int32.Parse(new string(arg1.Split(new[] { ';' })[1].Where(Char.IsDigit).ToArray()));
                }
                catch (Exception)
                {
                    MessageBox.Show("Не удалось прочитать количество свободного места на устройстве!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                try
                {
                    // Low space only warns and the write still goes ahead; a local file that can't
                    // be measured just skips the warning, its error comes later from
                    // ReadDataFromFile.
                    long a = new FileInfo(_pathInPCTextBox.Text).Length;
                    if (_freeSize < a)
                    {
                        MessageBox.Show(
                            "Недостаточно места на диске. Файл будет записан не полностью! Рекомендуется удалить файлы.",
                            "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception)
                {

                }
                // Cancelling the password dialog ends the chain without writing anything.
                if (this._passwordForm.ShowDialog() == DialogResult.OK)
                {
                    this._fileDriver.Password = this._passwordForm.Password;
                    try
                    {
                        // Firmware goes into the device's Boot catalog under its own file name;
                        // OnFileWriteOk then writes the loader or creates Boot.
                        this._fileDriver.WriteFile(this.OnFileWriteOk, this.ReadDataFromFile(this._file), "Boot\\" + Path.GetFileName(this._file));
                        this._messageBoxForm.SetProgressBarStyle(ProgressBarStyle.Marquee);
                        this._messageBoxForm.Caption = "Запись файлов";
                        this._messageBoxForm.OkBtnVisibility = false;
                        this._messageBoxForm.ShowMessage("Идет запись файла: " + this._file);
                    }
                    catch (Exception)
                    {
                        // If reading the local file or starting the write throws, the progress
                        // window is not shown.
                        this.IsEnabledSendCommand = true;
                    }
                }
            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached on every path past the parse, including straight after the write was
            // started.
            this.IsEnabledSendCommand = true;

        }

        /// <summary>
        /// DISKINFO step of an ordinary file write, with the same parsing and space warning
        /// measured against the file in _filePathTextBox; no password is asked for here.
        /// </summary>
        private void OnSendCommandDiskInfoFileWriteComplete(string arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                try
                {
                    _totalSize = Int32.Parse(new string(arg1.Split(new[] { ';' })[0].Where(Char.IsDigit).ToArray()));
                    _freeSize = Int32.Parse(new string(arg1.Split(new[] { ';' })[1].Where(Char.IsDigit).ToArray()));
                }
                catch
                {
                    MessageBox.Show("Не удалось прочитать количество свободного места на устройстве!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                try
                {
                    long a = new FileInfo(this._filePathTextBox.Text).Length;
                    if (_freeSize < a)
                    {
                        MessageBox.Show(
                            "Недостаточно места на диске. Файл будет записан не полностью! Рекомендуется удалить файлы.",
                            "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception)
                {

                }
                // Controls go off while PrepareWriteFile starts the write; if it throws, an error
                // is shown and they come back.
                this.IsEnabledSendCommand = false;
                try
                {
                    this.PrepareWriteFile();
                }
                catch (Exception)
                {
                    MessageBox.Show("Ошибка при записи файла в устройство!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    IsEnabledSendCommand = true;
                }
            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached after PrepareWriteFile returns as well as on the error paths.
            this.IsEnabledSendCommand = true;
        }

        /// <summary>
        /// Reads the whole local file with one Read call into a buffer of its length and resets the
        /// progress bar, whose maximum is whole 0x800-byte blocks by integer division: 5000 bytes
        /// give 2. FileMode.Open throws when the file is missing.
        /// </summary>
        private byte[] ReadDataFromFile(string file)
        {
            byte[] data;
            using (var binFile = new FileStream(file, FileMode.Open))
            {
                data = new byte[binFile.Length];
                binFile.Read(data, 0, data.Length);
            }
            this._progressBar.Value = 0;
            this._progressBar.Maximum = data.Length / 0x800;
            return data;
        }

        /// <summary>
        /// Firmware write callback, branching on the status text.
        /// </summary>
        private void OnFileWriteOk(bool res, string message)
        {
            switch (message)
            {
                case "Операция успешно выполнена":
                    // Once firmware is written, the loader from _progFile goes to Boot under its
                    // own name, and OnFilesWriteOk reports the end of both writes.
                    this._fileDriver.WriteFile(this.OnFilesWriteOk, this.ReadDataFromFile(this._progFile), "Boot\\" + Path.GetFileName(this._progFile));
                    this._messageBoxForm.ShowDialog("Идет запись файла загрузчика");
                    this.IsEnabledSendCommand = true;
                    break;
                case "Не найден путь":
                    // On the path-not-found status, Boot is created and CreateReadOk writes the
                    // firmware again, which comes back here; a Boot that is still not found
                    // repeats this cycle.
                    this._fileDriver.SendCommand(this.CreateReadOk, "CREATEDIR Boot", "");
                    this._messageBoxForm.ShowMessage("Создание каталога");
                    break;

                default:
                    // Any other status is shown in the progress window and ends the chain.
                    this._messageBoxForm.ShowResultMessage(message);
                    this.IsEnabledSendCommand = true;
                    break;
            }
        }

        /// <summary>
        /// Callback for CREATEDIR Boot: on success the firmware is read again from disk and written
        /// with OnFileWriteOk; on failure its status ends the chain.
        /// </summary>
        private void CreateReadOk(string str1, string str2)
        {
            if (str2 == "Операция успешно выполнена")
            {
                this._fileDriver.WriteFile(this.OnFileWriteOk, this.ReadDataFromFile(this._file), "Boot\\" + Path.GetFileName(this._file));
            }
            else 
            { 
                this._messageBoxForm.ShowResultMessage(str2);
                this.IsEnabledSendCommand = true;
            }
        }

        /// <summary>
        /// End of the firmware chain: the success text becomes a notice that both files were
        /// written, any other status is shown as is.
        /// </summary>
        private void OnFilesWriteOk(bool res, string message)
        {
            this._messageBoxForm.ShowResultMessage(message == "Операция успешно выполнена" ? "Запись файлов успешно выполнена!" : message);
            this.IsEnabledSendCommand = true;
        }
        #endregion

        #region Удаление файла
        /// <summary>
        /// Catalog delete chain. After each success the head of _listForDelete, just deleted, is
        /// dropped and the next path is sent, so entries go one at a time in list order. When the
        /// list runs out, or was empty because the catalog was deleted directly, the node leaves
        /// the tree and the selection is re-read. A failure stops the chain and keeps the remaining
        /// paths.
        /// </summary>
        private void OnCatalogDeleteOk(bool res, string message)
        {
            if (message == "Операция успешно выполнена")
            {
                if (this._listForDelete.Count != 0)
                {
                    this._listForDelete.RemoveAt(0);
                    if (this._listForDelete.Count != 0)
                    {
                        this._fileDriver.DeleteFile(OnCatalogDeleteOk, this._listForDelete[0]);
                    }
                    else
                    {
                        MessageBox.Show("Удаление успешно завершено!", "Удаление каталога", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The node is removed only after the whole chain, so the tree keeps it
                        // when any delete fails.
                        this._selectedNodeData.Node.Remove();
                        this._filesInDeviceTreeView.Refresh();
                        // After Remove the selection data follows whatever the tree now selects,
                        // which can be no node at all.
                        this._selectedNodeData.Node = this._filesInDeviceTreeView.SelectedNode;
                        this._selectedNodeData.GetAllData();
                        this.IsEnabledSendCommand = true;


                    }
                }
                else
                {
                    MessageBox.Show("Удаление успешно завершено!", "Удаление каталога", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this._selectedNodeData.Node.Remove();
                    this._filesInDeviceTreeView.Refresh();
                    this._selectedNodeData.Node = this._filesInDeviceTreeView.SelectedNode;
                    this._selectedNodeData.GetAllData();
                    this.IsEnabledSendCommand = true;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Удаление файла завершилось с ошибкой. " + message, "Удаление файла", MessageBoxButtons.OK);
                this.IsEnabledSendCommand = true;
            }
        }

        /// <summary>
        /// Single-file delete callback: on success the node leaves the tree and the selection
        /// follows the tree's; controls return either way.
        /// </summary>
        private void OnFileDeleteOk(bool res, string message)
        {
            switch (message)
            {
                case "Операция успешно выполнена":
                    System.Windows.Forms.MessageBox.Show("Удаление файла прошло успешно.", "Удаление файла", MessageBoxButtons.OK);
                    this._selectedNodeData.Node.Remove();
                    this._filesInDeviceTreeView.Refresh();
                    this._selectedNodeData.Node = this._filesInDeviceTreeView.SelectedNode;
                    this._selectedNodeData.GetAllData();
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show("Удаление файла завершилось с ошибкой. " + message, "Удаление файла", MessageBoxButtons.OK);
                    break;
            }
            this.IsEnabledSendCommand = true;
        }


        #endregion

        #region чтение списка файлов

        private void readFileNamesInDevice_Click(object sender, EventArgs e)
        {
            this.ShowFileNames();
        }

        /// <summary>
        /// Empties the whole tree, turns controls off and asks for the root listing "0:";
        /// OnAllFilesReadOk turns them back on. If the request throws, the message is shown and
        /// controls return at once.
        /// </summary>
        private void ShowFileNames()
        {
            try
            {
                this._filesInDeviceTreeView.Nodes.Clear();
                this.IsEnabledSendCommand = false;
                this._fileDriver.GetAllElementInDir(this.OnAllFilesReadOk, "GETELEMENTDIR 0:");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.IsEnabledSendCommand = true;
            }
        }

        #endregion

        #region кнопка запись

        /// <summary>
        /// Firmware write button: an empty path only gives a notice; otherwise DISKINFO goes first,
        /// so the space check and password come in its callback. Controls are not turned off here.
        /// </summary>
        private void writeToDeviceBtn_Click(object sender, EventArgs e)
        {
            if (this._pathInPCTextBox.Text == String.Empty)
            {
                MessageBox.Show("Укажите путь к файлу!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The firmware written is the file whose path is shown, typed or restored as well as chosen.
                this._file = this._pathInPCTextBox.Text;
                this._fileDriver.SendCommand(this.OnSendCommandDiskInfoOnWriteComplete, "DISKINFO", "");
            }
        }


        #endregion

        #region Отправка команды в устройство
        /// <summary>
        /// Sends the command box text unchanged with an empty third argument; the reply goes
        /// through OnSendCommandComplete.
        /// </summary>
        private void _sendCommandButton_Click(object sender, EventArgs e)
        {
            this._fileDriver.SendCommand(this.OnSendCommandComplete, this._commandTextBox.Text, "");
        } 
        #endregion

        #region Чтение прошивки из устройства
        /// <summary>
        /// Picks the firmware file on the computer (.obj filter) and shows it; cancelling keeps the
        /// previous path.
        /// </summary>
        private void readFromDeviceBtn_Click(object sender, EventArgs e)
        {
            if (this._openFileDialogFirmware.ShowDialog() == DialogResult.OK)
            {
                this._file = this._openFileDialogFirmware.FileName;
                this._pathInPCTextBox.Text = _file;
            }
        }
        #endregion

        #region Смена пароля пользователя
        /// <summary>
        /// Second change-password button: old and new passwords come from the command box, e.g.
        /// "AAAA BBBB" gives old AAAA and new BBBB. The driver carries both, so the command is just
        /// "NEWPASSWORD". Any exception is swallowed.
        /// </summary>
        private void _changePasswordButton_Click(object sender, EventArgs e)
        {
            try
            {

                string[] str = this._commandTextBox.Text.Split();
                if (!this.IsPasswordValid(str))
                {
                    MessageBox.Show("Чтобы изменить пароль, введите в поле команды старый пароль и новый пароль через пробел: (Например: АААА ББББ)", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                this._fileDriver.OldPassword = str.First();
                this._fileDriver.Password = str.Last();
                this._fileDriver.SendCommand(this.OnSendCommandComplete, "NEWPASSWORD", "");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each whitespace-separated part must be exactly four characters. Split() keeps empty
        /// parts, so "" and "AAAA  BBBB" (two spaces) fail. The count of parts is not checked:
        /// "AAAA" passes with old equal to new, and "AAAA BBBB CCCC" passes with old AAAA and new
        /// CCCC, since callers take First and Last.
        /// </summary>
        private bool IsPasswordValid(string[] passwords)
        {
            return passwords.All(t => t.Length >= 4 && t.Length <= 4);
        }

        #endregion

        #region Скрытие функций для пользователя

        /// <summary>
        /// Both setters get the same comparison: a match shows the extras and hides the first
        /// password row, a mismatch shows the unlock controls and hides the extras. The command box
        /// is cleared either way.
        /// </summary>
        private void _passButton_Click(object sender, EventArgs e)
        {
            this.IsVisiblePassForUser = this._password2MaskedTextBox.Text == this._pass;
            this.IsVisibleElement = this._password2MaskedTextBox.Text == this._pass;
            this._commandTextBox.Clear();
            
        }

        #endregion

        #region Справка по командам
        private void _infoCommandsButton_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this._comannds, "Поддерживаемые команды", MessageBoxButtons.OK);
        }
        #endregion

        #region Смена пароля(кнопка)

        /// <summary>
        /// Same flow as _changePasswordButton_Click, but the two passwords come from the first
        /// password box.
        /// </summary>
        private void _changePasswordBTN_Click(object sender, EventArgs e)
        {
            try
            {
                string[] str = this._password1MaskedTextBox.Text.Split();
                if (!this.IsPasswordValid(str))
                {
                    MessageBox.Show("Чтобы изменить пароль, введите в поле команды старый пароль и новый пароль через пробел: (Например: АААА ББББ)", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                this._fileDriver.OldPassword = str.First();
                this._fileDriver.Password = str.Last();
                this._fileDriver.SendCommand(this.OnSendCommandComplete, "NEWPASSWORD", "");
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Дерево каталогов

        /// <summary>
        /// A single click only records the selection; nothing is sent to the device.
        /// </summary>
        private void filesInDeviceTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this._selectedNodeData.Node = e.Node;
            this._selectedNodeData.GetAllData();          
        }

        /// <summary>
        /// A double click records the selection and loads that node's catalog into its children
        /// through OnAllCatalogReadOk.
        /// </summary>
        private void _filesInDeviceTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this._selectedNodeData.Node = e.Node;
            this._selectedNodeData.GetAllData();
            this.ShowFilesInCatalog(this._selectedNodeData.CatalogPath);        
        }

        /// <summary>
        /// The button checks that a node is selected; the Delete key calls DeleteNode without this
        /// check.
        /// </summary>
        private void _deleteButton_Click(object sender, EventArgs e)
        {
            
            if (!this.NodeIsSelected())return;
            this.DeleteNode(); 
            
        }

        private bool NodeIsSelected() => _selectedNodeData.Node != null;
        
        /// <summary>
        /// Both branches ask for confirmation and the password before turning controls off, so
        /// cancelling either leaves the form unchanged. A catalog is listed first so
        /// OnCatalogReadForDelete can order its contents; a file is deleted by its path directly.
        /// </summary>
        private void DeleteNode()
        {
            
            if (this._selectedNodeData.IsCatalog == true)
            {
                if (MessageBox.Show("Каталог " + this._selectedNodeData.Name + " может содержать внутри себя другие файлы. Всё равно удалить?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                if (this._passwordForm.ShowDialog() != DialogResult.OK) return;
                this.IsEnabledSendCommand = false;
                this._fileDriver.Password = this._passwordForm.Password;
                this._fileDriver.GetListForDelete(this.OnCatalogReadForDelete, "GETELEMENTDIR " + this._selectedNodeData.CatalogPath);
            }
            else if (this._selectedNodeData.IsCatalog == false)
            {
                if (MessageBox.Show("Удалить " + this._selectedNodeData.Name + "?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                if (this._passwordForm.ShowDialog() != DialogResult.OK)return;
                this.IsEnabledSendCommand = false;
                this._fileDriver.Password = this._passwordForm.Password;
                this._fileDriver.DeleteFile(this.OnFileDeleteOk, this._selectedNodeData.Path);
            }

        }

        /// <summary>
        /// Turns a catalog listing into a delete order; an empty catalog is deleted straight away.
        /// </summary>
        private void OnCatalogReadForDelete(List<string> arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                this._listForDelete.Clear();
                if (arg1.Count != 0)
                {
                    try
                    {
                       
                        // Each entry is split on ';' and its path is the sixth field without its
                        // first 13 characters, a backslash, then the first field; joining and
                        // splitting on ';' again gives one item per entry as long as no path holds
                        // a ';'.
                        List<string> names = string
                            .Join(";", arg1.Select(s => new string(s.Split(';')[5].Skip(13).ToArray())).Zip(arg1.Select(o => new string(o.Split(';')[0].ToArray())),(f, s) => f + "\\" + s)).Split(';').ToList();
                        var namesWithNumber = new List<string[]>();
                        foreach (var name in names)
                        {
                            var cutName = name.Split('\\');
                            int value;
                            // Entries whose first field ends in ']' rank 1000 minus their segment
                            // count, others rank by segment count. E.g. "X\a\f.txt" gives 3,
                            // "X\a\[s]" gives 997 and "X\[a]" gives 998.
                            if (name.EndsWith("]"))
                            {
                                value = 1000 - cutName.Length;
                            }
                            else
                            {
                                value = cutName.Length;
                            }

                            namesWithNumber.Add(new[]
                            {
                                value.ToString(),
                                name
                            });

                        }
                        
                        // Ascending rank puts files first, shallowest first, then catalogs deepest
                        // first, so contents go before their catalog; every '[' and ']' is then
                        // stripped.
                        this._listForDelete = namesWithNumber.OrderBy(o => int.Parse(o[0]))
                            .Select(s => s[1].Replace("[", "").Replace("]", "")).ToList();
                        // The catalog itself goes last, after everything inside it.
                        this._listForDelete.Add(this._selectedNodeData.CatalogPath);
                        this._fileDriver.DeleteFile(OnCatalogDeleteOk, this._listForDelete[0]);
                    }
                    catch (Exception)
                    {
                        // A malformed entry (too few fields) means the chain never starts;
                        // controls return without a message.
                        this.IsEnabledSendCommand = true;
                    }
                }
                else
                {
                    // An empty catalog is deleted by its root-prefixed path, and OnCatalogDeleteOk
                    // takes its empty-list branch.
                    this._fileDriver.DeleteFile(OnCatalogDeleteOk, this._selectedNodeData.PathWithRoot);
                }
            }            
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.IsEnabledSendCommand = true;
            }
        }

        #endregion

        #region Запись файла устройство

        /// <summary>
        /// File write button: an empty path gives a notice, otherwise DISKINFO goes first; controls
        /// are not turned off here.
        /// </summary>
        private void _writeFileToDeviceBtn_Click(object sender, EventArgs e)
        {
            if (this._filePathTextBox.Text == String.Empty)
            {
                MessageBox.Show("Укажите путь к файлу!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else this._fileDriver.SendCommand(this.OnSendCommandDiskInfoFileWriteComplete, "DISKINFO", "");

            
        }

        /// <summary>
        /// Reads the whole file and sets the progress maximum rounded up to 0x800-byte blocks, so
        /// 5000 bytes give 3. The destination is the selected node's CatalogPath, a backslash and
        /// the local file name; also rerun from OnWriteFile after open files are closed.
        /// </summary>
        public void PrepareWriteFile()
        {
            
            using (FileStream fileStream = File.OpenRead(this._filePathTextBox.Text))
            {
                byte[] readBytes = new byte[fileStream.Length];
                fileStream.Read(readBytes, 0, readBytes.Length);
                this._progressBar.Value = 0;
                this._progressBar.Maximum = (int)Math.Ceiling((double)readBytes.Length / 0x800);
                this._fileDriver.WriteFile(this.OnWriteFile, readBytes, this._selectedNodeData.CatalogPath+"\\"+Path.GetFileName(_filePathTextBox.Text));
            }
        }

        /// <summary>
        /// Write callback: success offers to relist the root; the too-many-open-files status asks
        /// the driver to close all files; the closing-all status starts the write again from disk;
        /// anything else ends with an error.
        /// </summary>
        private void OnWriteFile(bool sucсess, string mes)
        {
            switch (mes)
            {
                case "Операция успешно выполнена":
                    if (DialogResult.Yes == MessageBox.Show("Запись файла в устройство успешно завершена. Обновить список файлов корневого каталога?", "Уведомление", MessageBoxButtons.YesNo, MessageBoxIcon.Information))
                        this.ShowFileNames();
                    this.IsEnabledSendCommand = true;
                    break;
                default:
                    if (mes == "Слишком много открытых файлов")
                    {
                        // Controls stay off here; only the success and error branches turn them
                        // back on.
                        _fileDriver.CloseAllFilesCycle();
                    }
                    else if (mes == "Закрытие всех открытых файлов")
                    {
                        this.PrepareWriteFile();
                    }
                    else
                    {
                        MessageBox.Show("Ошибка при записи файла в устройство! " + mes + ".", "Внимание",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.IsEnabledSendCommand = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Callback for the reset button's FORMAT: success offers to relist the root, failure shows
        /// the status after the reset-failed text. Controls return either way.
        /// </summary>
        private void OnFormatComplete(string arg1, string arg2)
        {
            switch (arg2)
            {
                case "Операция успешно выполнена":
                    if (DialogResult.Yes == MessageBox.Show("Операция успешно выполнена. Обновить список файлов корневого каталога?", "Уведомление", MessageBoxButtons.YesNo, MessageBoxIcon.Information))
                        this.ShowFileNames();
                    break;

                default:
                    MessageBox.Show("Не удалось выполнить Сброс ППЗУ! " + arg2, "Внимание",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }

            this.IsEnabledSendCommand = true;
        }

        #endregion

        #region Чтение файла из устройства

        /// <summary>
        /// Read button: needs a selected node, a save folder and a non-empty FilePath, checked in
        /// that order; only then are controls turned off.
        /// </summary>
        private void _readFileFromDeviceBtn_Click(object sender, EventArgs e)
        {
            if (!this.NodeIsSelected()) return;
            if (this._catalogPathTextBox.Text == String.Empty)
            {
                MessageBox.Show("Укажите каталог для сохранения файла!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (this._selectedNodeData.FilePath == String.Empty)
            {
                MessageBox.Show("Файл не выбран!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                IsEnabledSendCommand = false;
                try
                {
                    this.PrepareReadFile();
                }
                catch
                {
                    MessageBox.Show("Невозможно прочитать указанный файл!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.IsEnabledSendCommand = true;
                }
            }
            
        }

        /// <summary>
        /// The maximum is the device-reported size rounded up to 2048-byte blocks: 5000 gives 3,
        /// size 0 gives 0.
        /// </summary>
        private void PrepareReadFile()
        {
            this._progressBar.Value = 0;
            this._progressBar.Maximum = (int)Math.Ceiling(this._selectedNodeData.FileSize / 2048.0);
            _fileDriver.ReadFile(this.OnReadFile, this._selectedNodeData.FilePath);
        }

        /// <summary>
        /// Read callback: success writes the bytes into the save folder under the node's name with
        /// FileMode.Create, replacing a file of the same name. Open-file statuses are handled as in
        /// OnWriteFile. Any exception, such as a file that can't be created, brings controls back
        /// with no message.
        /// </summary>
        private void OnReadFile(byte[] readBytes, string mes)
        {
            try
            {
                switch (mes)
                {
                    case "Операция успешно выполнена":

                        using (Stream outputStream = new FileStream(this._catalogPathTextBox.Text+ "\\" + this._selectedNodeData.Name, FileMode.Create))
                        {
                            outputStream.Write(readBytes, 0, readBytes.Length);
                        }
                        MessageBox.Show("Чтение файла из устройства успешно завершена.", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.IsEnabledSendCommand = true;

                        break;
                    default:
                        if (mes == "Слишком много открытых файлов")
                        {
                            _fileDriver.CloseAllFilesCycle();
                        }
                        else if (mes == "Закрытие всех открытых файлов")
                        {
                            this.PrepareReadFile();
                        }
                        else
                        {
                            MessageBox.Show("Ошибка при чтении файла из устройства! " + mes + ".", "Внимание",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.IsEnabledSendCommand = true;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                this.IsEnabledSendCommand = true;
            }
        }


        #endregion

        #region Выбор каталога

        /// <summary>
        /// Cancel keeps the previous folder; otherwise the chosen folder becomes the save target
        /// for reads.
        /// </summary>
        private void _openCatalogBtn_Click(object sender, EventArgs e)
        {
            if (this._folderBrowserDialog.ShowDialog() == DialogResult.Cancel) return;
            this._catalogPathTextBox.Text = this._folderBrowserDialog.SelectedPath;
        }

        #endregion

        #region Выбор файла

        /// <summary>
        /// Cancel keeps the previous path; otherwise the chosen file becomes the one written to the
        /// device.
        /// </summary>
        private void _openFileBtn_Click(object sender, EventArgs e)
        {
            if (this._openFileDialog.ShowDialog() == DialogResult.Cancel) return;
            this._filePathTextBox.Text = this._openFileDialog.FileName;
        } 

        #endregion

        #region Кнопка сброс списка файлов

        /// <summary>
        /// Empties the tree and re-reads the selection from it, which after Clear holds no selected
        /// node.
        /// </summary>
        private void _clearBtn_Click(object sender, EventArgs e)
        {
            this._filesInDeviceTreeView.Nodes.Clear();
            this._selectedNodeData.Node = this._filesInDeviceTreeView.SelectedNode;
            this._selectedNodeData.GetAllData();
        }

        #endregion

        #region Файлы в каталоге корневой и не только

        /// <summary>
        /// Lists one catalog into the selected node; the default "0:" is the root. A throw only
        /// brings controls back.
        /// </summary>
        private void ShowFilesInCatalog(string catalogName = "0:")
        {
            try
            {
                this.IsEnabledSendCommand = false;
                this._fileDriver.GetAllElementInDir(this.OnAllCatalogReadOk, "GETELEMENTDIR " + catalogName);
            }
            catch
            {
                this.IsEnabledSendCommand = true;
            }
        }
        #endregion

        #region Кнопка проверки диска
        /// <summary>
        /// Disk check chain: DISKINFO, then the whole disk listing, then the lost-memory estimate
        /// in OnDiskRead.
        /// </summary>
        private void _checkDiskMemoryBtn_Click(object sender, EventArgs e)
        {
            this.IsEnabledSendCommand = false;
            this._fileDriver.SendCommand(this.OnSendCommandDiskInfoComplete, "DISKINFO", "");
        }

        /// <summary>
        /// Sizes are parsed as in the write handlers, then every entry from the root down is
        /// requested for OnDiskRead.
        /// </summary>
        private void OnSendCommandDiskInfoComplete(string arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                this._totalSize = Int32.Parse(new string(arg1.Split(new[] {';'})[0].Where(Char.IsDigit).ToArray()));
                this._freeSize = Int32.Parse(new string(arg1.Split(new[] {';'})[1].Where(Char.IsDigit).ToArray()));
                this._fileDriver.GetAllElementOnDisk(this.OnDiskRead, "GETELEMENTDIR 0:");


            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.IsEnabledSendCommand = true;
            }
        }

        private void OnDiskRead(List<string> arg1, string arg2)
        {
            if (arg2 == "Операция успешно выполнена")
            {
                 // Entries starting with "[." or ';' are skipped; field three of each remaining
                 // entry is its size.
                 List<string> files = arg1.Where(s => !s.StartsWith("[.") && !s.StartsWith(";")).ToList();
                 List<string> sizes = files.Select(s => s.Split(';')[2]).ToList();
                 int sizeFiles = 0;
                 // Each size is rounded up to whole 1024-byte units, a zero size counting as one:
                 // 0, 1500 and 2048 give 1+2+2=5, so 5120 bytes.
                 foreach (string size in sizes)
                 {
                     if (Int32.Parse(size) == 0)
                     {
                         sizeFiles++;
                     }
                     else
                     {
                         sizeFiles += (int)Math.Ceiling(Double.Parse(size) / 1024);
                     }
                 }
                 sizeFiles = sizeFiles * 1024;
                 // Lost memory is total minus used minus free, floored at 0: total 100000, free
                 // 60000, used 5120 give 34880, or 34.88%, above 20 so clearing is offered. A
                 // total of zero makes the percentage NaN or infinity.
                 int lostSize = this._totalSize - sizeFiles - this._freeSize;
                 if (lostSize < 0) lostSize = 0;
                 double percentLost = Math.Round(lostSize * 100.0 / this._totalSize, 2);
                 if (percentLost > 20)
                 {
                     if (DialogResult.No == MessageBox.Show($"Процент потерянной памяти составляет {percentLost}% ({lostSize} байт). Рекомендуется очистить память. Очистить память полностью?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                     {
                         IsEnabledSendCommand = true;
                         return;
                     }
                     // FORMAT goes out with the password on the driver and an empty third
                     // argument; its reply goes through OnSendCommandComplete.
                     if (this._passwordForm.ShowDialog() == DialogResult.OK)
                     {
                         this._fileDriver.Password = this._passwordForm.Password;
                         this._fileDriver.SendCommand(this.OnSendCommandComplete, "FORMAT", "");
                     }
                     else
                     {
                         IsEnabledSendCommand = true;
                     }
                 }
                 else
                 {
                     MessageBox.Show($"Проверка успешно завершена. Показатели в пределах нормы. Процент потерянной памяти составляет {percentLost}%" + $" ({lostSize} байт).", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Information);
                     IsEnabledSendCommand = true;
                 }
            }
            else
            {
                MessageBox.Show(arg2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                IsEnabledSendCommand = true;
            }
        }

        #endregion

        #region Информация о диске
        /// <summary>
        /// The DISKINFO reply only appears as a new tree node.
        /// </summary>
        private void _diskInfoBtn_Click(object sender, EventArgs e)
        {
            this.IsEnabledSendCommand = false;
            this._fileDriver.SendCommand(this.OnSendCommandCompleteWithoutMessage, "DISKINFO", "");
        }
        #endregion

        #region Удаление на (програмное) клавишу delete

        /// <summary>
        /// Any key other than Delete is ignored.
        /// </summary>
        private void _filesInDeviceTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete) return;
            DeleteNode();
        }
        #endregion

        #region справка(кнопки)

        private void _helpWrite_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this._helpOnWrite, "Справка", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void _helpRead_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this._helpOnRead, "Справка", MessageBoxButtons.OK, MessageBoxIcon.Information);
        } 
        #endregion

        #region Создание каталога

        /// <summary>
        /// The typed name follows one space; an empty box sends "CREATEDIR " as it is. Controls are
        /// not turned off.
        /// </summary>
        private void _createCatalogBtn_Click(object sender, EventArgs e)
        {
            this._fileDriver.SendCommand(this.OnSendCommandComplete, "CREATEDIR " + this._catalogNameTextBox.Text, "");
        } 
        #endregion

        #region Запись путей в xml для .FileSharing
        /// <summary>
        /// The firmware box goes to Firmware, _filePathTextBox to FileRead and _catalogPathTextBox
        /// to FileWrite; Save keeps them for the next LoadPaths.
        /// </summary>
        private void FileSharing_FormClosed(object sender, FormClosedEventArgs e)
        {
            Properties.Settings.Default.Firmware = this._pathInPCTextBox.Text;
            Properties.Settings.Default.FileRead = this._filePathTextBox.Text;
            Properties.Settings.Default.FileWrite = this._catalogPathTextBox.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Mirror of the mapping in FileSharing_FormClosed; the boxes are disabled, so these
        /// settings and the pickers are what fill them.
        /// </summary>
        private void LoadPaths()
        {
            this._pathInPCTextBox.Text = Properties.Settings.Default.Firmware;
            this._filePathTextBox.Text = Properties.Settings.Default.FileRead;
            this._catalogPathTextBox.Text = Properties.Settings.Default.FileWrite;
        }

        /// <summary>
        /// Paths are restored first, then the root is listed, so the tree fills as the form opens.
        /// </summary>
        private void FileSharing_Load(object sender, EventArgs e)
        {
            this.LoadPaths();
            this.ShowFileNames();
        }
        #endregion

        #region Сброс ППЗУ

        /// <summary>
        /// Reset: confirm, ask the password, then send FORMAT with the password as third argument;
        /// OnFormatComplete brings controls back.
        /// </summary>
        private void _resetPpzyBtn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены что хотите сбросить ППЗУ?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            if (this._passwordForm.ShowDialog() != DialogResult.OK) return;
            this.IsEnabledSendCommand = false;
            this._fileDriver.SendCommand(this.OnFormatComplete, "FORMAT", this._passwordForm.Password);
        }

        #endregion

        #endregion
    }
}
