/*
 * Static helpers that fill a tree view from grids and carry its expansion state across refills.
 * Two separate shared lists let two trees keep their own states. CreateTree clears every node and
 * new nodes start collapsed, so state must be saved with StateNodesOR or StateNodesAND before it.
 * It is then restored afterwards with ExpandCurrentTreeNode and the matching ExpandTreeNodes
 * method. DeleteNode acts on a right click: after confirmation it writes "Нет" into grid rows and
 * leaves refilling the tree to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SYREDOR.Forms.TreeViews
{
    public static class TreeViewLS
    {
        /// <summary>
        /// Static and public, so the saved state is shared by every caller for the whole run. The
        /// OR list is used only by the OR methods, and the AND list only by the AND methods.
        /// </summary>
        public static List<string> expandedNodesOR = new List<string>();
        public static List<string> expandedNodesAND = new List<string>();

        /// <summary>
        /// Заполняет дерево
        /// </summary>
        /// <param name="dataGridsView"></param>
        /// <param name="treeView"></param>
        /// <param name="tabControl"></param>
        public static void CreateTree(List<DataGridView> dataGridsView, TabControl tabControl, TreeView treeView)
        {
            treeView.Nodes.Clear();
            TabControl.TabPageCollection tabPages = tabControl.TabPages;
            for (int i = 0; i < dataGridsView.Count; i++)
            {
                // r counts the rows that are kept, so the root is added with its first child. A
                // grid with no kept rows gets no root.
                int r = 0;
                TreeNode rootNode = new TreeNode(tabPages[i].Text);
                for (int j = 0; j < dataGridsView[i].RowCount; j++)
                {
                    // Only the exact spellings "Нет" and "НЕТ" exclude a row; "нет", for example,
                    // still produces a child.
                    if (dataGridsView[i].Rows[j].Cells[1].Value.ToString() != "Нет" && dataGridsView[i].Rows[j].Cells[1].Value.ToString() != "НЕТ")
                    {
                        r++;
                        if (r == 1)
                        {
                            treeView.Nodes.Add(rootNode);
                        }
                        // The text shows both cells, as in "K1 (Да)". Name holds only the first
                        // cell, which DeleteNode uses to find the row.
                        TreeNode childNode = new TreeNode(dataGridsView[i].Rows[j].Cells[0].Value?.ToString() + " (" + dataGridsView[i].Rows[j].Cells[1].Value?.ToString() + ")");
                        childNode.Name = dataGridsView[i].Rows[j].Cells[0].Value.ToString();
                        rootNode.Nodes.Add(childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Разворачивает текущий узел
        /// </summary>
        /// <param name="tabControl"></param>
        /// <param name="treeView"></param>
        public static void ExpandCurrentTreeNode(TabControl tabControl, TreeView treeView)
        {
            TabPage currentTabPage = tabControl.SelectedTab;
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                // Exact caption match against the root text, so tabs without a root expand
                // nothing.
                if (currentTabPage.Text == treeView.Nodes[i].Text)
                {
                    treeView.Nodes[i].Expand();
                }
            }
        }

        /// <summary>
        /// Разворачивает ранее развернутые узлы
        /// </summary>
        /// <param name="treeView"></param>
        public static void ExpandTreeNodesOR(TreeView treeView)
        {
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                if (TreeViewLS.expandedNodesOR.Count > 0)
                {
                    if (TreeViewLS.expandedNodesOR.Contains(treeView.Nodes[i].Text))
                    {
                        treeView.Nodes[i].Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Same as ExpandTreeNodesOR but reads expandedNodesAND, so it restores the state saved by
        /// StateNodesAND.
        /// </summary>
        public static void ExpandTreeNodesAND(TreeView treeView)
        {
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                if (TreeViewLS.expandedNodesAND.Count > 0)
                {
                    if (TreeViewLS.expandedNodesAND.Contains(treeView.Nodes[i].Text))
                    {
                        treeView.Nodes[i].Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Записывает состояние развернутости узлов дерева в коллекцию
        /// </summary>
        /// <param name="treeView"></param>
        public static void StateNodesOR(TreeView treeView)
        {
            // Cleared on each call. If root texts repeat, the last root with that text decides
            // whether the text stays.
            TreeViewLS.expandedNodesOR.Clear();
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                if (treeView.Nodes[i].IsExpanded)
                {
                    if (!TreeViewLS.expandedNodesOR.Contains(treeView.Nodes[i].Text))
                    {
                        TreeViewLS.expandedNodesOR.Add(treeView.Nodes[i].Text);
                    }
                }
                else
                {
                    if (treeView.Nodes.Count > 0)
                    {
                        if (TreeViewLS.expandedNodesOR.Contains(treeView.Nodes[i].Text))
                        {
                            TreeViewLS.expandedNodesOR.Remove(treeView.Nodes[i].Text);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same as StateNodesOR but writes expandedNodesAND, keeping the two trees' states apart.
        /// </summary>
        public static void StateNodesAND(TreeView treeView)
        {
            TreeViewLS.expandedNodesAND.Clear();
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                if (treeView.Nodes[i].IsExpanded)
                {
                    if (!TreeViewLS.expandedNodesAND.Contains(treeView.Nodes[i].Text))
                    {
                        TreeViewLS.expandedNodesAND.Add(treeView.Nodes[i].Text);
                    }
                }
                else
                {
                    if (treeView.Nodes.Count > 0)
                    {
                        if (TreeViewLS.expandedNodesAND.Contains(treeView.Nodes[i].Text))
                        {
                            TreeViewLS.expandedNodesAND.Remove(treeView.Nodes[i].Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Удаляет узел
        /// </summary>
        public static void DeleteNode(object sender, TreeNodeMouseClickEventArgs e, ContextMenuStrip contextMenu, List<DataGridView> dataGridsView)
        {
            // Only the right button acts; any other click does nothing.
            if (e.Button == MouseButtons.Right)
            {
                // The context menu's items are emptied on every right click, before the dialog is
                // shown.
                contextMenu.Items.Clear();
                var text = e.Node.Text;
                var name = e.Node.Name;
                // Roots are recognised only by the "ЛС" prefix. Other nodes are treated as signals
                // under a root.
                if (text.StartsWith("ЛС"))
                {
                    DialogResult dialogResult = MessageBox.Show($"Удалить узел {text}?", "Подтверждение действия", MessageBoxButtons.YesNo);
                    if (dialogResult != DialogResult.Yes) return;
                    // All digits of the text minus one, folded once by 8. "ЛС 9" gives 8, which is
                    // above 7, so the index becomes 0; "ЛС 3" gives 2, which is kept.
                    int index = (int.Parse(new string(e.Node.Text.Where(char.IsDigit).ToArray())) - 1);
                    if (index > 7) index -= 8;
                    for (int i = 0; i < dataGridsView[index].RowCount; i++)
                    {
                        // Marking every row "Нет" leaves no kept rows, so the next CreateTree
                        // drops the root.
                        dataGridsView[index].Rows[i].Cells[1].Value = "Нет";
                    }
                }
                else
                {
                    DialogResult dialogResult = MessageBox.Show($"Удалить сигнал {text}?", "Подтверждение действия", MessageBoxButtons.YesNo);
                    if (dialogResult != DialogResult.Yes) return;
                    // For a signal, the digits come from the parent root's text.
                    int index = (int.Parse(new string(e.Node.Parent.Text.Where(char.IsDigit).ToArray())) - 1);
                    if (index > 7) index -= 8;
                    for (int i = 0; i < dataGridsView[index].RowCount; i++)
                    {
                        // Compared with Name, which holds the first cell alone. Only the first
                        // matching row changes.
                        if (name == dataGridsView[index].Rows[i].Cells[0].Value.ToString())
                        {
                            dataGridsView[index].Rows[i].Cells[1].Value = "Нет";
                            break;
                        }
                    }
                }
            }
        }
    }
}
