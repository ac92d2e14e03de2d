/*
 * Writes the project to the device and starts emulation. On fast links the button handler checks
 * the project, packs it into _compressedZip and compiles it, then writes the signature file
 * commonp.xml and the journal list file jlist.xml. After that it deletes the old logarch.zip and
 * calls SaveCompiledProject, whose page-by-page program write is finished by handlers in the main
 * file. Those handlers then write the archive and start polling signals. Slow links skip the file
 * steps and go straight to SaveCompiledProject. Emulation instead reads the journal lists and
 * archive back, loads and compiles them without prompts, and starts polling.
 */
namespace SYREDOR.MRUNIVERSAL.BSBGL
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using SYREDOR.Devices;
    using SYREDOR.Devices.FileOperationsForFileSharing;
    using SYREDOR.Forms;
    using SYREDOR.Forms.FileOperations;
    using Unicon.Common.Connection;
    using SYREDOR.MBServer;
    using SchemeEditorSystem;
    using SchemeEditorSystem.ResourceLibs;

    public partial class BSBGLEF
    {
        /// <summary>
        /// Result codes used as keys into the driver's MessagesDictionary, because callbacks only
        /// receive the message text and are matched by comparing it with these entries.
        /// </summary>
        private const int ERROR_OK = 0;
        private const int ERROR_MEMORY_FULL = 107;
        private const int ERROR_DEVICE_BUSY = 115;
        private const int ERROR_FILE_SYSTEM_BUSY = 116;

        #region Загрузка в устройство под кнопкой
        /// <summary>
        /// Начало загрузки в устройство
        /// </summary>
        private async void StartWriteToDeviceMainArchive(object sender, EventArgs e)
        {
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (!Checking.Check(true, this._filler, this._device.Info)) return;
            // Awaited, so IsNotCanWriteConfig is read after the device's block configuration has
            // finished loading.
            await this._device.LoadBlockConfigAndGroup();
            if (this._device.IsNotCanWriteConfig)
            {
                MessageBox.Show("Запись логики заблокирована!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Packing happens before the confirmation and the compile. An empty array, which
            // MakeBinFromXml produces for a project with no tabs, ends the handler without any
            // message.
            this._compressedZip = this.CompresseProject();
            if (this._compressedZip.Length == 0) return;
            if (MessageBox.Show("Записать логическую программу в устройство?", "Запись", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.No) return;
            // CompileProject runs its own size check and a second confirmation. Any false result
            // stops the write here.
            if (!this.CompileProject()) return;
            switch (this._device.MB.ModbusType)
            {
                case ModbusType.ModbusOnTcp:
                    this.SaveCompiledProject();
                    break;
                case ModbusType.ModbusTcp:
                    this.PrepareWriteSignatures();
                    this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                    this._formCheck.OkBtnVisibility = false;
                    this._formCheck.Caption = "Запись списка";
                    this._formCheck.ShowDialog("Запись списка подписей сигналов");
                    break;
                case ModbusType.ModbusRtu:
                    // Below 921600 baud no files are transferred. Only the program pages are
                    // written, and ProgramStartOk then skips the archive.
                    if (this._device.MB.BaudeRate >= 921600)
                    {
                        this.PrepareWriteSignatures();
                        this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                        this._formCheck.OkBtnVisibility = false;
                        this._formCheck.Caption = "Запись списка";
                        this._formCheck.ShowDialog("Запись списка подписей сигналов");
                    }
                    else
                    {
                        this.SaveCompiledProject();
                    }
                    break;
            }
        }

        /// <summary>
        /// Strings.Signals is filled in BSBGLEF_Activated from the device dictionaries. When it is
        /// set, commonp.xml is written first and its completion leads on to the journal lists.
        /// Otherwise the chain starts directly with the journal lists.
        /// </summary>
        private void PrepareWriteSignatures()
        {
            if (Strings.Signals != null)
            {
                this.WriteSignaturesForConfig(Strings.Signals);
            }
            else
            {
                this.WriteSignalsAjSj();
            }
        }
        /// <summary>
        /// Only the device type "MR771" keeps its own root name, and every other type is written as
        /// "MR76X". The list count is stored next to the messages, and the firmware version is
        /// converted with Common.VersionConverter.
        /// </summary>
        private void WriteSignaturesForConfig(List<string> list)
        {
            string devType;
            switch (this._device.DeviceType)
            {
                case "MR771":
                    devType = "MR771";
                    break;
                default:
                    devType = "MR76X";
                    break;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlTextWriter xmlout = new XmlTextWriter(stream, Encoding.GetEncoding(1251)))
                {
                    xmlout.Formatting = Formatting.Indented;
                    ListsOfConfigurations signals = new ListsOfConfigurations(devType)
                    {
                        SignalsList =
                        {
                            MessagesList = list,
                            Count = list.Count
                        },
                        Version = Common.VersionConverter(this._device.DeviceVersion)
                    };

                    signals.XmlToFile(xmlout);
                    // GetBuffer returns the stream's whole internal buffer, which is usually
                    // longer than the written data, so only stream.Length bytes are copied out.
                    byte[] saveArray = stream.GetBuffer().Take((int)stream.Length).ToArray();
                    this._fileDriver.WriteFile(this.WriteSignaturesIsCompleted, saveArray, LIST_FILE_NAME);
                }
            }
        }
        /// <summary>
        /// Когда список подписей записался
        /// </summary>
        private void WriteSignaturesIsCompleted(bool sucсess, string mes)
        {
            // The success flag is not looked at. A too-many-files message closes all files, and
            // the close-all completion restarts from PrepareWriteSignatures. Every other message,
            // success or failure, moves on to the journal lists, so a failed commonp.xml does not
            // stop the write.
            switch (mes)
            {
                case "Слишком много открытых файлов":
                    this._fileDriver.CloseAllFilesCycle();
                    break;
                case "Закрытие всех открытых файлов":
                    this.PrepareWriteSignatures();
                    break;
                default:
                    this.WriteSignalsAjSj();
                    break;
            }
        }

        /// <summary>
        /// Запись файла соответствий ссл для ЖС и ЖА
        /// </summary>
        private void WriteSignalsAjSj()
        {
            string devType;
            switch (this._device.DeviceType)
            {
                case "MR771":
                    devType = "MR771";
                    break;
                default:
                    devType = "MR76X";
                    break;
            }
            // The lists come from this device's entries in the static journal and alarm
            // dictionaries. BSBGLEF_Load fills those entries with defaults, and SetLists replaces
            // them after a read from the device.
            ListsOfJournals listOfJournals = new ListsOfJournals(devType)
            {
                SysJournal =
                {
                    MessagesList = PropFormsStrings.JournalDictionary[_device]
                },
                AlarmJournal =
                {
                    MessagesList = PropFormsStrings.AlarmDictionary[_device]
                },
                Version = Common.VersionConverter(this._device.DeviceVersion)
            };

            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlTextWriter xmlout = new XmlTextWriter(stream, Encoding.GetEncoding(1251)))
                {
                    xmlout.Formatting = Formatting.Indented;
                    listOfJournals.XmlToFile(xmlout);
                    byte[] saveArray = stream.GetBuffer().Take((int)stream.Length).ToArray();
                    // Stored before sending so that ListsWritten can resend exactly these bytes
                    // when the device reports it is busy.
                    this._journalListBytes = saveArray;
                    this._fileDriver.WriteFile(this.ListsWritten, saveArray, JOURNAL_LIST_FILE_NAME);
                    this._formCheck.ShowMessage("Запись списка подписей сигналов ЖС и ЖА СПЛ");
                    
                }
            }
        }

        /// <summary>Журнал-лист (jlist.xml) последней записи; повтор при занятости шлёт его же</summary>
        private byte[] _journalListBytes;

        private void ListsWritten(bool b, string mes)
        {
            // This uses the same busy-retry rule as the archive read: at most two retries, one
            // second apart, with FailCounter reset once the chain moves on. On success the old
            // archive is deleted before the program pages are written. On failure the message ends
            // the chain in _formCheck.
            if ((this._fileDriver.MessagesDictionary[ERROR_DEVICE_BUSY] == mes || this._fileDriver.MessagesDictionary[ERROR_FILE_SYSTEM_BUSY] == mes) && this._fileDriver.FailCounter < 2)
            {
                this._fileDriver.FailCounter++;
                Thread.Sleep(1000);
                this._fileDriver.WriteFile(this.ListsWritten, this._journalListBytes, JOURNAL_LIST_FILE_NAME);
            }
            else
            {
                this._fileDriver.FailCounter = 0;
                if (b)
                {
                    this._fileDriver.DeleteFile(this.OnFileDeleted, ARH_NAME);
                    this._formCheck.Caption = "Запись архива";
                    this._formCheck.ShowMessage("Удаление старого архива логической программы");
                }
                else
                {
                    this._formCheck.ShowResultMessage(mes);
                }
            }
        }
        private void OnFileDeleted(bool res, string message)
        {
            // A file-not-found message counts as success, compared with case ignored, so an absent
            // archive does not block the program write.
            if (res || string.Equals(message, FILE_NOT_FOUND, StringComparison.CurrentCultureIgnoreCase))
            {
                this.SaveCompiledProject();
            }
            else
            {
                this._formCheck.ShowResultMessage(message);
            }
        }

        private void OnFileWriten(bool res, string message)
        {
            // A busy answer is retried at most twice, rebuilding the bytes each time from
            // _compressedZip.
            if ((this._fileDriver.MessagesDictionary[ERROR_DEVICE_BUSY] == message || this._fileDriver.MessagesDictionary[ERROR_FILE_SYSTEM_BUSY] == message) && this._fileDriver.FailCounter < 2)
            {
                this._fileDriver.FailCounter++;
                Thread.Sleep(1000);
                byte[] saveArray = Common.TOBYTES(this._compressedZip, false);
                this._fileDriver.WriteFile(this.OnFileWriten, saveArray, ARH_NAME);
            }
            else if (this._fileDriver.MessagesDictionary[ERROR_MEMORY_FULL] == message)
            {
                // When device memory is full the user may open FileOperationsForm. Once that
                // dialog closes, one more write of the archive is started, whatever was done in
                // the dialog.
                var dr = MessageBox.Show($"Недостаточно памяти в устройстве, рекомендуется удалить файлы архива осциллограмм, предварительно их сохранив. Запустить форму для работы с архивом осциллограмм?", message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    FileOperationsForm form = new FileOperationsForm(this._device);
                    form.ShowDialog();
                    byte[] saveArray = Common.TOBYTES(this._compressedZip, false);
                    this._fileDriver.WriteFile(this.OnFileWriten, saveArray, ARH_NAME);
                }
                else
                {
                    MessageBox.Show("Файл logarch.zip не записан в устройство.");
                }
            }
            else
            {
                this._fileDriver.FailCounter = 0;
                if (res)
                {
                    // After a successful archive write, polling of the program signals starts so
                    // the open schemes show live values.
                    this._formCheck.ShowResultMessage("Логическая программа загружена в устройство.\r\nАрхив логической программы загружен в устройство\r\nЭмулятор запущен.\r\nНажмите Ок для продолжения.");
                    this.StartLoadCurrentSignals();
                }
                else
                {
                    this._formCheck.ShowResultMessage(message);
                }
            }
        }
        #endregion

        #region Эмуляция
        /// <summary>
        /// Запуск эмуляции
        /// </summary>
        private void StartSplEmulBtnClick(object sender, EventArgs e)
        {
            // Emulation has the same preconditions as a device read: a connection or connection
            // mode, a passing Checking.Check, and a transport that allows file transfer.
            if (!this._device.IsConnect && !this._device.DeviceDlgInfo.IsConnectionMode) return;
            if (!Checking.Check(true, this._filler, this._device.Info)) return;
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
            this._device.LoadBlockConfigAndGroup();
            if (MessageBox.Show("Запустить эмуляцию логической программы?", "Запуск эмуляции", MessageBoxButtons.YesNo,
                             MessageBoxIcon.Question) == DialogResult.No) return;
            Thread.Sleep(100);
            if (this._device.IsNotCanWriteConfig)
            {
                MessageBox.Show("Запись логики заблокирована!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
            }
            else if (Common.VersionConverter(this._device.DeviceVersion) >= 1.04)
            {
                if (!this._fileDriver.ReadFile(this.EmulReadStarted, JOURNAL_LIST_FILE_NAME))
                {
                    MessageBox.Show("Файл \"jlist.xml\" уже используется. Дождитесь завершения предыдущей операции или перезагрузите устройство", "Внимание", MessageBoxButtons.OK);
                }
                else
                {
                    this._formCheck.Caption = "Загрузка списка";
                    this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                    this._formCheck.OkBtnVisibility = false;
                    this._formCheck.ShowDialog("Идет загрузка списка сигналов ЖА и ЖС");
                }
            }
            else
            {
                if (!this._fileDriver.ReadFile(this.OnArchEmulReaded, ARH_NAME))
                {
                    MessageBox.Show("Файл уже используется. Дождитесь завершения предыдущей операции", "Внимание", MessageBoxButtons.OK);
                }
                else
                {
                    this._formCheck.SetProgressBarStyle(ProgressBarStyle.Marquee);
                    this._formCheck.Caption = "Чтение архива";
                    this._formCheck.ShowDialog("Идет загрузка архива. Пожалуйста, подождите");
                }
            }
        }

        private void EmulReadStarted(byte[] readBytes, string mes)
        {
            // This uses the same two-retry busy rule. The list is used only when bytes are present
            // and the message maps to ERROR_OK. First throws InvalidOperationException when the
            // message has no entry in the dictionary. Whatever happens with the list, the archive
            // read is started next.
            if ((this._fileDriver.MessagesDictionary[ERROR_DEVICE_BUSY] == mes || this._fileDriver.MessagesDictionary[ERROR_FILE_SYSTEM_BUSY] == mes) && this._fileDriver.FailCounter < 2)
            {
                this._fileDriver.FailCounter++;
                Thread.Sleep(1000);
                this._fileDriver.ReadFile(this.EmulReadStarted, JOURNAL_LIST_FILE_NAME);
            }
            else
            {
                this._fileDriver.FailCounter = 0;
                if (readBytes != null && readBytes.Length != 0 && this._fileDriver.MessagesDictionary.First(m => m.Value == mes).Key == ERROR_OK)
                {
                    this.SetLists(readBytes);
                }
                else
                {
                    MessageBox.Show($"Невозможно прочитать файл {JOURNAL_LIST_FILE_NAME}. {mes}", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (!this._fileDriver.ReadFile(this.OnArchEmulReaded, ARH_NAME))
                {
                    MessageBox.Show("Файл \"logarch.zip\" уже используется. Дождитесь завершения предыдущей операции или перезагрузите устройство", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    this._formCheck.Caption = "Чтение архива";
                    this._formCheck.ShowMessage("Идет загрузка архива. Пожалуйста, подождите");
                }
            }
        }

        private void OnArchEmulReaded(byte[] readBytes, string mes)
        {
            // Both conditions are required: a non-empty archive and a message that maps to
            // ERROR_OK.
            if (readBytes.Length != 0 && this._fileDriver.MessagesDictionary.First(m => m.Value == mes).Key == ERROR_OK)
            {
                var uncompressed = this.Uncompress(readBytes);
                // With tabs open, CompareScheme checks the device archive against a fresh
                // serialization of the open project. On a mismatch, answering No ends the run with
                // a result message and keeps the open tabs. Otherwise the tabs are cleared and the
                // device's version is loaded in their place.
                if (this._filler.TabPages.Count != 0)
                {
                    if (!this.CompareScheme(uncompressed))
                    {
                        var dr = MessageBox.Show("Архив логической программы, загруженной из устройства, не совпадает с проектом, открытым в униконе. Продолжить эмуляцию с загруженным архивом?", "ВНИМАНИЕ", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                        if (dr == DialogResult.No)
                        {
                            this._formCheck.ShowResultMessage("Отменено пользователем");
                            return;
                        }
                    }
                    this._filler.TabPages.Clear();
                }
                // Load errors are swallowed, so emulation goes on with whatever tabs were added
                // before the exception.
                try
                {
                    this.LoadProjectFromBin(uncompressed);
                }
                catch (Exception)
                {
                    //ignored
                }
                // Setting _isCompileScheme makes CompileProject skip its size report and prompts,
                // and the flag is cleared again afterwards. The compile result is not checked.
                // Each tab enters debug mode, and then signal polling starts.
                this._isOnSimulateMode = true;
                this._isCompileScheme = true;
                this.CompileProject();
                foreach (BSBGLTab bsbglSchematic in this._filler.TabPages)
                {
                    bsbglSchematic.Schematic.StartDebugMode();
                }
                this._isCompileScheme = false;
                this.StartLoadCurrentSignals();
            }
            else
            {
                this._formCheck.Caption = "Ошибка";
                this._formCheck.ShowResultMessage("Невозможно загрузить архив \"logarch.zip\"\n" + mes);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Layout: word 0 holds the compressed byte count, word 1 is 1, word 2 is 0, and from word
        /// 3 on the bytes are packed two per word with the even-indexed byte in the low half. The
        /// array length is (count + 1) / 2 + 3. For example, 5 compressed bytes give 6 words.
        /// Uncompress reads the count from word 0 and applies the same index test in reverse.
        /// </summary>
        private ushort[] CompresseProject()
        {
            ZIPCompressor myZip = new ZIPCompressor();
            byte[] heapArray = this.MakeBinFromXml();
            if (heapArray.Length == 0) return Array.Empty<ushort>();
            byte[] outBytes = myZip.Compress(heapArray);
            ushort[] outWords = new ushort[((outBytes.Length + 1) / 2) + 3];
            outWords[0] = (ushort)outBytes.Length;
            outWords[1] = 1;
            outWords[2] = 0;
            for (int i = 3; i < ((outBytes.Length + 1) / 2) + 3; i++)
            {
                if (((i - 2) * 2 + 1) < outBytes.Length)
                {
                    outWords[i] = (ushort)(outBytes[(i - 3) * 2 + 1] << 8);
                }
                else
                {
                    outWords[i] = 0;

                }
                outWords[i] += outBytes[(i - 3) * 2];
            }
            return outWords;
        }
        /// <summary>
        /// Формирование XML проекта в массив байт
        /// </summary>
        private byte[] MakeBinFromXml()
        {
            // Builds UTF-8 XML with root BSBGL_ProjectFile and one Source element per tab,
            // carrying the tab name, which is the same layout as SaveProjectDoc except that
            // WriteXml gets no device type. A project without tabs returns an empty array, which
            // callers treat as nothing to write.
            MemoryStream heapStream = new MemoryStream();
            XmlTextWriter heapWriter = new XmlTextWriter(heapStream, Encoding.UTF8);
            heapWriter.Formatting = Formatting.Indented;
            heapWriter.WriteStartDocument();
            heapWriter.WriteStartElement("BSBGL_ProjectFile");
            if (this._filler.TabPages.Count == 0) return Array.Empty<byte>();

            foreach (BSBGLTab tabsource in this._filler.TabPages)
            {
                heapWriter.WriteStartElement("Source");
                heapWriter.WriteAttributeString("name", tabsource.TabName);
                tabsource.Schematic.WriteXml(heapWriter);
                heapWriter.WriteEndElement();
            }
            heapWriter.WriteEndElement();
            heapWriter.WriteEndDocument();
            heapWriter.Close();
            return heapStream.ToArray();
        }

        /// <summary>
        /// Загрузка проекта из распакованного архива
        /// </summary>
        private void LoadProjectFromBin(byte[] uncompressed)
        {
            // The reader walks the whole document. Each Source start element creates a tab named
            // by its "name" attribute and adds it to _filler, and then that tab's
            // Schematic.ReadXml goes on from the reader's position. Because each tab is added
            // before its content is read, an exception leaves the tabs read so far in place.
            MemoryStream heapStream = new MemoryStream();
            heapStream.Write(uncompressed, 0, uncompressed.Length);
            heapStream.Seek(0, SeekOrigin.Begin);
            XmlTextReader reader = new XmlTextReader(heapStream)
            {
                WhitespaceHandling = WhitespaceHandling.None
            };


            while (reader.Read())
            {
                if (reader.Name != "Source" || reader.NodeType == XmlNodeType.EndElement) continue;
                BSBGLTab newschema = new BSBGLTab();
                newschema.InitializeBSBGLSheet(reader.GetAttribute("name"), SheetFormat.New, this._device, this._manager);
                newschema.Selected = true;
                this._filler.TabPages.Add(newschema);
                newschema.Schematic.ReadXml(reader);
            }
            reader.Close();
        }

        /// <summary>
        /// Returns false when the open project serializes to nothing, or when the lengths differ by
        /// anything other than the device copy being one byte shorter. It also returns false when
        /// any device byte differs from the project byte at the same index. For example, a 10-byte
        /// project with a matching 9-byte device copy gives true. An 11-byte device copy gives
        /// false, because its byte at index 10 has no counterpart.
        /// </summary>
        private bool CompareScheme(byte[] fromDevice)
        {
            var fromScheme = this.MakeBinFromXml();
            var result = true;
            if (fromScheme.Length == 0)
            {
                result = false;
            }
            if (fromScheme.Length != fromDevice.Length)
            {
                if (fromScheme.Length - 1 != fromDevice.Length)
                {
                    result = false;
                }
            }
            if (fromDevice.Where((t, i) => i >= fromScheme.Length || t != fromScheme[i]).Any())
            {
                result = false;
            }
            return result;
        }

        private byte[] Uncompress(byte[] readBytes)
        {
            // The bytes are turned into words with the same flag TOBYTES uses on the write side.
            // Callers check that readBytes is non-empty before calling. The count in word 0 sizes
            // the output, and header words 1 and 2 are not read.
            ushort[] compressed = Common.TOWORDS(readBytes, false);
            ZIPCompressor myZip = new ZIPCompressor();
            byte[] outBytes = new byte[compressed[0]];
            for (int i = 3; i < ((outBytes.Length + 1) / 2) + 3; i++)
            {
                if (((i - 2) * 2 + 1) < outBytes.Length)
                {
                    outBytes[(i - 3) * 2 + 1] = (byte)(compressed[i] >> 8);
                }
                outBytes[(i - 3) * 2] = (byte)compressed[i];
            }
            return myZip.Decompress(outBytes);
        }


        #endregion
    }
}
