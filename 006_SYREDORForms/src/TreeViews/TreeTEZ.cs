/*
 * Mirrors the checked items of several checked list boxes in a tree view. List i yields a root
 * named after the caption of tab page i with all whitespace removed, holding one child per checked
 * item. A change of selected value in any list rebuilds the tree. A right click on a node, after
 * confirmation, unchecks either every item of that root's list or the single matching item, and
 * then the tree is rebuilt. Texts of the expanded roots are saved before each rebuild and
 * re-expanded after it, because rebuilt nodes start collapsed. An optional button switches between
 * expanding and collapsing everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SYREDOR.Forms.TreeViews
{
    public class TreeTEZ
    {
        /// <summary>
        /// Root texts that were expanded at the last StateNodes call. They are whitespace-free, as
        /// the roots themselves are.
        /// </summary>
        private readonly List<string> _expandedNodes = new List<string>();
        private readonly TabControl _tabControl;
        /// <summary>
        /// UpdateTree pairs list i with tab page i by index, while DeleteNode finds a list by the
        /// text of its parent control.
        /// </summary>
        private readonly List<CheckedListBox> _checkedListBoxes;
        private readonly TreeView _treeView;
        private readonly Button _button;

        /// <summary>
        /// Handlers are attached at once, so the controls passed in must already exist.
        /// </summary>
        public TreeTEZ(TabControl tabControl, List<CheckedListBox> checkedListBoxes, TreeView treeView, Button button = null)
        {
            this._tabControl = tabControl;
            this._checkedListBoxes = checkedListBoxes;
            this._treeView = treeView;
            this._button = button;
            this.SubscribeToEvents();
        }

        /// <summary>
        /// Подписка на события
        /// </summary>
        private void SubscribeToEvents()
        {
            foreach (CheckedListBox checkedListBox in this._checkedListBoxes)
            {
                checkedListBox.SelectedValueChanged += CheckedListBox_SelectedValueChanged;
            }
            this._treeView.NodeMouseClick += TreeView_NodeMouseClick;
            if (this._button != null) this._button.Click += Button_Click;
        }

        /// <summary>
        /// Перезаполняет дерево при изменении выбора в любом списке на любой странице
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckedListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // State is saved before UpdateTree clears the nodes. Afterwards the selected tab's
            // root and all roots that were open before are expanded.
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
            // Right and middle clicks both reach DeleteNode, which acts only on the right button.
            // The tree is rebuilt either way.
            if (e.Button == MouseButtons.Left) return;
            this.DeleteNode(e);
            this.StateNodes();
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
            // The caption holds the state: "Свернуть" collapses everything, and any other caption
            // expands everything.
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
        /// Записывает состояние развернутости узлов дерева в коллекцию
        /// </summary>
        private void StateNodes()
        {
            // Rebuilt on every call. If root texts repeat, the last such root decides whether the
            // text stays.
            this._expandedNodes.Clear();
            for (int i = 0; i < this._treeView.Nodes.Count; i++)
            {
                if (this._treeView.Nodes[i].IsExpanded)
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
        /// Заполняет дерево
        /// </summary>
        public void UpdateTree()
        {
            this._treeView.Nodes.Clear();
            TabControl.TabPageCollection tabPages = this._tabControl.TabPages;
            
            for (int i = 0; i < this._checkedListBoxes.Count; i++)
            {
                // A list with nothing checked produces no root.
                if (this._checkedListBoxes[i].CheckedItems.Count > 0)
                {
                    int count = this._checkedListBoxes[i].CheckedItems.Count;
                    CheckedListBox.CheckedItemCollection checkedItems = this._checkedListBoxes[i].CheckedItems;
                    // Whitespace is removed, so the caption "Tab 1" gives the root "Tab1".
                    // ExpandCurrentTreeNode and DeleteNode strip captions the same way so they can
                    // match.
                    string tabName = Regex.Replace(tabPages[i].Text, @"\s", "");
                    TreeNode rootNode = new TreeNode(tabName);
                    for (int j = 0; j < count; j++)
                    {
                        // The child text is the item's ToString, which DeleteNode compares against
                        // Items to find what to uncheck.
                        TreeNode parentNode = new TreeNode(checkedItems[j].ToString());
                        rootNode.Nodes.Add(parentNode);
                    }
                    // The root is added only after all its children are attached.
                    this._treeView.Nodes.Add(rootNode);
                }
            }
        }

        /// <summary>
        /// Раворачивает узлы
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
        /// Разворачивает текущий узел
        /// </summary>
        private void ExpandCurrentTreeNode()
        {
            TabPage currentTabPage = this._tabControl.SelectedTab;
            for (int i = 0; i < this._treeView.Nodes.Count; i++)
            {
                // The selected tab's caption is stripped of whitespace before it is compared with
                // root texts.
                if (Regex.Replace(currentTabPage.Text, @"\s", "") == this._treeView.Nodes[i].Text)
                {
                    this._treeView.Nodes[i].Expand();
                }
            }
        }

        /// <summary>
        /// Удаляет узел
        /// </summary>
        private void DeleteNode(TreeNodeMouseClickEventArgs e)
        {
            // Middle clicks that pass the handler's left-button check stop here.
            if (e.Button != MouseButtons.Right) return;
            string text = e.Node.Text;
            // A root (a tab) has no parent node; a signal is the child of its tab's root.
            if (e.Node.Parent == null)
            {
                DialogResult dialogResult = MessageBox.Show($@"Удалить узел {text}?", @"Подтверждение действия", MessageBoxButtons.YesNo);
                if (dialogResult != DialogResult.Yes) return;
                // The root text has whitespace removed, so the tab caption is stripped the same way.
                CheckedListBox parentChb = this._checkedListBoxes.FirstOrDefault(l => Regex.Replace(l.Parent.Text, @"\s", "") == e.Node.Text);
                // The match uses the Parent control's text, so each list must sit directly inside
                // a control whose caption, once stripped, equals the root text.
                int index = this._checkedListBoxes.IndexOf(parentChb);
                for (int i = 0; i < this._checkedListBoxes[index].Items.Count; i++)
                {
                    // Unchecking every item empties the root, so UpdateTree drops it.
                    this._checkedListBoxes[index].SetItemChecked(i, false);
                }
            }
            else
            {
                DialogResult dialogResult = MessageBox.Show($@"Удалить сигнал {text}?", @"Подтверждение действия", MessageBoxButtons.YesNo);
                if (dialogResult != DialogResult.Yes) return;
                // For a signal, the list is found through the text of its parent root.
                CheckedListBox parentChb = this._checkedListBoxes.FirstOrDefault(l => Regex.Replace(l.Parent.Text, @"\s", "") == e.Node.Parent.Text);
                int index = this._checkedListBoxes.IndexOf(parentChb);
                for (int i = 0; i < this._checkedListBoxes[index].Items.Count; i++)
                {
                    if (text == this._checkedListBoxes[index].Items[i].ToString())
                    {
                        this._checkedListBoxes[index].SetItemChecked(i, false);
                        // Only the first item whose text equals the node text is unchecked.
                        break;
                    }
                }
            }
        }
    }
}
