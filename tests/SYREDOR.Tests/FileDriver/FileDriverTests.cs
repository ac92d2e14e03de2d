using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.FileDriverTests
{
    using SYREDOR.Devices.FileOperationsForFileSharing;

    /// <summary>FileDriver on a Device whose Modbus talks to the device stand-in, its files in a temp folder.</summary>
    public class FileDriverTests : IDisposable
    {
        /// <summary>
        /// The status text the tests expect from the device on success.
        /// </summary>
        private const string OK = "Операция успешно выполнена";
        /// <summary>
        /// A unique folder per test instance, deleted with its contents in Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "FileDriverTests" + Guid.NewGuid().ToString("N"));
        private readonly Slave _slave = new Slave(new Memory(), 0, 1);
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly FileDriver _driver;

        public FileDriverTests()
        {
            this._slave.Files = new FileService(this._folder);
            StandInLink.Connect(this._slave, this._mb);
            this._driver = new FileDriver(new Device(this._mb) { DeviceNumber = 1 }, null);
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
            Directory.Delete(this._folder, true);
        }

        /// <summary>Starts an operation and waits for its callback.</summary>
        private static Tuple<T1, T2> Call<T1, T2>(Func<Action<T1, T2>, bool> start)
        {
            TaskCompletionSource<Tuple<T1, T2>> done = new TaskCompletionSource<Tuple<T1, T2>>();
            // The test fails if start returns false. The callback's two arguments are captured as
            // one tuple.
            Assert.True(start((a, b) => done.SetResult(Tuple.Create(a, b))));
            // A callback that never comes fails the test after 20 seconds instead of hanging it.
            Assert.True(done.Task.Wait(20000));
            return done.Task.Result;
        }

        [Fact]
        public void ListsACatalog()
        {
            Directory.CreateDirectory(Path.Combine(this._folder, "Osc", "Old"));
            File.WriteAllBytes(Path.Combine(this._folder, "Osc", "a.osc"), new byte[1500]);

            // The command names the catalog in capitals, while the folder on disk is Osc. Entries
            // come back as semicolon-separated fields.
            Tuple<List<string>, string> r = Call<List<string>, string>(cb => this._driver.GetAllElementInDir(cb, "GETELEMENTDIR OSC"));

            Assert.Equal(OK, r.Item2);
            // Here the catalog, in brackets, comes before the file. Field 0 is the name and field
            // 2 the size, 1500 for a.osc.
            Assert.Equal(new[] { "[Old]", "a.osc" }, r.Item1.Select(e => e.Split(';')[0]));
            Assert.Equal("1500", r.Item1[1].Split(';')[2]);
        }

        [Fact]
        public void ListForDeleteGoesIntoTheCatalogsInside()
        {
            Directory.CreateDirectory(Path.Combine(this._folder, "A", "B"));
            File.WriteAllText(Path.Combine(this._folder, "A", "B", "c.txt"), "c");

            Tuple<List<string>, string> r = Call<List<string>, string>(cb => this._driver.GetListForDelete(cb, "GETELEMENTDIR A"));

            Assert.Equal(OK, r.Item2);
            Assert.Equal(new[] { "[B]", "c.txt" }, r.Item1.Select(e => e.Split(';')[0]));
            // This listing also returns the file inside B, and that entry ends with its catalog
            // path 0:/A/B.
            Assert.EndsWith("0:/A/B", r.Item1[1]);
        }

        [Fact]
        public void WritesAFileThenReadsItBackInPortions()
        {
            Directory.CreateDirectory(Path.Combine(this._folder, "Osc"));
            // 5000 bytes of a repeating pattern, so a portion put in the wrong place changes the
            // content compared.
            byte[] bytes = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
            int portions = 0;
            this._driver.DataOk += () => portions++;

            // The path is given with a backslash, and the file is expected under the Osc folder on
            // disk.
            Tuple<bool, string> written = Call<bool, string>(cb => this._driver.WriteFile(cb, bytes, "Osc\\rec.bin"));
            Assert.Equal(Tuple.Create(true, OK), written);
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(this._folder, "Osc", "rec.bin")));
            // Writing 5000 bytes raises DataOk three times. Reading them back adds three more, six
            // in all.
            Assert.Equal(3, portions);

            Tuple<byte[], string> read = Call<byte[], string>(cb => this._driver.ReadFile(cb, "Osc\\rec.bin"));
            Assert.Equal(OK, read.Item2);
            Assert.Equal(bytes, read.Item1);
            Assert.Equal(6, portions);
        }

        [Fact]
        public void DeletesAFile()
        {
            File.WriteAllText(Path.Combine(this._folder, "x.txt"), "x");

            Tuple<bool, string> r = Call<bool, string>(cb => this._driver.DeleteFile(cb, "x.txt"));

            Assert.Equal(Tuple.Create(true, OK), r);
            Assert.False(File.Exists(Path.Combine(this._folder, "x.txt")));
        }

        [Fact]
        public void ReadingAMissingFileGivesNoBytesAndTheDevicesText()
        {
            Tuple<byte[], string> r = Call<byte[], string>(cb => this._driver.ReadFile(cb, "none.bin"));

            // A failed read still calls back, with an empty byte array and the device's not-found
            // text instead of the success text.
            Assert.Empty(r.Item1);
            Assert.Equal("Файл не найден", r.Item2);
        }

        [Fact]
        public void PasswordChangeIsRefusedWithAWrongOldPassword()
        {
            // The write at the end succeeds with АААА, so ББББ is not the password the device
            // holds.
            this._driver.OldPassword = "ББББ";
            this._driver.Password = "ВВВВ";

            Tuple<string, string> r = Call<string, string>(cb => this._driver.SendCommand(cb, "NEWPASSWORD", ""));

            Assert.Equal("Неверный пароль", r.Item2);
            // The device still takes the old password.
            this._driver.Password = "АААА";
            Assert.True(Call<bool, string>(cb => this._driver.WriteFile(cb, new byte[1], "p.bin")).Item1);
        }

        [Fact]
        public void DiskInfoIsParsedAsThePagesParseIt()
        {
            File.WriteAllBytes(Path.Combine(this._folder, "f.bin"), new byte[1500]);

            Tuple<string, string> r = Call<string, string>(cb => this._driver.SendCommand(cb, "DISKINFO", ""));

            Assert.Equal(OK, r.Item2);
            // FileSharing keeps only the digits of fields 0 and 1.
            string[] fields = r.Item1.Split(';');
            // Field 0 must be 16 MiB and field 1 2048 bytes less. The only file is 1500 bytes, so
            // the difference is larger than the file itself.
            Assert.Equal(16 * 1024 * 1024, int.Parse(new string(fields[0].Where(char.IsDigit).ToArray())));
            Assert.Equal(16 * 1024 * 1024 - 2048, int.Parse(new string(fields[1].Where(char.IsDigit).ToArray())));
        }
    }
}
