/*
 * Reads the logic program back from the device through a chain of file-driver callbacks. The
 * button handler checks the connection and transport, lets the user close the open project, and
 * then asks for jlist.xml. ReadStarted loads the journal lists from that file and starts reading
 * logarch.zip. OnArchRead unpacks the archive and rebuilds the tabs from it. A fresh _formCheck is
 * created for each run and carries the progress and result messages across all three steps.
 */
namespace SYREDOR.MRUNIVERSAL.BSBGL
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using SYREDOR.Forms;
    using Unicon.Common.Connection;
    using SYREDOR.MBServer;

    public partial class BSBGLEF
    {
        /// <summary>
        /// Journal list file on the device, read here and by the emulation start, and written by
        /// WriteSignalsAjSj.
        /// </summary>
        private const string JOURNAL_LIST_FILE_NAME = "jlist.xml";
        private SYREDOR.Devices.FileOperationsForFileSharing.FileDriver _fileDriver2;


        private void OpenFromDeviceBtnClick(object sender, EventArgs e)
        {
            // Either a live connection or connection mode is enough to continue. When tabs are
            // open, FileCloseProject asks about saving, and Cancel, or a save that fails, aborts
            // the read.
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (this._filler.TabPages.Count != 0 && this.FileCloseProject() == DialogResult.Cancel) return;
            // ModbusOnTcp is always refused and RTU below 921600 baud is refused. ModbusTcp and
            // fast RTU continue.
            switch (this._device.MB.ModbusType)
            {
                case ModbusType.ModbusOnTcp:
                    new InfoForm(SYREDOR.Forms.Message.SoftSignalNotGot767NoFblock).Show();
                    return;
                case ModbusType.ModbusRtu:
                    if (this._device.MB.BaudeRate < 921600)
                    {
                        new InfoForm(SYREDOR.Forms.Message.SoftSignalNotGotAsuTP).Show();
                        return;
                    }
                    break;
            }


            if (DialogResult.No == MessageBox.Show("Загрузить архив логической программы из устройства?",
                                                        "Прочитать архив", MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Question)) return;
            this._formCheck = new MessageBoxForm();
            // A false return means the read could not be started. The driver is then told to close
            // all open files and the user is asked to retry.
            if (!this._fileDriver.ReadFile(this.ReadStarted, JOURNAL_LIST_FILE_NAME))
            {
                this._fileDriver.CloseAllFilesCycle();
                MessageBox.Show("Повторите загрузку. Закрываются все открытые файлы.", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                this._formCheck.Caption = "Загрузка списка";
                this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                this._formCheck.OkBtnVisibility = false;
                this._formCheck.ShowDialog("Идет загрузка списка сигналов ЖА и ЖС");
            }
        }

        /// <summary>
        /// A non-empty file fills the journal lists. On an empty or null result, the driver message
        /// picks the step. Too many open files triggers closing all files, and the close-all
        /// completion message restarts the list read, both returning before the archive read. Any
        /// other failure only warns, so the journal lists keep their previous contents and the
        /// archive read still starts.
        /// </summary>
        private void ReadStarted(byte[] readBytes, string mes)
        {
            if (readBytes != null && readBytes.Length != 0)
            {
                this.SetLists(readBytes);
            }
            else
            {
                switch (mes)
                {
                    case "Слишком много открытых файлов":
                        this._fileDriver.CloseAllFilesCycle();
                        return;
                    case "Закрытие всех открытых файлов":
                        this._fileDriver.ReadFile(this.ReadStarted, JOURNAL_LIST_FILE_NAME);
                        return;
                    default:
                        MessageBox.Show($"Невозможно прочитать файл {JOURNAL_LIST_FILE_NAME}. {mes}", "Внимание",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

                }

            }
            //reading
            if (!this._fileDriver.ReadFile(this.OnArchRead, ARH_NAME))
            {
                MessageBox.Show("Файл \"logarch.zip\" уже используется. Дождитесь завершения предыдущей операции или перезагрузите устройство", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                this._formCheck.Caption = "Чтение архива";
                this._formCheck.ShowMessage("Идет загрузка архива. Пожалуйста, подождите");
            }
        }

        /// <summary>
        /// A busy device or busy file system is retried after a one-second pause while FailCounter
        /// is below 2. That allows two retries: the third busy answer falls through and is reported
        /// as an error. The sleep blocks whichever thread runs this callback.
        /// </summary>
        private void OnArchRead(byte[] readBytes, string mess)
        {
            if ((this._fileDriver.MessagesDictionary[ERROR_DEVICE_BUSY] == mess || this._fileDriver.MessagesDictionary[ERROR_FILE_SYSTEM_BUSY] == mess) && this._fileDriver.FailCounter < 2)
            {
                this._fileDriver.FailCounter++;
                Thread.Sleep(1000);
                this._fileDriver.ReadFile(this.OnArchRead, ARH_NAME);
            }
            else
            {
                this._fileDriver.FailCounter = 0;
                try
                {
                    // An empty read is turned into an exception carrying the driver message, so
                    // the generic catch shows that text. An ArgumentOutOfRangeException from
                    // unpacking or loading is reported as a damaged archive instead.
                    if (readBytes.Length != 0)
                    {
                        this.LoadProjectFromBin(this.Uncompress(readBytes));
                        this._formCheck.ShowResultMessage("Проект успешно загружен из устройства");
                    }
                    else
                    {
                        throw new Exception(mess);
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    mess = "Ошибка разархивирования схемы. Файл архива поврежден";
                    this._formCheck.Caption = "Ошибка";
                    this._formCheck.ShowResultMessage(mess);
                }
                catch (Exception)
                {
                    this._formCheck.Caption = "Ошибка";
                    this._formCheck.ShowResultMessage(mess);
                }
            }
        }
    }
}
