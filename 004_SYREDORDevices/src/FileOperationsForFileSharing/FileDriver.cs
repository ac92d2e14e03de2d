using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYREDOR.MBServer.Queries;
using Unicon.Common.Connection;

namespace SYREDOR.Devices.FileOperationsForFileSharing
{
    /// <summary>
    /// The device's file service: listing, reading, writing and deleting files, and the other commands of the
    /// file-sharing pages, sent over the device's Modbus. One operation runs at a time on a worker thread; its
    /// callback is called in the thread of the form with the answer and the result text.
    /// </summary>
    public class FileDriver
    {
        // No line of the first commit shows the device memory that carries the commands and files, so the
        // plainest transport is used: one command/answer area and one data area, the same as the device
        // stand-in serves (stubs/DeviceStandIn/FileService.cs). STATE: 1 runs the command, the device answers
        // 2; RESULT: result code; TEXTLEN/DATALEN: bytes in TEXT/DATA; TEXT: the command, then the answer
        // (UTF-8, the first byte in the high byte of a word); DATA: one portion of a file.
        private const ushort STATE = 0x9000, TEXTLEN = 0x9002, TEXT = 0x9004, DATA = 0x9100;
        private const int TEXT_BYTES = 248, PORTION = 2048, PIECE = 120, POLLS = 250, POLL_MS = 20, WAIT_MS = 1000;
        private const int OK = 0, NO_EXCHANGE = -1, DEVICE_BUSY = 115;
        private const string FILES_CLOSED = "Закрытие всех открытых файлов";

        private readonly Device _device;
        private readonly Form _form;
        private int _busy;
        private int _queryNumber;
        /// <summary>Reports a message to the callback of the last read or write (CloseAllFilesCycle).</summary>
        private Action<string> _repeat;

        public FileDriver(Device device, Form form)
        {
            this._device = device;
            this._form = form;
        }

        /// <summary>Fires once per 2048-byte portion read or written.</summary>
        public event Action DataOk;

        public string Password { get; set; } = "АААА";

        public string OldPassword { get; set; }

        /// <summary>Retries counted by the callers.</summary>
        public int FailCounter { get; set; }

        /// <summary>Result code of the device to its text.</summary>
        public Dictionary<int, string> MessagesDictionary { get; } = new Dictionary<int, string>
        {
            { OK, "Операция успешно выполнена" }, { 4, "Файл не найден" }, { 5, "Не найден путь" },
            { 6, "Недопустимое имя" }, { 7, "Доступ запрещен" }, { 8, "Файл или каталог уже существует" },
            { 18, "Слишком много открытых файлов" }, { 100, "Неверный пароль" }, { 101, "Неизвестная команда" },
            { 107, "Недостаточно памяти" }, { DEVICE_BUSY, "Устройство занято" }, { 116, "Файловая система занята" },
            { NO_EXCHANGE, "Нет связи с устройством" }
        };

        /// <summary>The root name of the signal list file: the name 028 WriteSignaturesForConfig writes it under.</summary>
        public string DeviceType(string deviceType)
        {
            return deviceType == "MR771" ? "MR771" : "MR76X";
        }

        /// <summary>Lists one catalog ("GETELEMENTDIR catalog"). False: another operation is running, nothing is sent.</summary>
        public bool GetAllElementInDir(Action<List<string>, string> callback, string command)
        {
            return this.List(callback, command, false);
        }

        /// <summary>Lists the catalog with all catalogs inside it.</summary>
        public bool GetListForDelete(Action<List<string>, string> callback, string command)
        {
            return this.List(callback, command, true);
        }

        public bool GetAllElementOnDisk(Action<List<string>, string> callback, string command)
        {
            return this.List(callback, command, true);
        }

        /// <summary>
        /// Sends a command and hands its answer text back. NEWPASSWORD takes OldPassword and Password; FORMAT with
        /// no param takes Password.
        /// </summary>
        public bool SendCommand(Action<string, string> callback, string command, string param)
        {
            string text = !string.IsNullOrEmpty(param) ? command + " " + param
                : command == "NEWPASSWORD" ? command + " " + this.OldPassword + " " + this.Password
                : command == "FORMAT" ? command + " " + this.Password
                : command;
            return this.Start(() =>
            {
                int result = this.Run(text, null, false, out string answer, out _);
                return () => callback(answer, this.Message(result));
            }, m => callback(string.Empty, m));
        }

