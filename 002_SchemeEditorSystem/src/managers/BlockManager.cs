/*
 * BlockManager keeps the scheme's blocks in one ordered list and handles drawing, selection,
 * moving, deletion, property editing, XML copy/paste/import/export, and checks of connector and
 * signal blocks. Draw stores the Graphics it receives, and the AddBlock methods use it to paint
 * new blocks at once, so Draw should run before blocks are added. The property methods and
 * CheckInputsOutputs use propManager, which is null until SetDeviceToPropManager is called.
 * CheckInputsOutputs creates the invalid-block pane, and OpenProperties and CloseInvalidListForm
 * later reuse it through its form, content and docking-manager fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.BlockS;
using System.Drawing;
using System.Xml;
using SchemeEditorSystem.ResourceLibs;
using SchemeEditorSystem.LineS;
using System.Windows.Forms;
using SchemeEditorSystem.ResourceLibs.PropForms;
using Crownwood.Magic.Docking;
using SYREDOR.Devices;

namespace SchemeEditorSystem.managers
{
    public class BlockManager
    {
        /// <summary>
        /// List order matters: hit-testing and the "first selected" lookups take the earliest
        /// matching block.
        /// </summary>
        private List<Block> blockList;
        private int allign;
        private float scale;

        /// <summary>
        /// Index into blockList of the block drawn transparently in ST_MOVEONE; it starts at 0, the
        /// first block.
        /// </summary>
        private int numOneBlock = 0;

        private InvalidBlockList _invalidBlockListForm;
        private PropertiesManager propManager;
        private BlockDesc currentProps;

        /// <summary>
        /// Last Graphics passed to Draw; it holds null until Draw has run at least once.
        /// </summary>
        private Graphics grBack;
        private Content _content;
        private DockingManager _dockingManager;

        public event System.Action OpenPropFormAction;
        public event System.Action ClosePropFormAction;
        
        /// <summary>
        /// Out target written by Block.CheckOutOfRangeBlocks inside CheckSelectedBlocks.
        /// </summary>
        bool _checkOutOfRangeBlock;

        /// <summary>
        /// CheckSelectedBlocks only ever sets this to false, so a caller must set it to true before
        /// each check for the result to mean anything.
        /// </summary>
        public bool CheckOutBlock { get; set; }

        /// <summary>
        /// Returns a new list without blocks whose propType is "TextBlock", so callers cannot
        /// change the internal list through it.
        /// </summary>
        public List<Block> GetBlockList()
        {
            List<Block> blockList = new List<Block>();
            foreach (var block in this.blockList)
            {
                if (block.GetDescription().propType != "TextBlock")
                {
                    blockList.Add(block);
                }
            }

            return blockList;
        }

        /// <summary>
        /// Paste offset in grid steps, default 2; PasteFromXML takes its offset as a parameter, so
        /// this value matters only where a caller passes it in.
        /// </summary>
        public int TempSize = 2;

        /// <summary>
        /// The properties manager is not created here and must be set through
        /// SetDeviceToPropManager.
        /// </summary>
        public BlockManager(int inpAllign, float inpScale)
        {
            allign = inpAllign;
            scale = inpScale;
            currentProps = new BlockDesc();
            blockList = new List<Block>();
        }

        public void SetDeviceToPropManager(string device)
        {
            propManager = new PropertiesManager(device);

        }

        public void SetDeviceToPropManager(Device deviceObj)
        {
            propManager = new PropertiesManager(deviceObj);
        }

        /// <summary>
        /// Appends a block built with the current grid step and scale, and draws it at once on the
        /// cached Graphics.
        /// </summary>
        public void AddBlock(BlockDesc descriptor, bool newBlock)
        {
            var splitedDescType = descriptor.name.Split(' ');
            blockList.Add(new Block(descriptor, allign, scale));
            blockList[blockList.Count - 1].Draw(grBack);
        }

        public void AddBlock(BlockDesc descriptor)
        {
            blockList.Add(new Block(descriptor, allign, scale));
            blockList[blockList.Count - 1].Draw(grBack);
        }

        public void AddInOutBlock(BlockDesc descriptor)
        {
            // The number comes from the current count, so with 3 blocks and name "X" the name
            // becomes "Block4[X]"; after deletions a number can repeat. The caller's descriptor is
            // changed as well.
            var name = string.Format("Block{0}[{1}]", blockList.Count + 1, descriptor.name);
            descriptor.name = name;
            blockList.Add(new Block(descriptor, allign, scale));
            blockList[blockList.Count - 1].Draw(grBack);
        }

        /// <summary>
        /// The stored scale also applies to blocks created later.
        /// </summary>
        public void SetScale(float inpScale)
        {
            scale = inpScale;

            foreach (Block item in blockList)
            {
                item.SetScale(inpScale);
            }
        }

        public void Draw(Graphics gr, AppState state)
        {
            // Cached so that AddBlock can draw new blocks between repaints.
            grBack = gr;
            // In ST_MOVEONE only the block at numOneBlock is drawn transparent; in ST_MOVESELECTED
            // every selected block is; in any other state all blocks are drawn normally.
            if (AppState.ST_MOVEONE == state)
            {
                for (var i = 0; i < blockList.Count; i++)
                {
                    if (i != numOneBlock)
                        blockList[i].Draw(gr);
                    else
                        blockList[i].DrawTransparent(gr);
                }
            }
            else if (AppState.ST_MOVESELECTED == state)
            {
                foreach (Block block in blockList)
                {
                    if (block.Selected)
                    {
                        block.DrawTransparent(gr);
                    }
                    else
                    {
                        block.Draw(gr);
                    }
                }
            }
            else
            {
                foreach (Block item in blockList)
                {
                    item.Draw(gr);
                }
            }
        }

        /// <summary>
        /// Each selected block draws an outline shifted by relX, relY to show where a move would
        /// place it.
        /// </summary>
        public void DrawPhantoms(Graphics gr, int relX, int relY)
        {
            foreach (Block item in blockList)
            {
                if (item.Selected)
                {
                    item.DrawPhantom(gr, relX, relY);
                }
            }
        }

        public bool IsOnBlock(int x, int y)
        {
            return blockList.Any(b => b.IsOnBlock(x, y));
        }

        /// <summary>
        /// Only the first block under the point is tested, so if a selected block lies beneath an
        /// earlier unselected one, this returns false.
        /// </summary>
        public bool IsOnSelectedBlock(int x, int y)
        {
            var block = blockList.FirstOrDefault(b => b.IsOnBlock(x, y));
            return block != null && block.Selected;
        }

        public int CountSelected()
        {
            return blockList.Count(block => block.Selected);
        }

        /// <summary>
        /// The break selects only the first block under the point, and blocks that are already
        /// selected stay selected.
        /// </summary>
        public void Select(int x, int y)
        {
            foreach (Block item in blockList.Where(i => i.IsOnBlock(x, y)))
            {
                item.Selected = true;
                break;
            }
        }

        public void DeselectAll()
        {
            foreach (Block item in blockList)
            {
                item.Selected = false;
            }
        }

        public void SelectAll()
        {
            foreach (Block item in blockList)
            {
                item.Selected = true;
            }
        }

        public void RefreshPinMoved()
        {
            foreach (Block item in blockList)
            {
                item.RefreshPinMoved();
            }
        }

        /// <summary>
        /// Moves only the first selected block in list order.
        /// </summary>
        public void MoveOne(int x, int y, int sizeX, int sizeY)
        {
            Block block = blockList.FirstOrDefault(b => b.Selected);
            if (block != null) block.Move(x, y, sizeX, sizeY);
        }

        public void DrawOneFantom(Graphics gr, int relX, int relY)
        {
            Block block = blockList.FirstOrDefault(b => b.Selected);
            if (block != null) block.DrawPhantom(gr, relX, relY);
        }

        public void MoveSelected(int x, int y, int sizeX, int sizeY)
        {
            foreach (Block item in blockList)
            {
                if (item.Selected)
                    item.Move(x, y, sizeX, sizeY);
            }
        }

        /// <summary>
        /// Every selected block is checked against the given range, and any block outside it clears
        /// CheckOutBlock.
        /// </summary>
        public void CheckSelectedBlocks(int x, int y, int sizeX, int sizeY)
        {
            foreach (Block item in blockList)
            {
                if (item.Selected)
                {
                    item.CheckOutOfRangeBlocks(x, y, sizeX, sizeY, out _checkOutOfRangeBlock);
                    if (!_checkOutOfRangeBlock)
                        CheckOutBlock = false;
                }
            }
        }

        /// <summary>
        /// Blocks are gathered first and removed in a second pass, because removing from blockList
        /// while the Where query enumerates it would throw. Pin connections are removed from the
        /// shared list before the blocks go.
        /// </summary>
        public void DeleteSelected(List<Connection> connections, Device device)
        {
            List<Block> blocksToDelete = new List<Block>();
            foreach (Block item in blockList.Where(block => block.Selected))
            {
                blocksToDelete.Add(item);
                item.RemovePinConnections(connections);
            }
            foreach (Block item in blocksToDelete)
            {
                blockList.Remove(item);
                // Journal blocks also drop their signal from the device lists, and this happens
                // only when a device is given.
                if (device != null && (item.GetDescription().TypeElem == "journal" || item.GetDescription().TypeElem == "journalA"))
                {
                    PropFormsStrings.RemoveSign(device, item.GetDescription());
                }
            }
        }

        /// <summary>
        /// Уеньшает нумерацию журнальных сигналов после удаления схемы
        /// </summary>
        public void RemoveDeletedBlocksFromLists(Device device)
        {
            // Acts on every remaining journal or journalA block, selected or not. Unlike
            // DeleteSelected, it does not check device for null.
            foreach (var block in blockList.Where(b => b.GetDescription().TypeElem == "journal" || b.GetDescription().TypeElem == "journalA"))
            {
                PropFormsStrings.RemoveSign(device, block.GetDescription());
            }
        }

        /// <summary>
        /// Обновляем журнальные сигналы
        /// </summary>
        public void UpdateLists(Device device)
        {
            foreach (var block in blockList.Where(b => b.GetDescription().TypeElem == "journal" || b.GetDescription().TypeElem == "journalA"))
            {
                PropFormsStrings.UpdateLists(device, block.GetDescription());
                
            }
        }
        /// <summary>
        /// Acts on the first block under the point only. The two events bracket the form call, the
        /// edited descriptor is copied back only when the form reports true, and the block then
        /// leaves the invalid-block list. Returns false when no block is hit.
        /// </summary>
        public bool OpenProperties(int x, int y)
        {
            foreach (Block item in blockList.Where(i => i.IsOnBlock(x, y)))
            {
                currentProps = null;
                currentProps = item.GetDescription();
                OpenPropFormAction?.Invoke();
                var opflag = propManager.OpenPropertyFormWithAnswer(currentProps);
                ClosePropFormAction?.Invoke();
                if (opflag)
                {
                    item.SetDescCopy(currentProps);
                    
                    if (_invalidBlockListForm != null && !_invalidBlockListForm.BlockListIsEmpty)
                    {
                        _invalidBlockListForm.RemoveBlockFromList(item);
                    }
                }

                return opflag;
            }
            return false;
        }

        /// <summary>
        /// Skips blocks whose description is "Вход" and keeps searching for another block under the
        /// point. It raises no events and does not touch the invalid-block list.
        /// </summary>
        public bool OpenPropTez(int x, int y)
        {
            foreach (Block item in blockList)
            {
                if (item.IsOnBlock(x, y))
                {
                    currentProps = null;
                    currentProps = item.GetDescription();
                    if (currentProps.description != "Вход")
                    {
                        bool opflag = propManager.OpenPropertyForm(currentProps);
                        if (opflag)
                            item.SetDescCopy(currentProps);
                        return opflag;

                    }
                }
            }
            return false;
        }

        public PropertiesManager GetpropertyManager
        {
            get
            {
                return propManager;
            }
        }

        /// <summary>
        /// Clears only the blocks; connections and signal lists are left as they are.
        /// </summary>
        public void DeleteAll()
        {
            blockList.Clear();
        }

        /// <summary>
        /// Every block's selection is replaced, so blocks outside the rectangle are deselected.
        /// </summary>
        public void AreaSelection(int ltX, int ltY, int rlX, int rlY)
        {
            foreach (Block item in blockList)
            {
                item.Selected = item.IsInArea(ltX, ltY, rlX, rlY);
            }
        }

        /// <summary>
        /// Writes only the selected blocks inside one BlockList element.
        /// </summary>
        public void CopyFromXML(XmlTextWriter writer)
        {
            writer.WriteStartElement("BlockList");

            foreach (Block item in blockList)
            {
                if (item.Selected)
                    item.ExportToXML(writer);
            }

            writer.WriteEndElement();
        }
        /// <summary>
        /// The reader must sit on the BlockList start element. Existing blocks are deselected so
        /// that afterwards only the pasted ones are selected.
        /// </summary>
        public void PasteFromXML(XmlTextReader reader, int tempSize)
        {

            foreach (Block item in blockList)
            {
                item.Selected = false;
            }

            reader.Read();

            while ((reader.Name != "BlockList") || (reader.NodeType != XmlNodeType.EndElement))
            {
                BlockDesc rdsc = new BlockDesc();
                string[] nameSplit;
                rdsc.PropertiesFromXML(reader);
                // Both axes are shifted by tempSize grid steps, so tempSize 2 with allign 10 moves
                // each block by 20.
                rdsc.posX = rdsc.posX + tempSize * allign;
                rdsc.posY = rdsc.posY + tempSize * allign;
                // A name without '[' is kept. Otherwise it is rebuilt from the first two parts, so
                // "A[b][c" becomes "A[b]".
                nameSplit = rdsc.name.Split('[');
                if (nameSplit.GetLength(0) == 1) rdsc.name = rdsc.name + "";
                else rdsc.name = nameSplit[0] + '[' + nameSplit[1];
                Block rbl = new Block(rdsc, allign, scale);
                rbl.Selected = true;
                blockList.Add(rbl);
                reader.Read();

            }

            // Steps past the closing BlockList element.
            reader.Read();
        }

        #region ExportXML
        public void ExportToXML(XmlTextWriter writer)
        {
            writer.WriteStartElement("BlockList");

            foreach (Block item in blockList)
            {
                item.ExportToXML(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Like PasteFromXML, it starts on the BlockList start element and reads one block per loop
        /// until the matching end element.
        /// </summary>
        public void ImportFromXML(XmlTextReader reader)
        {
            reader.Read();

            while ((reader.Name != "BlockList") || (reader.NodeType != XmlNodeType.EndElement))
            {
                Block block = new Block(allign, scale);
                block.ImportFromXml(reader);
                blockList.Add(block);
                reader.Read();

                // Ends the loop when the reader reaches the end of input, so a missing end element
                // cannot loop forever.
                if (reader.NodeType == XmlNodeType.None)
                {
                    break;
                }
            }
            reader.Read();
        }
        #endregion

        /// <summary>
        /// Collects connector-group blocks whose property form is InOutProps and fails
        /// CheckBlockList. If any are found, it shows them in a floating pane and returns false;
        /// otherwise it returns true and shows nothing.
        /// </summary>
        public bool CheckInputsOutputs(Action redraw, DockingManager manager)
        {
            var blocks = blockList
                .Where(block => block.GetDescription().group == "Разъёмы")
                .Select(block => new { block, form = (object)propManager.GetPropForm(block.GetDescription()) as InOutProps})
                .Where(a => a.form != null && !a.form.CheckBlockList())
                .Select(a => a.block).ToList();

            if (blocks.Count != 0)
            {
                if (_dockingManager == null || _dockingManager != manager)
                {
                    _dockingManager = manager;
                }

                _invalidBlockListForm = new InvalidBlockList(blocks, propManager, redraw);
                // The handler reads _content when it runs, so it removes whichever pane is current
                // when the list empties.
                _invalidBlockListForm.EmptyList += () => { if (_dockingManager.Contents.Contains(_content)) { _dockingManager.Contents.Remove(_content); } };

                // The previous pane is removed first, so at most one invalid-block pane is docked.
                if (_dockingManager.Contents.Contains(_content))
                {
                    _dockingManager.Contents.Remove(_content);
                }

                _content = _dockingManager.Contents.Add(_invalidBlockListForm, "Некорректные блоки");
                _content.CaptionBar = true;
                _content.CloseButton = true;
                _content.FloatingSize = new Size(370, 470);
                _dockingManager.AddContentWithState(_content, State.Floating);
                _dockingManager.ShowContent(_content);

                return false;
            }
            return true;
        }

        /// <summary>
        /// For each block whose name contains "КМД", compares the text between its brackets with
        /// the signal that MRUniversalSignals maps to the block's stored code. On a mismatch it
        /// asks once whether to fix, then sets inOutType to the code found by reverse lookup.
        /// Returns false if the user declines or a fix fails.
        /// </summary>
        public bool Check(SYREDOR.Devices.DeviceInfo deviceInfo)
        {
            BlockDesc description;
            bool logicCheced = false;
            foreach (Block item in blockList)
            {
                description = item.GetDescription();

                if (description.name.Contains("КМД"))
                {
                    // The first value in userData is parsed as the code, and int.Parse throws if
                    // it is not a number. A name without '[' or ']' makes the index 1 lookup
                    // throw.
                    var mrSignal = PropFormsStrings.MRUniversalSignals.FirstOrDefault(i => i.Key == int.Parse(description.userData.Values.FirstOrDefault()));

                    if (mrSignal.Value != description.name.Split(new []{'[', ']'})[1].Trim())
                    {
                        // The prompt appears at most once per call; after Yes, later mismatches
                        // are fixed without asking.
                        if(!logicCheced)
                        {
                            var result = MessageBox.Show("Неверные списки сигналов, логика может работать с ошибками. Исправить списки?", "Ошибка", MessageBoxButtons.YesNo);
                            logicCheced = true;
                            if (result == DialogResult.No)
                            {
                                return false;
                            }
                        }
                        // The code is looked up by the text between the brackets of the name; an
                        // unmatched lookup yields the default pair whose key is 0, which is
                        // treated as failure.
                        var fixCode = PropFormsStrings.MRUniversalSignals.FirstOrDefault(i => i.Value == description.name.Split(new []{'[', ']'})[1].Trim()).Key.ToString();
                        if (fixCode == "0")
                        {
                            MessageBox.Show("Не удалось исправить список. Проверьте блок " + description.name);
                            return false;
                        }
                        description.userData["inOutType"] = fixCode;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A docked pane is only hidden and its form is kept for reuse; without docking, the form
        /// is closed and the reference cleared.
        /// </summary>
        public void CloseInvalidListForm()
        {
            if (_invalidBlockListForm == null) return;

            if (_dockingManager != null && _content != null)
            {
                _dockingManager.HideContent(_content);
            }
            else
            {
                _invalidBlockListForm.Close();
                _invalidBlockListForm = null;
            }
        }
    }
}
