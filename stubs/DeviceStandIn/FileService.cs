// Stand-in for the real device: its file service, kept in a folder of the PC (DeviceStandIn --files <folder>).
//
// Transport (no line of the first commit shows the device's own; FileDriver in 004 is the client side):
//   Command area CMD = 0x9000..0x907F (128 words), data area DATA = 0x9100..0x94FF (1024 words = 2048 bytes).
//   No device class in the repository reads 0x9000..0x94FF.
//   CMD+0 STATE    the client writes 1 to run the command; the device sets 2 when the answer is ready
//   CMD+1 RESULT   result code of the last command (0 = success, see below)
//   CMD+2 TEXTLEN  length in bytes of TEXT: the command (client) or the answer (device)
//   CMD+3 DATALEN  bytes of file data in DATA: a portion to write (client) or the portion read (device)
//   CMD+4..+127 TEXT  at most 248 bytes of UTF-8 text, two bytes a word, the first one in the high byte;
//                     a longer answer is cut
//   DATA           one portion of a file, up to 2048 bytes, packed like TEXT.
//   Handshake: the client writes TEXTLEN, DATALEN, TEXT (and DATA for WRITEFILE) first, then STATE = 1
//   by a write of its own, last; then reads CMD until STATE = 2 and takes RESULT, TEXTLEN, TEXT (and
//   DATALEN, DATA for READFILE). One command runs at a time; writing STATE = 1 again runs the next.
//   Paths: '\' or '/' between names; "0:" or a leading separator starts at the root, anything else is
//   relative to the current catalog (SETDIR); names match ignoring case.
// Commands (TEXT; the command word, one space, the arguments; a path is always the last argument):
//   GETELEMENTDIR <catalog>   answers the first element of the catalog; GETELEMENTDIR with no argument
//                             answers the next one, and "" after the last. An element:
//                             "name;F;size;dd.MM.yyyy;HH:mm:ss;в каталоге 0:/path" for a file,
//                             "[name];D;0;dd.MM.yyyy;HH:mm:ss;в каталоге 0:/path" for a catalog, where
//                             the last field is a 13-character prefix and the catalog that holds the
//                             element, '/' between names ("0:/" is the root). No "." or ".." elements.
//   GETDIR                    answers the current catalog, "0:/Osc"
//   SETDIR <catalog>          makes it the current catalog
//   CREATEDIR <catalog>       creates a catalog
//   DISKINFO                  answers "total <bytes>;free <bytes>"; each file takes whole 1024-byte blocks
//                             (an empty one block) of a 16 MB disk
//   NEWPASSWORD <old> <new>   changes the password (at start "АААА", Cyrillic)
//   FORMAT <password>         deletes every file and catalog
//   READFILE <offset> <path>  puts up to 2048 bytes of the file from offset into DATA (DATALEN) and
//                             answers the file's size in bytes
//   WRITEFILE <offset> <password> <path>  writes DATALEN bytes of DATA at offset; offset 0 creates the file
//                             anew (so an empty file is one portion with DATALEN 0)
//   DELETEFILE <password> <path>  deletes a file or an empty catalog
//   CLOSEALL                  succeeds; no file is held open between commands
// RESULT codes: 0 "Операция успешно выполнена", 4 "Файл не найден", 5 "Не найден путь", 6 "Недопустимое
//   имя", 7 "Доступ запрещен" (a catalog not empty, the root), 8 "Файл или каталог уже существует",
//   18 "Слишком много открытых файлов", 100 "Неверный пароль", 101 "Неизвестная команда",
//   107 "Недостаточно памяти", 115 "Устройство занято", 116 "Файловая система занята"
//   (18, 115 and 116 are never answered by this stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace DeviceStandIn
{
    public sealed class FileService
    {
        public const int CMD = 0x9000, CMD_SIZE = 128, DATA = 0x9100, DATA_SIZE = 1024;
        public const int STATE = CMD, RESULT = CMD + 1, TEXTLEN = CMD + 2, DATALEN = CMD + 3, TEXT = CMD + 4;
        public const int TEXT_BYTES = (CMD_SIZE - 4) * 2, PORTION = DATA_SIZE * 2;
        public const long DISK_SIZE = 16 * 1024 * 1024;
        private const int OK = 0, NO_FILE = 4, NO_PATH = 5, INVALID_NAME = 6, DENIED = 7, EXIST = 8, WRONG_PASSWORD = 100, UNKNOWN = 101, FULL = 107;

        private string _current = "";
        private string _password = "АААА";
        private List<string> _listing = new List<string>();
        private int _cursor;

        public FileService(string folder)
        {
            this.Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(this.Folder);
        }

        public string Folder { get; }

        /// <summary>Called after each register write; runs the command when the write left STATE = 1.</summary>
        internal void Written(Memory memory, int address, int count)
        {
            if (address > STATE || address + count <= STATE || memory.Words[STATE] != 1)
            {
                return;
            }
            ushort[] w = memory.Words;
            string text = Encoding.UTF8.GetString(ToBytes(w, TEXT, Math.Min((int)w[TEXTLEN], TEXT_BYTES)));
            byte[] data = ToBytes(w, DATA, Math.Min((int)w[DATALEN], PORTION));
            string answer = "";
            int result;
            try
            {
                result = this.Run(text, ref answer, ref data);
            }
            catch (ArgumentException)
            {
                result = INVALID_NAME;
            }
            catch (NotSupportedException)
            {
                result = INVALID_NAME;
            }
            catch (Exception)
            {
                result = DENIED;
            }
            byte[] answerBytes = Encoding.UTF8.GetBytes(answer).Take(TEXT_BYTES).ToArray();
            FromBytes(w, TEXT, answerBytes, TEXT_BYTES);
            w[TEXTLEN] = (ushort)answerBytes.Length;
            w[RESULT] = (ushort)result;
            if (data != null)
            {
                FromBytes(w, DATA, data, PORTION);
                w[DATALEN] = (ushort)data.Length;
            }
            w[STATE] = 2;
        }

        /// <summary>Runs one command; data holds the portion written and gets the portion read (null: DATA unchanged).</summary>
        private int Run(string text, ref string answer, ref byte[] data)
        {
            int space = text.IndexOf(' ');
            string command = (space < 0 ? text : text.Substring(0, space)).ToUpperInvariant();
            string args = space < 0 ? "" : text.Substring(space + 1);
            string[] a = args.Split(new[] { ' ' }, 3);
            byte[] written = data;
            data = null;
            switch (command)
            {
                case "GETELEMENTDIR":
                    if (args.Length != 0)
                    {
                        string dir = this.Resolve(args);
                        if (!Directory.Exists(dir))
                        {
                            return NO_PATH;
                        }
                        this._listing = Directory.GetDirectories(dir).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
                            .Concat(Directory.GetFiles(dir).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)).ToList();
                        this._cursor = 0;
                    }
                    answer = this._cursor < this._listing.Count ? this.Element(this._listing[this._cursor++]) : "";
                    return OK;
                case "GETDIR":
                    answer = "0:/" + this._current;
                    return OK;
                case "SETDIR":
                {
                    string dir = this.Resolve(args);
                    if (!Directory.Exists(dir))
                    {
                        return NO_PATH;
                    }
                    this._current = this.Relative(dir);
                    return OK;
                }
                case "CREATEDIR":
                {
                    string dir = this.Resolve(args);
                    int check = this.CheckNew(dir);
                    if (check == OK)
                    {
                        Directory.CreateDirectory(dir);
                    }
                    return check;
                }
                case "DISKINFO":
                    answer = $"total {DISK_SIZE};free {this.Free()}";
                    return OK;
                case "NEWPASSWORD":
                    if (a.Length != 2 || a[1].Length == 0)
                    {
                        return UNKNOWN;
                    }
                    if (a[0] != this._password)
                    {
                        return WRONG_PASSWORD;
                    }
                    this._password = a[1];
                    return OK;
                case "FORMAT":
                    if (args != this._password)
                    {
                        return WRONG_PASSWORD;
                    }
                    foreach (string dir in Directory.GetDirectories(this.Folder))
                    {
                        Directory.Delete(dir, true);
                    }
                    foreach (string file in Directory.GetFiles(this.Folder))
                    {
                        File.Delete(file);
                    }
                    this._current = "";
                    return OK;
                case "READFILE":
                {
                    a = args.Split(new[] { ' ' }, 2);
                    if (a.Length != 2 || !long.TryParse(a[0], out long offset))
                    {
                        return UNKNOWN;
                    }
                    string file = this.Resolve(a[1]);
                    if (!File.Exists(file))
                    {
                        return Directory.Exists(Path.GetDirectoryName(file)) ? NO_FILE : NO_PATH;
                    }
                    using (FileStream stream = File.OpenRead(file))
                    {
                        stream.Position = Math.Min(offset, stream.Length);
                        byte[] portion = new byte[Math.Min(PORTION, stream.Length - stream.Position)];
                        stream.Read(portion, 0, portion.Length);
                        data = portion;
                        answer = stream.Length.ToString(CultureInfo.InvariantCulture);
                    }
                    return OK;
                }
                case "WRITEFILE":
                {
                    if (a.Length != 3 || !long.TryParse(a[0], out long offset))
                    {
                        return UNKNOWN;
                    }
                    if (a[1] != this._password)
                    {
                        return WRONG_PASSWORD;
                    }
                    string file = this.Resolve(a[2]);
                    if (!Directory.Exists(Path.GetDirectoryName(file)) || Directory.Exists(file))
                    {
                        return Directory.Exists(file) ? DENIED : NO_PATH;
                    }
                    if (offset != 0 && !File.Exists(file))
                    {
                        return NO_FILE;
                    }
                    long old = File.Exists(file) ? new FileInfo(file).Length : 0;
                    long size = offset == 0 ? written.Length : Math.Max(old, offset + written.Length);
                    if (Blocks(size) - (File.Exists(file) ? Blocks(old) : 0) > this.Free())
                    {
                        return FULL;
                    }
                    using (FileStream stream = new FileStream(file, offset == 0 ? FileMode.Create : FileMode.Open, FileAccess.Write))
                    {
                        stream.Position = offset;
                        stream.Write(written, 0, written.Length);
                    }
                    return OK;
                }
                case "DELETEFILE":
                {
                    a = args.Split(new[] { ' ' }, 2);
                    if (a.Length != 2)
                    {
                        return UNKNOWN;
                    }
                    if (a[0] != this._password)
                    {
                        return WRONG_PASSWORD;
                    }
                    string path = this.Resolve(a[1]);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        return OK;
                    }
                    if (!Directory.Exists(path))
                    {
                        return Directory.Exists(Path.GetDirectoryName(path)) ? NO_FILE : NO_PATH;
                    }
                    if (this.Relative(path).Length == 0 || Directory.EnumerateFileSystemEntries(path).Any())
                    {
                        return DENIED;
                    }
                    Directory.Delete(path);
                    return OK;
                }
                case "CLOSEALL":
                    return OK;
                default:
                    return UNKNOWN;
            }
        }

        private int CheckNew(string path)
        {
            if (File.Exists(path) || Directory.Exists(path))
            {
                return EXIST;
            }
            return Directory.Exists(Path.GetDirectoryName(path)) ? OK : NO_PATH;
        }

        /// <summary>The full PC path of a device path; ".." stops at the root, existing names match ignoring case.</summary>
        private string Resolve(string path)
        {
            List<string> parts = new List<string>();
            if (path.StartsWith("0:"))
            {
                path = path.Substring(2);
            }
            else if (!path.StartsWith("\\") && !path.StartsWith("/"))
            {
                parts.AddRange(this._current.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            }
            foreach (string name in path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (name == "..")
                {
                    if (parts.Count > 0)
                    {
                        parts.RemoveAt(parts.Count - 1);
                    }
                }
                else if (name != ".")
                {
                    parts.Add(name);
                }
            }
            string full = this.Folder;
            foreach (string name in parts)
            {
                string match = Directory.Exists(full)
                    ? Directory.EnumerateFileSystemEntries(full).Select(Path.GetFileName).FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase))
                    : null;
                full = Path.Combine(full, match ?? name);
            }
            return full;
        }

        /// <summary>The path below the root, '/' between names ("" for the root).</summary>
        private string Relative(string full)
        {
            return full.Substring(this.Folder.Length).Replace('\\', '/').Trim('/');
        }

        private string Element(string full)
        {
            bool catalog = Directory.Exists(full);
            FileSystemInfo info = catalog ? (FileSystemInfo)new DirectoryInfo(full) : new FileInfo(full);
            string name = catalog ? "[" + info.Name + "]" : info.Name;
            long size = catalog ? 0 : ((FileInfo)info).Length;
            string date = info.LastWriteTime.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            string time = info.LastWriteTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            return $"{name};{(catalog ? "D" : "F")};{size};{date};{time};в каталоге 0:/{this.Relative(Path.GetDirectoryName(full))}";
        }

        private static long Blocks(long size)
        {
            return Math.Max(1, (size + 1023) / 1024) * 1024;
        }

        private long Free()
        {
            long used = Directory.GetFiles(this.Folder, "*", SearchOption.AllDirectories).Sum(f => Blocks(new FileInfo(f).Length));
            return Math.Max(0, DISK_SIZE - used);
        }

        private static byte[] ToBytes(ushort[] words, int start, int count)
        {
            byte[] bytes = new byte[count];
            for (int i = 0; i < count; i++)
            {
                ushort word = words[start + i / 2];
                bytes[i] = (byte)(i % 2 == 0 ? word >> 8 : word);
            }
            return bytes;
        }

        private static void FromBytes(ushort[] words, int start, byte[] bytes, int areaBytes)
        {
            for (int i = 0; i < areaBytes / 2; i++)
            {
                byte hi = 2 * i < bytes.Length ? bytes[2 * i] : (byte)0;
                byte lo = 2 * i + 1 < bytes.Length ? bytes[2 * i + 1] : (byte)0;
                words[start + i] = (ushort)(hi << 8 | lo);
            }
        }
    }
}