        public bool ReadFile(Action<byte[], string> callback, string path)
        {
            return this.Start(() =>
            {
                this._repeat = m => callback(new byte[0], m);
                List<byte> file = new List<byte>();
                int result;
                long size = 0;
                byte[] portion;
                do
                {
                    result = this.Run("READFILE " + file.Count + " " + path, null, true, out string answer, out portion);
                    if (result != OK)
                    {
                        break;
                    }
                    file.AddRange(portion);
                    long.TryParse(answer, out size);
                    this.DataOk?.Invoke();
                } while (portion.Length != 0 && file.Count < size);
                byte[] bytes = result == OK ? file.ToArray() : new byte[0];
                return () => callback(bytes, this.Message(result));
            }, m => callback(new byte[0], m));
        }

        public bool WriteFile(Action<bool, string> callback, byte[] bytes, string path)
        {
            string password = this.Password;
            return this.Start(() =>
            {
                this._repeat = m => callback(false, m);
                int result, offset = 0;
                do
                {
                    byte[] portion = new byte[Math.Min(PORTION, bytes.Length - offset)];
                    Array.Copy(bytes, offset, portion, 0, portion.Length);
                    result = this.Run("WRITEFILE " + offset + " " + password + " " + path, portion, false, out _, out _);
                    if (result != OK)
                    {
                        break;
                    }
                    offset += portion.Length;
                    this.DataOk?.Invoke();
                } while (offset < bytes.Length);
                return () => callback(result == OK, this.Message(result));
            }, m => callback(false, m));
        }

        public bool DeleteFile(Action<bool, string> callback, string path)
        {
            string text = "DELETEFILE " + this.Password + " " + path;
            return this.Start(() =>
            {
                int result = this.Run(text, null, false, out _, out _);
                return () => callback(result == OK, this.Message(result));
            }, m => callback(false, m));
        }

        public bool CloseAll(Action<bool, string> callback)
        {
            return this.Start(() =>
            {
                int result = this.Run("CLOSEALL", null, false, out _, out _);
                return () => callback(result == OK, this.Message(result));
            }, m => callback(false, m));
        }

        /// <summary>
        /// Closes all files of the device, then reports "Закрытие всех открытых файлов" to the callback of the last
        /// read or write, which starts it again.
        /// </summary>
        public bool CloseAllFilesCycle()
        {
            return this.Start(() =>
            {
                int result = this.Run("CLOSEALL", null, false, out _, out _);
                Action<string> repeat = this._repeat;
                return () => repeat?.Invoke(result == OK ? FILES_CLOSED : this.Message(result));
            }, m => this._repeat?.Invoke(m));
        }

        private bool List(Action<List<string>, string> callback, string command, bool deep)
        {
            return this.Start(() =>
            {
                List<string> list = new List<string>();
                Queue<string> commands = new Queue<string>(new[] { command });
                int result = OK;
                while (result == OK && commands.Count != 0)
                {
                    // "GETELEMENTDIR catalog" answers its first element, "GETELEMENTDIR" each next one, "" after the last.
                    string next = commands.Dequeue();
                    int first = list.Count;
                    string answer;
                    while ((result = this.Run(next, null, false, out answer, out _)) == OK && answer != string.Empty)
                    {
                        list.Add(answer);
                        next = "GETELEMENTDIR";
                    }
                    if (!deep)
                    {
                        continue;
                    }
                    // An element is "name;?;size;?;?;<13-character prefix>catalog", a catalog's name is "[name]".
                    foreach (string[] fields in list.Skip(first).Where(e => e.StartsWith("[") && !e.StartsWith("[.")).Select(e => e.Split(';')))
                    {
                        commands.Enqueue("GETELEMENTDIR " + fields[5].Substring(13).TrimEnd('/') + "/" + fields[0].Trim('[', ']'));
                    }
                }
                return () => callback(list, this.Message(result));
            }, m => callback(new List<string>(), m));
        }

        private string Message(int result)
        {
            return this.MessagesDictionary.TryGetValue(result, out string text) ? text : "Ошибка " + result;
        }

