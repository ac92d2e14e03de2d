/*
 * Lists the files of the device's oscillogram directory in a checked list, saves checked files to
 * a local folder, deletes them from the device, and shows disk information, all through one
 * FileDriver. Each command follows the same path: the button handler disables the command controls
 * through IsEnabledSendCommand, sends one request with a callback, and the callback then either
 * re-enables the controls or moves a cycle on to the next file. The read and delete cycles share
 * _checkedItemIndex, and reading also hands the current file name to OnReadFile through _text, so
 * only one operation may run at a time. List entries are ';'-separated strings: field 0 is the
 * file name and field 2 is its size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.FileOperationsForFileSharing;

namespace SYREDOR.Forms.FileOperations
{
    public partial class FileOperationsForm : Form
    {
        #region [Private fields]
        /// <summary>
        /// Shown by _helpRead_Click; the overwrite warning matches the FileMode.Create used in
        /// OnReadFile.
        /// </summary>
        private readonly string _helpOnRead = "Нажмите кнопку 'C' и выберите путь к каталогу,\nв который хотите сохранить файл/файлы." +
            "\nПримечание: файлы с одинаковыми именами в одной директории будут перезаписываться!";
        /// <summary>
        /// Created in the Device constructor; every device command on this form goes through it.
        /// </summary>
        private readonly FileDriver _fileDriver;

        /// <summary>
        /// Name of the file currently being read; ReadCycle sets it before sending the request and
        /// OnReadFile uses it to build the save path, so it must not change in between.
        /// </summary>
        private string _text;
        /// <summary>
        /// Position in CheckedItems of the next file to read or delete; reset to 0 before each
        /// cycle and advanced before each request.
        /// </summary>
        private int _checkedItemIndex;
        #endregion [Private fields]

        #region [Ctor's]
        public FileOperationsForm()
        {
        }
        public FileOperationsForm(Device device)
        {
            // InitializeComponent must run first, because the DataOk subscription below refers to
            // _progressBar.
            this.InitializeComponent();
            this._fileDriver = new FileDriver(device, this);
            // Each DataOk advances the bar by Step, which the designer sets to 1, so ReadCycle
            // sizes Maximum in those units.
            this._fileDriver.DataOk += HandlerHelper.CreateActionHandler(this, _progressBar.PerformStep);
        }
        #endregion [Ctor's]

        /// <summary>
        /// Cвойство, отвечающее за возможность нажатия кнопок чтения и записи.
        /// </summary>
        private bool IsEnabledSendCommand
        {
            // Write-only switch for the list and the four device-command buttons; clear, close,
            // help and the 'C' button are never disabled here.
            set
            {
                _filesInDeviceCheckedListBox.Enabled = value;
                _deleteFileBtn.Enabled = value;
                _readFileNamesInDeviceBtn.Enabled = value;
                _readFileFromDeviceBtn.Enabled = value;
                _diskInfoBtn.Enabled = value;
            }
        }

        #region [Handler]

        /// <summary>
        /// Метод, вызываемый при окончании переписи файлов из устройства.
        /// </summary>
        private void OnAllFilesReadOk(List<string> listFiles, string message)
        {
            // Success is recognised only by this exact status text; any other text is shown as an
            // error. Items are appended, which is why ShowFileNames clears the list first.
            if (message == "Операция успешно выполнена")
            {
                foreach (var file in listFiles)
                {
                    _filesInDeviceCheckedListBox.Items.Add(file);
                }
            }
            else
            {
                MessageBox.Show(message, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);   
            }
            IsEnabledSendCommand = true;
        }

        /// <summary>
        /// Метод, вызываемый по завершении выполнения команды.
        /// </summary>
        private void OnSendCommandCompleteWithoutMessage(string mes, string mes2)
        {
            // mes carries the command's result text and mes2 its status; on success a non-empty
            // result replaces the whole list with one line.
            if (mes2 == "Операция успешно выполнена")
            {
                if (mes != string.Empty)
                {
                    _filesInDeviceCheckedListBox.Items.Clear();
                    _filesInDeviceCheckedListBox.Items.Add(mes);
                }
            }
            else
            {
                MessageBox.Show(mes2, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            IsEnabledSendCommand = true;
            // Turned off again after the general enable, so the info line cannot be saved or
            // deleted as a file; they stay off until a later step enables all commands, such as
            // listing files.
            _deleteFileBtn.Enabled = false;
            _readFileFromDeviceBtn.Enabled = false;
        }

        /// <summary>
        /// Метод, вызываемый по завершении удаления файла
        /// </summary>
        private void OnFileDeleteOk(bool res, string message)
        {
            // On success the cycle continues; on failure it stops here, and files deleted earlier
            // in the run remain in the list, because items are only removed after the last delete.
            if (message == "Операция успешно выполнена")
            {
                DeleteCycle();
            }
            else
            {
                MessageBox.Show("Удаление файла завершилось с ошибкой. " + message, "Удаление файла", MessageBoxButtons.OK);
                IsEnabledSendCommand = true;
            }
        }

        /// <summary>
        /// Цикл для удаления файлов.
        /// </summary>
        private void DeleteCycle()
        {
            // Sends one delete per call and returns; OnFileDeleteOk calls back in, so files go out
            // one by one in CheckedItems order. With 3 checked items, calls send indices 0, 1 and
            // 2, and the fourth call finds Count == index == 3 and finishes.
            if (_filesInDeviceCheckedListBox.CheckedItems.Count > _checkedItemIndex)
            {
                object checkedItem = _filesInDeviceCheckedListBox.CheckedItems[_checkedItemIndex];
                // "a.dat;x;2048" gives "Osc\a.dat".
                string fileName = "Osc\\" + new string(checkedItem.ToString().Split(';')[0].ToArray());
                // Advanced before sending, so the callback's next DeleteCycle call picks the
                // following item.
                _checkedItemIndex++;
                _fileDriver.DeleteFile(OnFileDeleteOk, fileName);
            }
            else if (_filesInDeviceCheckedListBox.CheckedItems.Count == _checkedItemIndex && _checkedItemIndex != 0)
            {
                // Walks backward so that removing an item does not shift the indices still to be
                // visited.
                for (int i = _filesInDeviceCheckedListBox.Items.Count - 1; i >= 0; i--)
                {
                    if (_filesInDeviceCheckedListBox.GetItemChecked(i))
                    {
                        _filesInDeviceCheckedListBox.Items.Remove(_filesInDeviceCheckedListBox.Items[i]);
                    }
                }
                MessageBox.Show("Удаление файла/файлов прошло успешно.", "Удаление файлов", MessageBoxButtons.OK, MessageBoxIcon.Information);
                IsEnabledSendCommand = true;
            }
        }
        #endregion [Handler]

        #region [Event Handlers]

        /// <summary>
        /// Event при нажатии на кнопку получения имен всех файлов в устройстве.
        /// </summary>
        private void readFileNamesInDevice_Click(object sender, EventArgs e)
        {
            ShowFileNames();
        }

        /// <summary>
        /// Метод, который считывает имена файлов в устройстве.
        /// </summary>
        private void ShowFileNames()
        {
            try
            {
                // Cleared before the request because OnAllFilesReadOk appends to the list.
                _filesInDeviceCheckedListBox.Items.Clear();

                IsEnabledSendCommand = false;
                this._fileDriver.GetAllElementInDir(OnAllFilesReadOk, "GETELEMENTDIR OSC");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Reached only if issuing the request throws; otherwise the callback re-enables
                // the controls.
                this.IsEnabledSendCommand = true;
            }
        }

        /// <summary>
        /// Event при нажатии на кнопку удаления файла
        /// </summary>
        private void _deleteButton_Click(object sender, EventArgs e)
        {
            DeleteFiles();
        }

        /// <summary>
        /// Метод, отвечающий за удаление файлов с устройства.
        /// </summary>
        private void DeleteFiles()
        {
            if (MessageBox.Show("Удалить отмеченные файлы?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                DialogResult.No)
                return;

            this._checkedItemIndex = 0;
            // Set on the driver before any delete request is sent.
            this._fileDriver.Password = "АААА";
            // With nothing checked, nothing is sent and the controls stay enabled.
            if (_filesInDeviceCheckedListBox.CheckedItems.Count > 0)
            {
                this.IsEnabledSendCommand = false;
                DeleteCycle();
            }
        }

        /// <summary>
        /// Event при нажатии на кнопку чтения файла из устройства
        /// </summary>
        private void _readFileFromDeviceBtn_Click(object sender, EventArgs e)
        {
            // The text box is disabled, so a path can only come from the 'C' button's folder
            // dialog.
            if (_catalogPathTextBox.Text == string.Empty)
            {
                MessageBox.Show("Укажите каталог для сохранения файлов!", "Внимание", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            // Returns before the controls are disabled, so an empty selection leaves the form
            // usable.
            if (this._filesInDeviceCheckedListBox.CheckedItems.Count == 0)
            {
                return;
            }
            this.IsEnabledSendCommand = false;

            this._checkedItemIndex = 0;
            ReadCycle();
        }

        /// <summary>
        /// Цикл для чтения файлов
        /// </summary>
        private void ReadCycle()
        {
            // Same one-request-per-call pattern as DeleteCycle; OnReadFile calls back in after
            // saving each file.
            if (this._filesInDeviceCheckedListBox.CheckedItems.Count > this._checkedItemIndex)
            {
                object checkedItem = this._filesInDeviceCheckedListBox.CheckedItems[this._checkedItemIndex];
                this._text = new string(checkedItem.ToString().Split(';')[0].ToArray());

                // The size field is rounded up to a multiple of 1024: a size of 3000 gives
                // ceil(2.93) = 3, so 3072.
                int fileLength = ((int)Math.Ceiling(double.Parse(checkedItem.ToString().Split(';')[2]) / 1024)) * 1024;

                this._checkedItemIndex++;
                this._progressBar.Value = 0;
                // For 3072 the maximum becomes ceil(1.5) = 2 DataOk steps.
                this._progressBar.Maximum = (int)Math.Ceiling(fileLength / 2048.0);
                // Only failures while issuing the request are caught here; a failed read arrives
                // as a status in OnReadFile.
                try
                {
                    string fileName = "Osc\\" + this._text;
                    this._fileDriver.ReadFile(this.OnReadFile, fileName);
                }
                catch
                {
                    MessageBox.Show("Невозможно прочитать указанный файл!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.IsEnabledSendCommand = true;
                }
            }
            else if (this._filesInDeviceCheckedListBox.CheckedItems.Count == this._checkedItemIndex && this._checkedItemIndex != 0)
            {
                MessageBox.Show("Чтение файла/ов из устройства успешно завершено.",
                  "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.IsEnabledSendCommand = true;
            }
        }

        /// <summary>
        /// Метод, вызываемый по завершении чтения файла из устройства
        /// </summary>
        private void OnReadFile(byte[] readBytes, string mes)
        {
            try
            {
                switch (mes)
                {
                    // Writes the bytes to the chosen folder under _text, replacing any existing
                    // file, then starts the next file.
                    case "Операция успешно выполнена":
                        string filePath = GetTargetPath(_catalogPathTextBox.Text, this._text);
                        // A name that resolves outside the folder stops the whole cycle; the
                        // remaining files are not read.
                        if (filePath == null)
                        {
                            MessageBox.Show("Недопустимое имя файла: " + this._text, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.IsEnabledSendCommand = true;
                            break;
                        }
                        using (FileStream file = new FileStream(filePath, FileMode.Create))
                        {
                            file.Write(readBytes, 0, readBytes.Length);
                        }
                        ReadCycle();
                        break;
                    default:
                        MessageBox.Show("Ошибка при чтении файла из устройства! " + mes + ".", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.IsEnabledSendCommand = true;
                        break;
                }
            }
            catch
            {
                // Any exception, such as an I/O error while writing, ends the cycle silently with
                // the controls re-enabled.
                this.IsEnabledSendCommand = true;
            }
        }

        /// <summary>
        /// Возвращает полный путь к файлу внутри выбранного каталога или null, если имя выводит за его пределы.
        /// </summary>
        private static string GetTargetPath(string folder, string fileName)
        {
            // The trailing separator keeps a sibling such as "C:\Data2" from passing as inside
            // "C:\Data".
            string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // Example: folder "C:\Data" and name "..\x.bin" resolve to "C:\x.bin", which does not
            // start with "C:\Data\", so null is returned. The comparison ignores case.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
        }

        /// <summary>
        /// Event при нажатии на кнопку 'C'
        /// </summary>
        private void _openCatalogBtn_Click(object sender, EventArgs e)
        {
            // Cancelling keeps the previously chosen path.
            if (this._folderBrowserDialog.ShowDialog() == DialogResult.Cancel)
                return;
            this._catalogPathTextBox.Text = this._folderBrowserDialog.SelectedPath;
        }

        /// <summary>
        /// Event при нажатии на кнопку 'Очистить'
        /// </summary>
        private void _clearBtn_Click(object sender, EventArgs e)
        {
            // Only the list is cleared; the folder path and the progress bar keep their values.
            this._filesInDeviceCheckedListBox.Items.Clear();
        }

        /// <summary>
        /// Event при нажатии на кнопку инфо о диске
        /// </summary>
        private void _diskInfoBtn_Click(object sender, EventArgs e)
        {
            this.IsEnabledSendCommand = false;
            // Sent with an empty argument; the reply is shown as the only line of the list by
            // OnSendCommandCompleteWithoutMessage.
            this._fileDriver.SendCommand(this.OnSendCommandCompleteWithoutMessage, "DISKINFO", "");
        }
        #endregion [Event Handlers]

        private void _helpRead_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this._helpOnRead, "Справка", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
