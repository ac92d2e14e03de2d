using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Forms;
using SYREDOR.Forms.FileSharing;
using Xunit;

namespace SYREDOR.Tests.FileDriverTests
{
    /// <summary>The firmware write of the device files page against the stand-in's file service.</summary>
    public class FileSharingTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "FileSharingTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Dispose deletes this file, so the next test starts without a loader. File.Delete does
        /// nothing when it was never written.
        /// </summary>
        private readonly string _loader = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "progMod.obj");
        private readonly Slave _slave = new Slave(new Memory(), 0, 1);
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly FileSharing _page;

        public FileSharingTests()
        {
            Directory.CreateDirectory(Path.Combine(this._folder, "pc"));
            // The device's files live under device and the computer's under pc, so the two sides
            // never share a file.
            this._slave.Files = new FileService(Path.Combine(this._folder, "device"));
            StandInLink.Connect(this._slave, this._mb);
            this._page = new FileSharing(new Device(this._mb) { DeviceNumber = 1 });
            this._page.Show();
            // Pumps the UI until the write button is enabled, which the tests take as the page
            // being ready.
            StandInLink.Pump(() => this.Field<Button>("_writeToDeviceBtn").Enabled);
        }

        public void Dispose()
        {
            this._page.Close();
            StandInLink.Close(this._mb);
            this._slave.Dispose();
            File.Delete(this._loader);
            Directory.Delete(this._folder, true);
        }

        /// <summary>
        /// Reads private instance fields of the page and its dialogs by reflection, so the names
        /// must match those declared in the forms.
        /// </summary>
        private T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        private T Field<T>(string name) => this.Field<T>(this._page, name);

        /// <summary>Writes a firmware file from the page, answering the password, and returns the result text.</summary>
        private string WriteFirmware()
        {
            string firmware = Path.Combine(this._folder, "pc", "fw.obj");
            File.WriteAllBytes(firmware, new byte[3000]);
            this.Field<TextBox>("_pathInPCTextBox").Text = firmware;
            PasswordForm password = this.Field<PasswordForm>("_passwordForm");
            // Answers the dialog as soon as it appears, so the write runs without user input.
            password.Shown += (s, e) =>
            {
                this.Field<TextBox>(password, "_passwordBox").Text = "АААА";
                password.DialogResult = DialogResult.OK;
            };
            this.Field<Button>("_writeToDeviceBtn").PerformClick();
            MessageBoxForm result = this.Field<MessageBoxForm>("_messageBoxForm");
            // The OK button of the result box becoming visible marks the end of the write.
            StandInLink.Pump(() => result.OkBtnVisibility);
            // The program must be on the device in both tests, so even a missing loader still lets
            // the program be written first.
            Assert.Equal(new byte[3000], File.ReadAllBytes(Path.Combine(this._folder, "device", "Boot", "fw.obj")));
            return this.Field<Label>(result, "_messageLabel").Text;
        }

        [Fact]
        public void FirmwareWriteWithoutTheLoaderEndsWithTheFailure()
        {
            Assert.Contains("progMod.obj", this.WriteFirmware());
            Assert.False(File.Exists(Path.Combine(this._folder, "device", "Boot", "progMod.obj")));
        }

        [Fact]
        public void FirmwareWriteTakesTheLoaderBesideTheProgram()
        {
            File.WriteAllBytes(this._loader, new byte[] { 1, 2, 3 });

            Assert.Equal("Запись файлов успешно выполнена!", this.WriteFirmware());
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(this._folder, "device", "Boot", "progMod.obj")));
        }
    }
}