        /// <summary>
        /// Runs job on a worker thread, then calls the callback it returns in the thread of the form (dropped
        /// when the form has no window any more); when that callback fails, fail hands its failure text to the
        /// operation's callback as the result. False when another operation is still running.
        /// </summary>
        private bool Start(Func<Action> job, Action<string> fail)
        {
            if (Interlocked.Exchange(ref this._busy, 1) == 1)
            {
                return false;
            }
            Task.Run(() =>
            {
                Action done;
                try
                {
                    done = job();
                }
                finally
                {
                    this._busy = 0;
                }
                Action report = () =>
                {
                    try
                    {
                        done();
                    }
                    catch (Exception e)
                    {
                        fail(e.Message);
                    }
                };
                if (this._form == null)
                {
                    report();
                }
                else if (this._form.IsHandleCreated && !this._form.IsDisposed)
                {
                    this._form.BeginInvoke(report);
                }
            });
            return true;
        }

        /// <summary>
        /// One command: writes the portion (if any) into DATA, then TEXTLEN, DATALEN and TEXT, then STATE = 1 by a
        /// write of its own, and reads STATE until the device sets 2. Returns the result code.
        /// </summary>
        private int Run(string text, byte[] portion, bool readData, out string answer, out byte[] data)
        {
            answer = string.Empty;
            data = new byte[0];
            byte[] command = Encoding.UTF8.GetBytes(text).Take(TEXT_BYTES).ToArray();
            ushort[] head = new[] { (ushort)command.Length, (ushort)(portion?.Length ?? 0) }.Concat(Common.TOWORDS(command, true)).ToArray();
            if ((portion != null && !this.Write(DATA, Common.TOWORDS(portion, true))) || !this.Write(TEXTLEN, head) || !this.Write(STATE, new ushort[] { 1 }))
            {
                return NO_EXCHANGE;
            }
            ushort[] state = { 0 };
            for (int i = 0; state[0] != 2; i++)
            {
                if (i == POLLS)
                {
                    return DEVICE_BUSY;
                }
                if (i != 0)
                {
                    Thread.Sleep(POLL_MS);
                }
                byte[] read = this.Read(STATE, 4);
                if (read == null)
                {
                    return NO_EXCHANGE;
                }
                state = Common.TOWORDS(read, true);
            }
            byte[] textBytes = this.Read(TEXT, (state[2] + 1) / 2);
            byte[] dataBytes = readData ? this.Read(DATA, (state[3] + 1) / 2) : new byte[0];
            if (textBytes == null || dataBytes == null)
            {
                return NO_EXCHANGE;
            }
            answer = Encoding.UTF8.GetString(textBytes, 0, Math.Min(state[2], textBytes.Length));
            data = dataBytes.Take(readData ? state[3] : 0).ToArray();
            return state[1];
        }

        /// <summary>Reads count words in pieces of PIECE words (a Modbus write carries at most 123); null when an exchange failed.</summary>
        private byte[] Read(ushort start, int count)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < count; i += PIECE)
            {
                byte[] piece = this.Exchange(4, (ushort)(start + i), null, Math.Min(PIECE, count - i));
                if (piece == null)
                {
                    return null;
                }
                bytes.AddRange(piece);
            }
            return bytes.ToArray();
        }

        private bool Write(ushort start, ushort[] words)
        {
            for (int i = 0; i < words.Length; i += PIECE)
            {
                ushort[] piece = words.Skip(i).Take(PIECE).ToArray();
                if (this.Exchange(16, (ushort)(start + i), piece, piece.Length) == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>One Modbus query through the device's Modbus, waited for; the bytes read, or null when it failed.</summary>
        private byte[] Exchange(byte func, ushort start, ushort[] words, int count)
        {
            QueryAsync query = new QueryAsync
            {
                name = "FileDriver " + Interlocked.Increment(ref this._queryNumber),
                device = this._device.DeviceNumber,
                deviceObj = this,
                func = func,
                priority = 10,
                dataStart = start,
                writeBuffer = words,
                globalSize = count
            };
            this._device.MB.AddQuery(query);
            // Modbus keeps its queue in a plain list and lets its worker end when the list is empty, so a query
            // added the moment the previous one ends can be lost or left unserved: adding it again puts it back
            // (a query still queued is not added twice) and starts the worker.
            while (!query.ResultAwaiter.Task.Wait(WAIT_MS))
            {
                this._device.MB.AddQuery(query);
            }
            return query.ResultAwaiter.Task.Result ? query.readBuffer : null;
        }
    }
}
