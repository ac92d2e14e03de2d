/*
 * Moves one configuration file of up to 14 KB between a disk file and the device's memory using
 * two memory entities: a description block at 0xE000 with the file's size and name, and a data
 * block at 0xE010 with the content as 7168 16-bit words. A write runs as a chain: the button calls
 * WriteDescription, the finished description save calls WriteData, and the finished data save
 * calls FileWrited. A read runs the same way: the loaded description supplies the suggested file
 * name, then the loaded data is turned back into bytes and saved where the user chooses. Each slot
 * written or read advances the progress bar one step, and any failure resets it with an error
 * status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.Compance;
using Unicon.Common.Connection;

namespace SYREDOR.Forms.FileSharing
{
    public partial class FileSharingOld : Form
    {
        #region [Private fields]

        /// <summary>
        /// Data block mapped at 0xE010; its slot count sets the progress bar's range.
        /// </summary>
        private MemoryEntity<FileStorageStruct> _fileStorage;
        /// <summary>
        /// Description block at 0xE000. It must be saved first, because its save completion starts
        /// the data write.
        /// </summary>
        private MemoryEntity<DescriptionFileStorageStruct> _descriptionFileStorage;
        private readonly Device _device;
        /// <summary>
        /// Raw file bytes kept between WriteDescription and WriteData, since the data write only
        /// starts from the description's completion event.
        /// </summary>
        private byte[] _writeData;
        private ushort _sizeFile;
        private ushort[] _nameFile;
        private OpenFileDialog _openFileDialog = new OpenFileDialog();
        private SaveFileDialog _saveFileDialog = new SaveFileDialog();

        #endregion [Private fields]

        #region [C-tor]

        public FileSharingOld()
        {
        }

        public FileSharingOld(Device device)
        {
            // InitializeComponent must run before InitFileStorageStruct, which builds a delegate
            // from the progress bar's PerformStep and needs the bar to exist already.
            this.InitializeComponent();
            this._device = device;
            this.InitFileStorageStruct();
            this.InitDescriptionFileStorageStruct();
            this._openFileDialog = new OpenFileDialog
            {
                DefaultExt = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                Filter = "CFG files (*.cfg)|*.cfg|All files (*.*)|*.*"
            };
            this._saveFileDialog = new SaveFileDialog
            {
                DefaultExt = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = "CFG files (*.cfg)|*.cfg|All files (*.*)|*.*"
            };
            // With Step = 1, each per-slot ReadOk or WriteOk moves the bar one slot, so the bar
            // fills exactly when every slot has been exchanged.
            this._exchangeProgressBar.Maximum = this._fileStorage.Slots.Count;
        }

        #endregion [C-tor]



        #region [Help members]

        private void InitFileStorageStruct()
        {
            this._fileStorage = new MemoryEntity<FileStorageStruct>("FileStorageStruct", this._device, 0xE010, 64);
            // The per-slot events drive the progress bar, and the All* events end the operation
            // with a status message.
            this._fileStorage.WriteOk += HandlerHelper.CreateHandler(this, this._exchangeProgressBar.PerformStep);
            this._fileStorage.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, FileWrited);
            this._fileStorage.WriteFail += HandlerHelper.CreateHandler(this, WriteFault);
            this._fileStorage.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, WriteFault);

            this._fileStorage.ReadOk += HandlerHelper.CreateHandler(this, this._exchangeProgressBar.PerformStep);
            this._fileStorage.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, AllReadFileOk);
            this._fileStorage.ReadFail += HandlerHelper.CreateHandler(this, ReadFail);
            this._fileStorage.AllReadFail += HandlerHelper.CreateReadArrayHandler(this, ReadFail);
        }

        private void InitDescriptionFileStorageStruct()
        {
            this._descriptionFileStorage = new MemoryEntity<DescriptionFileStorageStruct>("DescriptionFileStorageStruct", this._device, 0xE000, 64);
            // Finishing the description save starts the data save, so the data never goes out
            // before the size and name are stored.
            this._descriptionFileStorage.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, WriteData);
            this._descriptionFileStorage.WriteFail += HandlerHelper.CreateHandler(this, WriteFault);
            this._descriptionFileStorage.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, WriteFault);
            // Finishing the description load goes on to DescriptionAllReadOk, which in turn starts
            // the data load.
            this._descriptionFileStorage.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, DescriptionAllReadOk);
            this._descriptionFileStorage.ReadFail += HandlerHelper.CreateHandler(this, ReadFail);
            this._descriptionFileStorage.AllReadFail += HandlerHelper.CreateReadArrayHandler(this, ReadFail);
        }


        private void WriteDescription()
        {
            using (FileStream readCfgFile = new FileStream(this._openFileDialog.FileName, FileMode.Open))
            {
                this._writeData = new byte[readCfgFile.Length];
                readCfgFile.Read(this._writeData, 0, this._writeData.Length);
                this._sizeFile = (ushort)readCfgFile.Length;
                // The name is encoded with the system default code page and packed into 16-bit
                // words for the description block.
                this._nameFile = Common.TOWORDS(Encoding.Default.GetBytes(this._openFileDialog.SafeFileName), true);
            }
            // 14 * 1024 = 14336 bytes, which equals the 7168 words of FileStorageStruct. The check
            // comes before anything is sent, so an oversized file leaves the device untouched.
            if (this._writeData.Length > 14*1024)
            {
                throw new Exception("Размер файла не должен превышать 14 кб!");
            }
            this._descriptionFileStorage.Value.SizeFile = this._sizeFile;
            this._descriptionFileStorage.Value.SetName(this._nameFile);
            // The TimeSpan argument is 500 ticks, not milliseconds.
            this._descriptionFileStorage.SaveStruct(new TimeSpan(500L));
        }

        private void WriteData()
        {
            // Fixed at the full 7168-word block, so the unused words after the file stay zero.
            ushort[] data = new ushort[7168];
            // Rounds up to whole words. For example, a 5-byte file gives 5 / 2 + 1 = 3 words, and
            // the last word's spare byte stays zero.
            ushort[] writeData = new ushort[(this._writeData.Length % 2 == 0) ? this._writeData.Length / 2 : this._writeData.Length / 2 + 1];
            try
            {
                Buffer.BlockCopy(this._writeData, 0, writeData, 0, this._writeData.Length);
                writeData.CopyTo(data, 0);
            }
            catch (Exception)
            {
                this._statusText.Text = "Ошибка записи файла";
                this._exchangeProgressBar.Value = 0;
                return;
            }
            FileStorageStruct fileStorage = new FileStorageStruct();
            // The word buffer is turned back into bytes to fill the struct, and the whole block is
            // then saved.
            fileStorage.InitStruct(Common.TOBYTES(data, false));
            this._fileStorage.Value = fileStorage;
            this._fileStorage.SaveStruct(new TimeSpan(1000L));
        }

        private void WriteFault()
        {
            this._exchangeProgressBar.Value = 0;
            this._statusText.Text = "Ошибка записи файла!";
        }

        private void FileWrited()
        {
            // Fills the bar outright instead of relying on the per-slot step count.
            this._exchangeProgressBar.Value = this._exchangeProgressBar.Maximum;
            this._statusText.Text = "Файл записан!";
            MessageBox.Show("Файл успешно записан!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void DescriptionAllReadOk()
        {
            string nameFile = this._descriptionFileStorage.Value.NameFile;
            this._saveFileDialog.FileName = nameFile;
            // The data load is started only here, after the name is known, so the save dialog
            // already suggests the device's file name.
            this._fileStorage.LoadStruct(new TimeSpan(500L));
        }

        private void AllReadFileOk()
        {
            List<byte> data = new List<byte>();
            List<ushort> tempData = this._fileStorage.Value.FileStorage.ToList();
            // Drops every zero word, which removes the padding after the file. A zero word inside
            // the content is dropped too.
            tempData.RemoveAll(item => item.Equals((ushort)0));
            for (int i = 0; i < tempData.Count; i++)
            {
                byte[] temp = Common.TOBYTE(tempData[i], true);
                data.AddRange(temp);
            }
            // The dialog opens only after the data has fully arrived. Cancelling it discards that
            // data.
            if (this._saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                using (FileStream readCFGFile = new FileStream(this._saveFileDialog.FileName, FileMode.Create))
                {
                    // The bytes are written as they were read, without any text decoding.
                    readCFGFile.Write(data.ToArray(), 0, data.Count);
                }
                this._statusText.Text = "Файл сохранен!";
                this._exchangeProgressBar.Value = this._exchangeProgressBar.Maximum;
                MessageBox.Show("Файл успешно сохранен!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                this._exchangeProgressBar.Value = 0;
                this._statusText.Text = "Сохранение файла отменено";
            }
        }

        private void ReadFail()
        {
            this._exchangeProgressBar.Value = 0;
            this._statusText.Text = "Ошибка чтения файла";
        }
        #endregion [Help members]

        #region [Event Handlers]

        private void FileSharingOld_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removes the queued requests of both blocks so that no exchange keeps running for a
            // closed form.
            this._fileStorage.RemoveStructQueries();
            this._descriptionFileStorage.RemoveStructQueries();
        }

        private void _choiseFileButton_Click(object sender, EventArgs e)
        {
            this._openFileDialog.ShowDialog();
            // A cancelled dialog leaves the previous FileName, which may be empty. The write
            // button is enabled only for a non-empty path.
            this._pathForFileMTB.Text = this._openFileDialog.FileName;
            this._writeFileButton.Enabled = this._pathForFileMTB.Text != "";
        }

        private void _writeFileButton_Click(object sender, EventArgs e)
        {
            // The click is ignored without any message unless the device is connected or in
            // connection mode.
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode)
                return;
            this._exchangeProgressBar.Value = 0;
            try
            {
                this.WriteDescription();
                this._statusText.Text = "Идет запиcь файла...";
            }
            catch (Exception exception)
            {
                // Every exception from WriteDescription, including file-open errors, shows this
                // size message. The real cause appears only in the status text.
                MessageBox.Show("Размер файла не должен превышать 14 кб!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this._statusText.Text = @"Ошибка записи файла. " + exception.Message;
            }
        }

        private void _readFileButton_Click(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode)
                return;
            this._exchangeProgressBar.Value = 0;
            this._statusText.Text = "Чтение файла...";
            // Only the description is requested here. The data read follows from
            // DescriptionAllReadOk.
            this._descriptionFileStorage.LoadStruct(new TimeSpan(500L));
        }
        #endregion [Event Handlers]
    }

    public class FileStorageStruct : StructBase
    {
        /// <summary>
        /// 7168 words give 14336 bytes, the same as the 14 KB limit in WriteDescription.
        /// </summary>
        [Layout(0, Count = 7168)] private ushort[] _fileStorage;

        [BindingProperty(0)]
        public ushort[] FileStorage
        {
            get { return this._fileStorage; }
            set { this._fileStorage = value; }
        }
    }
}
