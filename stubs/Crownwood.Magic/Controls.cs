// Small replacement of the outside library Crownwood.Magic (docking, tabs and menus), written on plain
// WinForms from the members this program calls: a tab strip drawn above the selected page, with a
// close button that raises ClosePressed.
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.Magic.Collections;
using Crownwood.Magic.Common;

namespace Crownwood.Magic.Controls
{
    /// <summary>
    /// One page of a TabControl; Title is the text on its tab.
    /// </summary>
    public class TabPage : Panel
    {
        private string _title = string.Empty;

        public TabPage()
        {
            this.Dock = DockStyle.Fill;
        }

        public TabPage(string title) : this()
        {
            this._title = title;
        }

        private bool _selected;

        /// <summary>
        /// The page is the selected one of its TabControl; set before the page is added, it is kept
        /// until then.
        /// </summary>
        public bool Selected
        {
            get { return this.Parent is TabControl owner ? owner.SelectedTab == this : this._selected; }
            set
            {
                this._selected = value;
                if (value && this.Parent is TabControl owner) owner.SelectedTab = this;
            }
        }

        public string Title
        {
            get { return this._title; }
            set
            {
                this._title = value;
                (this.Parent as TabControl)?.Invalidate();
            }
        }
    }

    /// <summary>
    /// Tabbed control: the tab strip on top, the selected page below it.
    /// </summary>
    public class TabControl : Control
    {
        public enum VisualAppearance
        {
            MultiDocument,
            MultiForm,
            MultiBox
        }

        private const int StripHeight = 22;
        private const int CloseSize = 16;
        private TabPage _selectedTab;

        public TabControl()
        {
            this.TabPages = new TabPageCollection(this);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public event EventHandler ClosePressed;

        public event EventHandler SelectionChanged;

        public TabPageCollection TabPages { get; }

        /// <summary>
        /// Appearance is only stored here, and the strip is drawn on top with a close button for
        /// every value, whereas in Crownwood.Magic the chosen appearance changes where and how the
        /// tabs are drawn.
        /// </summary>
        public VisualAppearance Appearance { get; set; }

        public VisualStyle Style { get; set; }

        public bool IDEPixelBorder { get; set; }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = this.ClientRectangle;
                return new Rectangle(r.X, r.Y + StripHeight, r.Width, Math.Max(0, r.Height - StripHeight));
            }
        }

        public TabPage SelectedTab
        {
            get { return this._selectedTab; }
            set
            {
                if (value == this._selectedTab || (value != null && !this.TabPages.Contains(value))) return;
                this._selectedTab = value;
                foreach (TabPage page in this.TabPages)
                {
                    page.Visible = page == value;
                }
                this.Invalidate();
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SelectedIndex
        {
            get { return this._selectedTab == null ? -1 : this.TabPages.IndexOf(this._selectedTab); }
            set { this.SelectedTab = value >= 0 && value < this.TabPages.Count ? this.TabPages[value] : null; }
        }

        internal void PageAdded(TabPage page)
        {
            page.Visible = false;
            this.Controls.Add(page);
            this.SelectedTab = page;
        }

        internal void PageRemoved(TabPage page, int index)
        {
            this.Controls.Remove(page);
            if (page == this._selectedTab)
            {
                this._selectedTab = null;
                this.SelectedIndex = Math.Min(index, this.TabPages.Count - 1);
            }
            this.Invalidate();
        }

        private Rectangle CloseRectangle => new Rectangle(this.Width - CloseSize - 3, (StripHeight - CloseSize) / 2, CloseSize, CloseSize);

        private Rectangle TabRectangle(Graphics g, int index)
        {
            int x = 2;
            for (int i = 0; i <= index; i++)
            {
                int w = (int)g.MeasureString(this.TabPages[i].Title ?? string.Empty, this.Font).Width + 12;
                if (i == index) return new Rectangle(x, 2, w, StripHeight - 2);
                x += w;
            }
            return Rectangle.Empty;
        }

        private int TabAt(Point p)
        {
            using (Graphics g = this.CreateGraphics())
            {
                for (int i = 0; i < this.TabPages.Count; i++)
                {
                    if (this.TabRectangle(g, i).Contains(p)) return i;
                }
            }
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.CloseRectangle.Contains(e.Location))
            {
                this.ClosePressed?.Invoke(this, EventArgs.Empty);
                return;
            }
            int index = this.TabAt(e.Location);
            if (index >= 0) this.SelectedIndex = index;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.FillRectangle(SystemBrushes.Control, 0, 0, this.Width, StripHeight);
            for (int i = 0; i < this.TabPages.Count; i++)
            {
                Rectangle r = this.TabRectangle(g, i);
                bool selected = this.TabPages[i] == this._selectedTab;
                g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.ControlLight, r);
                g.DrawRectangle(SystemPens.ControlDark, r);
                g.DrawString(this.TabPages[i].Title ?? string.Empty, this.Font, SystemBrushes.ControlText, r.X + 6, r.Y + 3);
            }
            Rectangle c = this.CloseRectangle;
            g.DrawLine(SystemPens.ControlText, c.Left + 4, c.Top + 4, c.Right - 4, c.Bottom - 4);
            g.DrawLine(SystemPens.ControlText, c.Right - 4, c.Top + 4, c.Left + 4, c.Bottom - 4);
            if (this.IDEPixelBorder)
            {
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }
}
