/*
 * Builds the in-memory set of blocks for a graphics binary from a device and a shape diagram.
 * GetValues first collects DiagramInformation from the shapes and fills the GM header. It then
 * turns each picture into one or more IDE image blocks, sorts them by Id, and adds one IDG block,
 * one IDM block and, if needed, one IDT block. Last, IDD records the Id and size of every other
 * block. The order matters because IDD reads the finished lists and sizes itself from their
 * counts, and the static BLOCK_SIZE values in Blocks.cs are set as a side effect of these calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SYREDOR.Devices;
using SYREDOR.Forms.Properties;
using SYREDOR.NShape;
using SYREDOR.NShape.TemplateClasses;

namespace SYREDOR.Forms.BinFileGraphics
{
    /// <summary>
    /// Holds one instance of each single block (GM, IDD) and lists for the repeatable ones;
    /// GetValues only appends to the lists and never clears them.
    /// </summary>
    public class BinFileStruct
    {
        #region [Constructors]
        /// <summary>
        /// Every block container is created up front so GetValues can add to the lists and call GM
        /// and IDD directly; CRC is not set here and stays 0.
        /// </summary>
        public BinFileStruct()
        {
            this.GM = new BlockGM();
            this.IDD = new BlockIDD();
            this.IDM = new List<BlockIDM>();
            this.IDG = new List<BlockIDG>();
            this.IDT = new List<BlockIDT>();
            this.IDE = new List<BlockIDE>();
        }
        #endregion [Constructors]


        #region [Properties]
        /// <summary>
        /// Header block; GetValues fills it before any other block, and its static BLOCK_SIZE
        /// supplies IDD.PositionInFile.
        /// </summary>
        public BlockGM GM { get; set; }
        /// <summary>
        /// Directory block, filled last from the Ids and sizes of the IDM, IDG, IDT and IDE lists.
        /// </summary>
        public BlockIDD IDD { get; set; }
        public List<BlockIDM> IDM { get; set; }
        public List<BlockIDG> IDG { get; set; }
        public List<BlockIDT> IDT { get; set; }
        /// <summary>
        /// Image blocks, one or more per picture, sorted by Id once GetValues has finished adding
        /// them.
        /// </summary>
        public List<BlockIDE> IDE { get; set; }
        public ushort CRC { get; set; }
        
        public List<DiagramInformation> InfoList { get; private set; }
        /// <summary>
        /// Replaced with a fresh DiagramInformation at the start of every GetValues call; this same
        /// object is passed to the IDG, IDM and IDT blocks.
        /// </summary>
        public DiagramInformation Info { get; private set; }
        #endregion [Roperties]



        #region [Public members]
        /// <summary>
        /// Fills all blocks from the device and the diagram in a fixed order. Exceptions from
        /// GetInfo, the IDG step and the IDM step are rewrapped with a message naming the failing
        /// step. Failures in image conversion, the IDT step or the IDD step propagate unchanged.
        /// </summary>
        public void GetValues(Device device, IShapeCollection diagrammCollection)
        {
            this.Info = new DiagramInformation();
            IShapeCollection diagram = diagrammCollection;
            DiagramInformation info = this.Info;
            try
            {
                // GetInfo must succeed before anything else, since the ForBlockIDE list and the
                // NeedBlockIDT flag used below come from it.
                info.GetInfo(diagram);
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при получении информации со схемы в классе DiagramInformation методе GetInfo().", e);
            }

            // GM is filled first so that BlockGM.BLOCK_SIZE is set before anything reads
            // IDD.PositionInFile.
            this.GM.GetValues(device);

            // Each picture contributes blocks with consecutive Ids starting at its Identity: four
            // for the multi-state templates, two for button-like ones and one for any other
            // picture. The (ushort) casts wrap, so an Identity of 65535 gives Ids 65535, 0, 1, 2.
            // Every branch casts the picture to RectangleBase for its size, so a picture of
            // another shape type throws InvalidCastException.
            foreach (PictureBase picture in info.ForBlockIDE)
            {
                // Both spellings, with and without a trailing space, are treated as the same
                // template group.
                if (picture.Template.Description == "Произвольные" || picture.Template.Description == "Произвольные ")
                {
                    // A template in this group whose Name matches no case adds no IDE block, so
                    // that picture gets no image in the file.
                    switch(picture.Template.Name)
                    {
                        // Two states: the plain image at Identity and the active image at Identity
                        // + 1, each scaled by PngToGe2 to the shape's width and height.
                        case "Произвольная кнопка":
                            // A switch block is one scope, so buf declared here is shared by all
                            // cases of this switch, and later cases only assign to it.
                            byte[] buf = Converter.PngToGe2(Resources.button1, 
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                            buf = Converter.PngToGe2(Resources.button1_active,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                            break;
                        // Four images at Identity through Identity + 3, in the resource order _3,
                        // _1, plain, _2; for example, a shape with Identity 40 yields Ids 40, 41,
                        // 42 and 43.
                        case "Выключатель":
                            buf = Converter.PngToGe2(Resources.Выключатель_3,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                            buf = Converter.PngToGe2(Resources.Выключатель_1,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                            buf = Converter.PngToGe2(Resources.Выключатель,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf));
                            buf = Converter.PngToGe2(Resources.Выключатель_2,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf));
                            break;
                        // Same four-Id layout, but the suffix order is _2, _1, plain, _3, as it
                        // also is for Земля and Нагрузка below, so what each Id offset holds
                        // depends on the case.
                        case "ТТ":
                            buf = Converter.PngToGe2(Resources.ТТ_2,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                            buf = Converter.PngToGe2(Resources.ТТ_1,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                            buf = Converter.PngToGe2(Resources.ТТ,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf));
                            buf = Converter.PngToGe2(Resources.ТТ_3,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf));
                            break;
                        case "Разъединитель":
                            buf = Converter.PngToGe2(Resources.Разъединитель_3,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                            buf = Converter.PngToGe2(Resources.Разъединитель_1,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                            buf = Converter.PngToGe2(Resources.Разъединитель,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf));
                            buf = Converter.PngToGe2(Resources.Разъединитель_2,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf));
                            break;
                        case "Земля":
                            buf = Converter.PngToGe2(Resources.Земля_2,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                            buf = Converter.PngToGe2(Resources.Земля_1,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                            buf = Converter.PngToGe2(Resources.Земля,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf));
                            buf = Converter.PngToGe2(Resources.Земля_3,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf));
                            break;
                        case "Нагрузка":
                            buf = Converter.PngToGe2(Resources.Нагрузка_2,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                            buf = Converter.PngToGe2(Resources.Нагрузка_1,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                            buf = Converter.PngToGe2(Resources.Нагрузка,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf));
                            buf = Converter.PngToGe2(Resources.Нагрузка_3,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                            this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf));
                            break;
                    }
                 }
                 else if (picture.Template.Description == "Динамический элемент")
                 {
                     // Each dynamic element gets four images in a fixed state order: OFF at
                     // Identity, ON at +1, INTER_POS at +2 and FAULT at +3. A name that matches no
                     // case adds nothing.
                     switch(picture.Template.Name)
                     {
                         // buf declared here belongs to the whole switch block, which is why the
                         // later cases use buf1 to buf5 instead of declaring buf again.
                         case "Разъединитель":
                             byte[] buf = Converter.PngToGe2(Resources.DISCONNECTOR_OFF,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                             buf = Converter.PngToGe2(Resources.DISCONNECTOR_ON,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                             buf = Converter.PngToGe2(Resources.DISCONNECTOR_INTER_POS,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf));
                             buf = Converter.PngToGe2(Resources.DISCONNECTOR_FAULT,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf));
                             break;
                         case "Выключатель":
                             byte[] buf1 = Converter.PngToGe2(Resources.BREAKER_OFF,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf1));
                             buf1 = Converter.PngToGe2(Resources.BREAKER_ON,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf1));
                             buf1 = Converter.PngToGe2(Resources.BREAKER_INTER_POS,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf1));
                             buf1 = Converter.PngToGe2(Resources.BREAKER_FAULT,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf1));
                             break;
                         case "Втычной контакт":
                             byte[] buf2 = Converter.PngToGe2(Resources.PLUG_CONTACT_OFF,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf2));
                             buf2 = Converter.PngToGe2(Resources.PLUG_CONTACT_ON,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf2));
                             buf2 = Converter.PngToGe2(Resources.PLUG_CONTACT_INTER_POS,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf2));
                             buf2 = Converter.PngToGe2(Resources.PLUG_CONTACT_FAULT,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf2));
                             break;
                         case "Автоматический выключатель":
                             byte[] buf3 = Converter.PngToGe2(Resources.CIRCUIT_BREAKER_OFF,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf3));
                             buf3 = Converter.PngToGe2(Resources.CIRCUIT_BREAKER_ON,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf3));
                             buf3 = Converter.PngToGe2(Resources.CIRCUIT_BREAKER_INTER_POS,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf3));
                             buf3 = Converter.PngToGe2(Resources.CIRCUIT_BREAKER_FAULT,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf3));
                             break;
                         case "Выключатель нагрузки":
                             byte[] buf4 = Converter.PngToGe2(Resources.LOAD_BREAK_SWITCH_OFF,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf4));
                             buf4 = Converter.PngToGe2(Resources.LOAD_BREAK_SWITCH_ON,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf4));
                             buf4 = Converter.PngToGe2(Resources.LOAD_BREAK_SWITCH_INTER_POS,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf4));
                             buf4 = Converter.PngToGe2(Resources.LOAD_BREAK_SWITCH_FAULT,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf4));
                             break;
                         case "Тележка измерения напряжения":
                             byte[] buf5 = Converter.PngToGe2(Resources.VOLTAGE_MEASUREMENT_CART_OFF,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf5));
                             buf5 = Converter.PngToGe2(Resources.VOLTAGE_MEASUREMENT_CART_ON,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf5));
                             buf5 = Converter.PngToGe2(Resources.VOLTAGE_MEASUREMENT_CART_INTER_POS,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 2), buf5));
                             buf5 = Converter.PngToGe2(Resources.VOLTAGE_MEASUREMENT_CART_FAULT,
                                new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                             this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 3), buf5));
                             break;
                    }
                 }
                 else if (picture.Template.Description == "Основной элемент")
                 {
                     // Button-style elements get two images, normal at Identity and active at
                     // Identity + 1, produced by ButtonToGe2 instead of PngToGe2; one of the two
                     // branches always replaces the empty initial array.
                     byte[] buf = new byte[0];
                     // Wider-than-tall shapes use the first resource pair, and tall or square
                     // shapes use the second; for example, 120×40 takes the first pair and 40×40
                     // the second.
                     if (((RectangleBase)picture).Width > ((RectangleBase)picture).Height)
                     {
                         buf = Converter.ButtonToGe2(Resources.button_new_2,
                            new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                         this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                         buf = Converter.ButtonToGe2(Resources.button_active_new,
                            new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                         this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                     }
                     else
                     {
                         buf = Converter.ButtonToGe2(Resources.BUTTON11,
                            new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                         this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                         buf = Converter.ButtonToGe2(Resources.button_active,
                            new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                         this.IDE.Add(new BlockIDE().GetValues((ushort)(picture.Identity + 1), buf));
                     }
                 }
                 else
                 {
                     // Any other template is drawn from the shape's own image, producing a single
                     // block at Identity.
                     byte[] buf = Converter.PngToGe2(picture.Image.Image,
                        new Size(((RectangleBase)picture).Width, ((RectangleBase)picture).Height));
                     this.IDE.Add(new BlockIDE().GetValues(picture.Identity, buf));
                 }
            }

            // Sorting puts the blocks in ascending Id order regardless of picture order. For
            // example, a four-state shape at 10 added before a button at 5 ends as 5, 6, 10, 11,
            // 12, 13, and IDD later records them in this order. OrderBy is stable, so equal Ids
            // keep their insertion order, and IDD's dictionary would then reject the repeat.
            this.IDE = this.IDE.OrderBy(ide => ide.Id).ToList();

            try
            {
                // Exactly one IDG block is built, from the same diagram and info as the IDE
                // blocks.
                this.IDG.Add(new BlockIDG().GetValues(diagram, info));
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при получении данных блока IDG в классе BinFileStruct методе GetValues().", e);
            }
            // The IDM block is added to the list before its GetValues runs. It therefore receives
            // its own index (0 on a fresh instance) and the struct already holding GM, the sorted
            // IDE list and the IDG block.
            this.IDM.Add(new BlockIDM());
            try
            {
                this.IDM[this.IDM.Count - 1].GetValues(this, IDM.Count - 1, diagram, info);
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при получении данных блока IDM в классе BinFileStruct методе GetValues().", e);
            }
            // IDT is optional: a block is added only when GetInfo set NeedBlockIDT; otherwise the
            // IDT list stays empty and IDD records no IDT entry.
            if (info.NeedBlockIDT)
            {
                this.IDT.Add(new BlockIDT());
                // The new block is addressed with the IDM count minus one; on a fresh instance
                // both lists hold one block, so this is index 0, and the last argument passed is
                // 0.
                this.IDT[this.IDM.Count - 1].GetValues(this, info, 0);
            }
           
            // IDD must run last: it copies every block's Id and BlockSize into its tables and
            // sizes itself from their counts, so any block added afterwards would be missing from
            // the directory.
            this.IDD.GetValues(this);
        }

        #endregion [Public members]
    }
}
