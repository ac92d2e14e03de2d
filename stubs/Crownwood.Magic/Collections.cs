// Small replacement of the outside library Crownwood.Magic (docking, tabs and menus), written on plain
// WinForms from the members this program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Docking;
using Crownwood.Magic.Menus;

namespace Crownwood.Magic.Collections
{
    /// <summary>
    /// Commands of a menu bar or of a submenu; they go straight into the WinForms item list.
    /// </summary>
    public class MenuCommandCollection
    {
        private readonly ToolStripItemCollection _items;

        internal MenuCommandCollection(ToolStripItemCollection items)
        {
            this._items = items;
        }

        public int Count => this._items.Count;

        public void Add(MenuCommand command)
        {
            this._items.Add(command);
        }

        public void AddRange(MenuCommand[] commands)
        {
            this._items.AddRange(commands);
        }
    }

    /// <summary>
    /// Pages of a TabControl. Adding, removing and clearing tell the owner, which shows them.
    /// </summary>
    public class TabPageCollection : IEnumerable<Crownwood.Magic.Controls.TabPage>
    {
        private readonly List<Crownwood.Magic.Controls.TabPage> _pages = new List<Crownwood.Magic.Controls.TabPage>();
        private readonly Crownwood.Magic.Controls.TabControl _owner;

        internal TabPageCollection(Crownwood.Magic.Controls.TabControl owner)
        {
            this._owner = owner;
        }

        public int Count => this._pages.Count;

        public Crownwood.Magic.Controls.TabPage this[int index] => this._pages[index];

        public int IndexOf(Crownwood.Magic.Controls.TabPage page) => this._pages.IndexOf(page);

        public bool Contains(Crownwood.Magic.Controls.TabPage page) => this._pages.Contains(page);

        public Crownwood.Magic.Controls.TabPage Add(Crownwood.Magic.Controls.TabPage page)
        {
            this._pages.Add(page);
            this._owner.PageAdded(page);
            return page;
        }

        public void AddRange(Crownwood.Magic.Controls.TabPage[] pages)
        {
            foreach (Crownwood.Magic.Controls.TabPage page in pages)
            {
                this.Add(page);
            }
        }

        public void Remove(Crownwood.Magic.Controls.TabPage page)
        {
            int index = this._pages.IndexOf(page);
            if (index < 0) return;
            this._pages.RemoveAt(index);
            this._owner.PageRemoved(page, index);
        }

        public void Clear()
        {
            while (this._pages.Count != 0)
            {
                this.Remove(this._pages[this._pages.Count - 1]);
            }
        }

        public IEnumerator<Crownwood.Magic.Controls.TabPage> GetEnumerator() => new List<Crownwood.Magic.Controls.TabPage>(this._pages).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    /// <summary>
    /// Windows known to a DockingManager.
    /// </summary>
    public class ContentCollection : IEnumerable<Content>
    {
        private readonly List<Content> _contents = new List<Content>();
        private readonly DockingManager _manager;

        internal ContentCollection(DockingManager manager)
        {
            this._manager = manager;
        }

        public int Count => this._contents.Count;

        public Content this[int index] => this._contents[index];

        public Content Add(Control control, string title)
        {
            Content content = new Content(this._manager, control, title);
            this._contents.Add(content);
            return content;
        }

        public bool Contains(Content content) => content != null && this._contents.Contains(content);

        public void Remove(Content content)
        {
            if (!this._contents.Remove(content)) return;
            this._manager.RemoveHost(content);
        }

        public IEnumerator<Content> GetEnumerator() => this._contents.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
