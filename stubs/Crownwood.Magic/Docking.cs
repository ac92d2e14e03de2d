// Small replacement of the outside library Crownwood.Magic (docking, tabs and menus), written on plain
// WinForms from the members this program calls: a docked window is a panel with a caption bar and a
// splitter, placed between OuterControl and InnerControl; a floating one is a tool window.
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.Magic.Collections;
using Crownwood.Magic.Common;

namespace Crownwood.Magic.Docking
{
    public enum State
    {
        Floating,
        DockTop,
        DockBottom,
        DockLeft,
        DockRight
    }

    /// <summary>
    /// A window managed by the DockingManager: the control, its title and how it is framed.
    /// </summary>
    public class Content
    {
        internal Content(DockingManager manager, Control control, string title)
        {
            this.DockingManager = manager;
            this.Control = control;
            this.Title = title;
            this.CaptionBar = true;
            this.CloseButton = true;
            this.DisplaySize = new Size(150, 150);
            this.FloatingSize = new Size(150, 150);
        }

        public DockingManager DockingManager { get; }

        public Control Control { get; }

        public string Title { get; set; }

        public bool CaptionBar { get; set; }

        public bool CloseButton { get; set; }

        /// <summary>
        /// Size when docked: the width is used on the left/right, the height on the top/bottom.
        /// </summary>
        public Size DisplaySize { get; set; }

        public Size FloatingSize { get; set; }

        public bool Visible => this.Host != null && this.Host.Visible;

        internal State State { get; set; }

        internal Control Host { get; set; }

        internal Splitter Splitter { get; set; }
    }

    public class DockingManager
    {
        private readonly ContainerControl _container;

        public DockingManager(ContainerControl container, VisualStyle style)
        {
            this._container = container;
            this.Style = style;
            this.Contents = new ContentCollection(this);
        }

        public ContentCollection Contents { get; }

        public VisualStyle Style { get; set; }

        /// <summary>
        /// The control that takes the space left by the docked windows.
        /// </summary>
        public Control InnerControl { get; set; }

        /// <summary>
        /// The docked windows lie inside this control (it keeps its place at the edge).
        /// </summary>
        public Control OuterControl { get; set; }

        public Content AddContentWithState(Content content, State state)
        {
            if (!this.Contents.Contains(content))
            {
                throw new ArgumentException("Content не принадлежит этому DockingManager");
            }
            this.RemoveHost(content);
            content.State = state;
            if (content.Control is Form childForm)
            {
                // A form shown as a docked window becomes a plain child control.
                childForm.TopLevel = false;
                childForm.FormBorderStyle = FormBorderStyle.None;
                childForm.Visible = true;
            }
            if (state == State.Floating)
            {
                Form form = new Form
                {
                    Text = content.Title,
                    FormBorderStyle = content.CaptionBar ? FormBorderStyle.SizableToolWindow : FormBorderStyle.None,
                    ControlBox = content.CloseButton,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.CenterParent,
                    ClientSize = content.FloatingSize
                };
                content.Control.Dock = DockStyle.Fill;
                form.Controls.Add(content.Control);
                // The close box hides the window; the content stays in the manager.
                form.FormClosing += (s, e) =>
                {
                    if (e.CloseReason != CloseReason.UserClosing) return;
                    e.Cancel = true;
                    form.Hide();
                };
                content.Host = form;
                Form owner = this._container.FindForm();
                if (owner != null) owner.AddOwnedForm(form);
                form.Show();
                return content;
            }

            DockStyle dock = state == State.DockTop ? DockStyle.Top
                : state == State.DockBottom ? DockStyle.Bottom
                : state == State.DockLeft ? DockStyle.Left : DockStyle.Right;
            Panel panel = new Panel { Dock = dock };
            if (dock == DockStyle.Left || dock == DockStyle.Right) panel.Width = content.DisplaySize.Width;
            else panel.Height = content.DisplaySize.Height;
            content.Control.Dock = DockStyle.Fill;
            panel.Controls.Add(content.Control);
            if (content.CaptionBar)
            {
                Panel caption = new Panel { Dock = DockStyle.Top, Height = 18, BackColor = SystemColors.ActiveCaption };
                caption.Controls.Add(new Label { Text = content.Title, Dock = DockStyle.Fill, ForeColor = SystemColors.ActiveCaptionText });
                if (content.CloseButton)
                {
                    Button close = new Button { Text = "x", Dock = DockStyle.Right, Width = 18, FlatStyle = FlatStyle.Flat, ForeColor = SystemColors.ActiveCaptionText };
                    close.Click += (s, e) => this.HideContent(content);
                    caption.Controls.Add(close);
                }
                panel.Controls.Add(caption);
            }
            Splitter splitter = new Splitter { Dock = dock };
            content.Host = panel;
            content.Splitter = splitter;
            this._container.Controls.Add(splitter);
            this._container.Controls.Add(panel);
            // WinForms docks from the last child to the first: the panel goes just after
            // InnerControl (docked before it), the splitter between the two.
            if (this.InnerControl != null && this._container.Controls.Contains(this.InnerControl))
            {
                int inner = this._container.Controls.GetChildIndex(this.InnerControl);
                this._container.Controls.SetChildIndex(splitter, inner + 1);
                this._container.Controls.SetChildIndex(panel, inner + 2);
            }
            return content;
        }

        public void ShowContent(Content content)
        {
            if (content.Host == null)
            {
                this.AddContentWithState(content, content.State);
                return;
            }
            content.Host.Visible = true;
            if (content.Splitter != null) content.Splitter.Visible = true;
            (content.Host as Form)?.BringToFront();
        }

        public void HideContent(Content content)
        {
            if (content.Host == null) return;
            content.Host.Visible = false;
            if (content.Splitter != null) content.Splitter.Visible = false;
        }

        internal void RemoveHost(Content content)
        {
            if (content.Host == null) return;
            content.Host.Controls.Remove(content.Control);
            if (content.Host is Form form)
            {
                form.Owner?.RemoveOwnedForm(form);
                form.Dispose();
            }
            else
            {
                this._container.Controls.Remove(content.Host);
                this._container.Controls.Remove(content.Splitter);
                content.Host.Dispose();
                content.Splitter?.Dispose();
            }
            content.Host = null;
            content.Splitter = null;
        }
    }
}
