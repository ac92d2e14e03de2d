/*
 * Defines the header (GM) and directory (IDD) blocks of the graphics binary. GM holds fixed
 * identification bytes and a fixed size, while IDD maps each other block's Id to its size and pads
 * itself to a 16-byte boundary. Each GetValues also stores twice the block size in a static
 * BLOCK_SIZE shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SYREDOR.NShape;
using SYREDOR.NShape.TemplateClasses;
using SYREDOR.Devices;

namespace SYREDOR.Forms.BinFileGraphics
{
    #region [IDD]
    public class BlockIDD
    {
        #region [Constants]
        /// <summary>
        /// Static, so it holds twice the size from the most recent GetValues call on any instance;
        /// it stays 0 until one runs.
        /// </summary>
        public static int BLOCK_SIZE { get; private set; }
        #endregion [Constants]


        #region [Constructors]
        public BlockIDD()
        {
            this.IDM = new Dictionary<ushort, int>();
            this.IDG = new Dictionary<ushort, int>();
            this.IDT = new Dictionary<ushort, int>();
            this.IDE = new Dictionary<ushort, int>();
        }
        #endregion [Constructors]




        #region [Properties]
        public ushort Id { get; set; }
        public int BlockSize { get; set; }
        public Dictionary<ushort, int> IDM { get; set; }
        public Dictionary<ushort, int> IDG { get; set; }
        public Dictionary<ushort, int> IDT { get; set; }
        public Dictionary<ushort, int> IDE { get; set; }
        public byte[] Reserv { get; set; } 
        #endregion [Properties]
        #region [String Values]
        /// <summary>
        /// IDD's position is given as GM's doubled size in hex, so it is only meaningful after
        /// BlockGM.GetValues has run.
        /// </summary>
        public string PositionInFile
        {
            get { return BlockGM.BLOCK_SIZE.ToString("X"); }
        }
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }
        #endregion [String Values]


        #region [Public members]
        public void GetValues(BinFileStruct binFile)
        {
            this.Id = 100;

            foreach (BlockIDM IDMBlock in binFile.IDM)
            {
                // Dictionary.Add throws ArgumentException if two blocks of the same kind share an
                // Id.
                this.IDM.Add(IDMBlock.Id, IDMBlock.BlockSize);
            }
            foreach (BlockIDG IDGBlock in binFile.IDG)
            {
                this.IDG.Add(IDGBlock.Id, IDGBlock.BlockSize);
            }
            foreach (BlockIDT IDTBlock in binFile.IDT)
            {
                this.IDT.Add(IDTBlock.Id, IDTBlock.BlockSize);
            }
            foreach (BlockIDE IDEBlock in binFile.IDE)
            {
                this.IDE.Add(IDEBlock.Id, IDEBlock.BlockSize);
            }

            // Six bytes for the header plus six per entry, padded up to the next multiple of 16;
            // an exact multiple gets a full 16 bytes rather than none. Example: 1 IDM, 1 IDG, 4
            // IDE and 0 IDT give 6 + 36 = 42, and 42 % 16 = 10, so there are 6 reserve bytes and
            // BlockSize is 48.
            this.Reserv = new byte[16 - (6 + this.IDM.Count * 6 + this.IDG.Count * 6 + this.IDE.Count * 6 + this.IDT.Count * 6) % 16];

            this.BlockSize = 6 + this.IDM.Count * 6 + this.IDG.Count * 6 + this.IDE.Count * 6 + this.IDT.Count * 6 + this.Reserv.Length;

            BlockIDD.BLOCK_SIZE = this.BlockSize * 2;
        }
       
        #endregion [Public members]
    }
    #endregion [IDD]
    #region [GM]
    public class BlockGM
    {
        #region [Constants]
        public static int BLOCK_SIZE { get; private set; }
        #endregion [Constants]


        #region [Properties]
        public byte[] Gm { get; set; }
        public UInt16 BlockSize { get; set; }
        public byte[] Reserv { get; set; }
        public byte[] Version { get; set; }
        #endregion [Properties]
        #region [String Values]
        public string GmString
        {
            get { return Encoding.Default.GetString(this.Gm); }
        }
        public string VersionString
        {
            get { return Encoding.Default.GetString(this.Version); }
        }
        public string PositionInFile
        {
            get { return "0"; }
        }
        #endregion [String Values]


        #region [Public members]
        public void GetValues(Device device)
        {
            this.Gm = Encoding.UTF8.GetBytes("GM");
            // The fields set here add up to 64 bytes: 2 for "GM", 2 for BlockSize, 16 reserve and
            // 44 for the version text.
            this.BlockSize = 64;
            this.Reserv = new byte[16];
            this.Version = Encoding.UTF8.GetBytes("MR7   GRAPHICS MENU VER. 00001 SUBVER. 00001");

            // Doubled, so 64 becomes 128, which IDD.PositionInFile reports as "80".
            BlockGM.BLOCK_SIZE = this.BlockSize * 2;
        }
        #endregion [Public members]
    }
    #endregion [GM]
}
