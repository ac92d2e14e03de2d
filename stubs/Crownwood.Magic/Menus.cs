// Small replacement of the outside library Crownwood.Magic (docking, tabs and menus), written on plain
// WinForms from the members this program calls: the menu bar is a MenuStrip, a command a menu item.
using System;
using System.Windows.Forms;
using Crownwood.Magic.Collections;
using Crownwood.Magic.Common;

namespace Crownwood.Magic.Menus
{
    /// <summary>
    /// Menu bar. Top-level commands are added through MenuCommands.
    /// </summary>
    public class MenuControl : MenuStrip
    {
        public MenuControl()
        {
            this.MenuCommands = new MenuCommandCollection(this.Items);
        }

        public MenuCommandCollection MenuCommands { get; }

        public VisualStyle Style { get; set; }

        /// <summary>
        /// True lets the commands wrap onto further rows when the bar is too narrow.
        /// </summary>
        public bool MultiLine
        {
            get { return this.LayoutStyle == ToolStripLayoutStyle.Flow; }
            set { this.LayoutStyle = value ? ToolStripLayoutStyle.Flow : ToolStripLayoutStyle.HorizontalStackWithOverflow; }
        }
    }

    /// <summary>
    /// One menu command; its own submenu is MenuCommands, its handler runs on click.
    /// </summary>
    public class MenuCommand : ToolStripMenuItem
    {
        public MenuCommand(string text) : base(text)
        {
            this.MenuCommands = new MenuCommandCollection(this.DropDownItems);
        }

        public MenuCommand(string text, EventHandler clickHandler) : this(text)
        {
            this.Click += clickHandler;
        }

        public MenuCommandCollection MenuCommands { get; }
    }
}
