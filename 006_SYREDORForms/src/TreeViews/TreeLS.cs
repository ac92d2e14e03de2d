/*
 * Mirrors a set of grids in a tree view. Grid i becomes a root labelled with the caption of tab
 * page i, and each row whose second cell is not "нет" in any letter case becomes a child of that
 * root. Editing any grid cell rebuilds the tree. A non-left click on a node asks for confirmation,
 * writes "Нет" into the matching rows and then rebuilds. Before each rebuild the texts of the
 * expanded roots are saved and then re-expanded afterwards, because a rebuild creates every node
 * collapsed. An optional button switches between expanding and collapsing the whole tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SYREDOR.Forms.TreeViews
{
    public class TreeLs
    {
        /// <summary>
        /// Texts of the root nodes that were expanded at the last StateNodes call. Roots are
        /// matched by text, not by reference, because UpdateTree replaces every node.
        /// </summary>
        private readonly List<string> _expandedNodes = new List<string>();
        private readonly TabControl _tabControl;
        /// <summary>
        /// Grid i is paired with tab page i of _tabControl by index, and the root captions in
        /// UpdateTree rely on that order.
        /// </summary>
        private readonly List<DataGridView> _dataGridViews;
        private readonly TreeView _treeView;
        /// <summary>
        /// May be null, in which case DeleteNode skips clearing its items.
        /// </summary>
        private readonly ContextMenuStrip _contextMenuStrip;
        private readonly Button _button;

        /// <summary>
        /// Handlers are attached right away, so constructing the object is enough to keep the tree
        /// in step with the grids and the tree view passed in.
        /// </summary>
        public TreeLs(TabControl tabControl, List<DataGridView> dataGridViews, TreeView treeView, ContextMenuStrip contextMenuStrip = null, Button button = null)
        {
            this._tabControl = tabControl;
            this._dataGridViews = dataGridViews;
            this._treeView = treeView;
            this._contextMenuStrip = contextMenuStrip;
            this._button = button;
            this.SubscribeToEvents();
        }

        /// <summary>
        /// Подписка на события
        /// </summary>
        private void SubscribeToEvents()
        {
            foreach (DataGridView dataGridView in _dataGridViews)
            {
                dataGridView.CellEndEdit += DataGridView_CellEndEdit;
            }
            _treeView.NodeMouseClick += TreeView_NodeMouseClick;
            if (_button != null) _button.Click += Button_Click;
        }

        /// <summary>
        /// Перезаполняет дерево при завершении редактирования любой ячейки на любой странице
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // StateNodes has to run before UpdateTree, which clears all nodes. After the rebuild,
            // the root of the selected tab is expanded, along with every root that was expanded
            // before.
            this.StateNodes();
            this.UpdateTree();
            this.ExpandCurrentTreeNode();
            this.ExpandTreeNodes();
        }

        /// <summary>
        /// Удаляет узел из дерева при нажатии на ПКМ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Right and middle clicks both go on to DeleteNode. If the user declines the dialog,
            // the tree is still rebuilt, unchanged.
            if (e.Button == MouseButtons.Left) return;
            this.DeleteNode(e, this._dataGridViews.Count());
            this.StateNodes();
            // Rebuilds to show the "Нет" values just written. Unlike the cell-edit path, only the
            // previously expanded roots are reopened here, not the selected tab's root.
            this.UpdateTree();
            this.ExpandTreeNodes();
        }

        /// <summary>
        /// Разворачивает или сворачивает все узлы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, EventArgs e)
        {
            // The button's own caption holds the state: "Свернуть" means collapse now, and any
            // other caption leads to expanding everything.
            if (this._button.Text == "Свернуть")
            {
                this._treeView.CollapseAll();
                this._button.Text = "Развернуть";
            }
            else
            {
                this._treeView.ExpandAll();
                this._button.Text = "Свернуть";
            }
        }

        /// <summary>
        /// Заполняет дерево
        /// </summary>
        public void UpdateTree()
        {
            this._treeView.Nodes.Clear();
            TabControl.TabPageCollection tabPages = this._tabControl.TabPages;
            for (int i = 0; i < this._dataGridViews.Count; i++)
            {
                // r counts the rows of grid i that are kept, so the root is added only when the
                // first one is found. A grid with no kept rows gets no root at all.
                int r = 0;
                TreeNode rootNode = new TreeNode(tabPages[i].Text);
                for (int j = 0; j < this._dataGridViews[i].RowCount; j++)
                {
                    // ToUpper makes "Нет", "нет" and "НЕТ" all exclude the row; any other value
                    // keeps it.
                    if (this._dataGridViews[i].Rows[j].Cells[1].Value.ToString().ToUpper() != "НЕТ")
                    {
                        r++;
                        if (r == 1)
                        {
                            this._treeView.Nodes.Add(rootNode);
                        }
                        // The text shows both cells: cells "K1" and "Да" give "K1 (Да)". Name
                        // keeps only the first cell, so DeleteNode can find the row without the
                        // suffix.
                        TreeNode childNode = new TreeNode(this._dataGridViews[i].Rows[j].Cells[0].Value?.ToString() + " (" + this._dataGridViews[i].Rows[j].Cells[1].Value?.ToString() + ")");
                        childNode.Name = this._dataGridViews[i].Rows[j].Cells[0].Value.ToString();
                        rootNode.Nodes.Add(childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Разворачивает текущий узел
        /// </summary>
        private void ExpandCurrentTreeNode()
        {
            TabPage currentTabPage = this._tabControl.SelectedTab;
            for (int i = 0; i < this._treeView.Nodes.Count; i++)
            {
                // Exact caption match, so a root is expanded only when the selected tab actually
                // has a root, that is, at least one kept row.
                if (currentTabPage.Text == this._treeView.Nodes[i].Text)
                {
                    this._treeView.Nodes[i].Expand();
                }
            }
        }

        /// <summary>
        /// Разворачивает узлы дерева
        /// </summary>
        private void ExpandTreeNodes()
        {
            for (int i = 0; i < this._treeView.Nodes.Count; i++)
            {
                if (this._expandedNodes.Count > 0)
                {
                    if (this._expandedNodes.Contains(this._treeView.Nodes[i].Text))
                    {
                        this._treeView.Nodes[i].Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Записывает состояние развернутости узлов дерева в коллекцию
        /// </summary>
        private void StateNodes()
        {
            // The list is rebuilt from scratch on each call. If root texts repeat, the last root
            // with that text decides whether the text stays.
            this._expandedNodes.Clear();
            for (int i = 0; i < this._treeView.Nodes.Count; i++)
            {
                if (_treeView.Nodes[i].IsExpanded)
                {
                    if (!this._expandedNodes.Contains(this._treeView.Nodes[i].Text))
                    {
                        this._expandedNodes.Add(this._treeView.Nodes[i].Text);
                    }
                }
                else
                {
                    if (this._treeView.Nodes.Count > 0)
                    {
                        if (this._expandedNodes.Contains(this._treeView.Nodes[i].Text))
                        {
                            this._expandedNodes.Remove(this._treeView.Nodes[i].Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Удаляет узел
        /// </summary>
        public void DeleteNode(TreeNodeMouseClickEventArgs e, int tabCount)
        {
            this._contextMenuStrip?.Items.Clear();
            string text = e.Node.Text;
            string name = e.Node.Name;
            // Roots are told apart from signals only by the "ЛС" prefix of the text. Any other
            // node is treated as a child whose parent is a root.
            if (text.StartsWith("ЛС"))
            {
                DialogResult dialogResult = MessageBox.Show($"Удалить узел {text}?", "Подтверждение действия", MessageBoxButtons.YesNo);
                if (dialogResult != DialogResult.Yes) return;
                // The grid index is all the digits of the root text minus one, then folded by
                // tabCount. With tabCount 4, "ЛС 6" gives 5, which is above 3, so the index
                // becomes 1. Otherwise "ЛС 10" gives 9, which is above 7, so the index also
                // becomes 1.
                int index = (int.Parse(new string(e.Node.Text.Where(char.IsDigit).ToArray())) - 1);
                if (tabCount == 4)
                {
                    if (index > 3) index -= 4;
                }
                else
                {
                    if (index > 7) index -= 8;
                }
                for (int i = 0; i < this._dataGridViews[index].RowCount; i++)
                {
                    // Writing "Нет" into every row leaves this grid with no kept rows, so the next
                    // UpdateTree drops the root itself.
                    this._dataGridViews[index].Rows[i].Cells[1].Value = "Нет";
                }
            }
            else
            {
                DialogResult dialogResult = MessageBox.Show($"Удалить сигнал {text}?", "Подтверждение действия", MessageBoxButtons.YesNo);
                if (dialogResult != DialogResult.Yes) return;
                // For a signal, the digits come from the parent root's text, so the same folding
                // picks the grid.
                int index = (int.Parse(new string(e.Node.Parent.Text.Where(char.IsDigit).ToArray())) - 1);

                if (tabCount == 4)
                {
                    if (index > 3) index -= 4;
                }
                else
                {
                    if (index > 7) index -= 8;
                }
                for (int i = 0; i < this._dataGridViews[index].RowCount; i++)
                {
                    // The cell is compared as UpdateTree stored it in the node Name.
                    if (name == this._dataGridViews[index].Rows[i].Cells[0].Value.ToString())
                    {
                        this._dataGridViews[index].Rows[i].Cells[1].Value = "Нет";
                        // Only the first row with that first-cell value is changed.
                        break;
                    }
                }
            }
        }
    }
}
