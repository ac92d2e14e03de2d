/*
 * Collects device request/answer traffic and free-form messages in one static in-memory list and
 * writes it to log.txt in a "Logs Directory" folder beside the executable, either when SaveLog is
 * called or once the list passes 10000 entries. GetQuery reads the device's DeviceNumber, PortNum
 * and Caption by reflection, then logs either a connection-failure line (null array) or a
 * timestamped hex dump of 16 bytes per row. ErrorQuery writes to the same file directly, bypassing
 * the list, while LogException writes to Error.log in the current working directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SYREDOR.MBServer
{
    public static class Logger
    {
        private const string FileName = @"\log.txt";
        private const string SaveDirectory = @"\Logs Directory";
        /// <summary>
        /// Holds unwritten entries in order; SaveLog empties it after writing.
        /// </summary>
        private static List<string> _buffer = new List<string>();

        private const string ConnectionFailPattern = "Ошибка связи c {0}. Ответ от устройства не был получен";

        public static bool LogIsEmpty => _buffer.Count == 0;

        public static void GetQuery(byte[] array, string queryName, object device, string action, bool isAnswer = false)
        {
            try
            {
                // If the device lacks any of these three properties, GetProperty returns null and
                // the GetValue call below throws, which ends up in the catch and its message box.
                Type type = device.GetType();
                PropertyInfo devNum = type.GetProperty("DeviceNumber");
                PropertyInfo portNum = type.GetProperty("PortNum");
                PropertyInfo caption = type.GetProperty("Caption");

                string logInfo = $"Номер устройства:{devNum.GetValue(device, null)} Номер порта:{portNum.GetValue(device, null)} {caption.GetValue(device, null)}";
                if (array == null)
                {
                    _buffer.Add(string.Format(ConnectionFailPattern, logInfo));
                    _buffer.Add(Environment.NewLine);
                }
                else
                {
                    _buffer.Add(action + "\t" + logInfo);
                    _buffer.Add("\t" + queryName);
                    _buffer.Add($"\t[{DateTime.Now},{DateTime.Now.Millisecond}]");
                    for (int i = 0; i < array.Length; i += 16)
                    {
                        // The row prefix is the byte offset as four uppercase hex digits, e.g. i =
                        // 32 gives "0020".
                        var str = "\t\t" + Convert.ToString(i, 16).ToUpper().PadLeft(4, '0') + "\t";
                        // Clamps the last row to the array end: for 20 bytes, rows cover 0..15 and
                        // then 16..19, since 31 is not below 19.
                        int end = i + 15 < array.Length - 1 ? i + 15 : array.Length - 1;
                        str += ByteToString(array, i, end);
                        _buffer.Add(str);
                    }
                    // A blank entry only after answers keeps each request visually grouped with
                    // its reply.
                    if(isAnswer)
                        _buffer.Add(Environment.NewLine);
                }

                // Flushes to disk so the list cannot grow without limit between explicit saves.
                if (_buffer.Count > 10000)
                {
                    Logger.SaveLog();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Невозможно записать лог", "Ошибка записи", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void AddMessageToLog(string message)
        {
            _buffer.Add(message);
        }

        public static void ErrorQuery(Exception error)
        {
            try
            {
                var path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // Both constants begin with a backslash, so plain concatenation builds the path.
                path = path + SaveDirectory + FileName;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // No newline is appended, so consecutive errors run together on one line.
                File.AppendAllText(path, $"{error}, {error.Message}");
            }
            catch (Exception)
            {
                MessageBox.Show("Невозможно записать лог\n" + error.Message, "Ошибка записи", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void SaveLog()
        {
            string dir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            dir += SaveDirectory;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if ((_buffer != null) && (_buffer.Count != 0))
            {
                foreach (var str in _buffer)
                {
                    // Each entry becomes its own line; NewLine entries therefore produce blank
                    // lines.
                    File.AppendAllText(dir + FileName, str + Environment.NewLine);
                }
                _buffer.Clear();
            }
        }

        private static string ByteToString( byte[] array, int start, int end )
        {
            string data = string.Empty;

            for (int i = start; i <= end; i++)
            {
                // Every byte becomes two uppercase hex digits plus a space, e.g. 10 becomes "0A ".
                data = data + Convert.ToString(array[i], 16).ToUpper().PadLeft(2, '0') + " ";
            }
            return data;
        }

        public static void LogException(Exception e)
        {
            // The relative path resolves against the current working directory, and the timestamp
            // is joined to the exception text with no separator.
            File.AppendAllText("Error.log", DateTime.Now.ToString() + e + Environment.NewLine);
        }
    }
}
