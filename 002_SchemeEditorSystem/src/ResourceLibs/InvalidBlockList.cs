/*
 * Shows blocks by name in a list box whose rows follow the order of a private copy of the given
 * blocks. Double-clicking a row opens that block's description through PropertiesManager. On a
 * positive answer, the description is copied back, the row is removed and the redraw callback
 * runs. EmptyList fires when the last block leaves the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SchemeEditorSystem.BlockS;
using SchemeEditorSystem.managers;

namespace SchemeEditorSystem.ResourceLibs
{
    /// <summary>
    /// Окно "Некорректные блоки": разъёмы, чей сигнал не подходит спискам устройства. Двойной щелчок
    /// открывает свойства блока; исправленный блок уходит из списка, пустой список закрывает окно.
    /// </summary>
    public class InvalidBlockList : Form
    {
        private readonly List<Block> _blocks;
        private readonly PropertiesManager _propManager;
        private readonly Action _redraw;
        /// <summary>
        /// Row indices match _blocks indices because FillList rebuilds the rows in list order.
        /// </summary>
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill };

        public InvalidBlockList(List<Block> blocks, PropertiesManager propManager, Action redraw)
        {
            // The copy lets removals here leave the caller's list unchanged.
            this._blocks = new List<Block>(blocks);
            this._propManager = propManager;
            this._redraw = redraw;
            this.Text = "Некорректные блоки";
            this.Controls.Add(this._list);
            this._list.DoubleClick += this.ListDoubleClick;
            this.FillList();
        }

        public event Action EmptyList;

        public bool BlockListIsEmpty => this._blocks.Count == 0;

        private void FillList()
        {
            this._list.Items.Clear();
            this._list.Items.AddRange(this._blocks.Select(b => (object)b.GetDescription().name).ToArray());
        }

        private void ListDoubleClick(object sender, EventArgs e)
        {
            int index = this._list.SelectedIndex;
            if (index < 0) return;
            Block block = this._blocks[index];
            // Only a true answer updates the block; otherwise it stays listed.
            if (this._propManager.OpenPropertyFormWithAnswer(block.GetDescription()))
            {
                block.SetDescCopy(block.GetDescription());
                this.RemoveBlockFromList(block);
                this._redraw?.Invoke();
            }
        }

        public void RemoveBlockFromList(Block block)
        {
            // A block not in the list is ignored without refreshing or raising EmptyList.
            if (!this._blocks.Remove(block)) return;
            this.FillList();
            if (this._blocks.Count == 0)
            {
                this.EmptyList?.Invoke();
            }
        }
    }
}
