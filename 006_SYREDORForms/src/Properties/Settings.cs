/*
 * User-scoped file paths kept between runs through the .NET settings store; an unset path reads as
 * an empty string.
 */
using System.Configuration;

namespace SYREDOR.Forms.Properties
{
    /// <summary>
    /// Paths the file manager remembers between runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared synchronized instance serves the whole program; changes persist only after
        /// Save is called on it.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Firmware file on the PC.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Firmware
        {
            // nameof keeps the stored key equal to the property name, so renaming a property makes
            // it read a different entry.
            get { return (string)this[nameof(this.Firmware)]; }
            set { this[nameof(this.Firmware)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FileRead
        {
            get { return (string)this[nameof(this.FileRead)]; }
            set { this[nameof(this.FileRead)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FileWrite
        {
            get { return (string)this[nameof(this.FileWrite)]; }
            set { this[nameof(this.FileWrite)] = value; }
        }
    }
}
