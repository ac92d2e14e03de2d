using System.Text;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.Forms.Compance
{
    /// <summary>
    /// Description of the stored configuration file, the 16 words at 0xE000 in front of the file
    /// body at 0xE010: the size in bytes, then the file name.
    /// </summary>
    public class DescriptionFileStorageStruct : StructBase
    {
        [Layout(0)] private ushort _sizeFile;
        [Layout(1, Count = 15)] private ushort[] _nameFile;

        [BindingProperty(0)]
        public ushort SizeFile
        {
            get { return this._sizeFile; }
            set { this._sizeFile = value; }
        }

        /// <summary>
        /// The name as written by SetName; bytes past the 15 words are dropped.
        /// </summary>
        public string NameFile => Encoding.Default.GetString(Common.TOBYTES(this._nameFile, true)).TrimEnd('\0');

        public void SetName(ushort[] name)
        {
            this._nameFile = new ushort[15];
            System.Array.Copy(name, this._nameFile, System.Math.Min(name.Length, this._nameFile.Length));
        }
    }
}
