/*
 * Builds a WinForms editor where picture elements from a library panel on the right are dragged
 * onto gridded scheme tabs and then moved or removed with the mouse. The device constructor lays
 * out the controls, wires drag-and-drop handlers to the work zone and creates one ElementControl
 * per entry of the _elements image dictionary. A drop creates a PictureBox on the target panel,
 * and the PictureBox mouse handlers share _pictureBoxForDrag, _isDragging and the
 * _currentX/_currentY offsets to move it. The tab control keeps its last "+" page as an add button
 * for further scheme tabs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.DefensesAndProtections.GraphicalMenu;
using SYREDOR.MRUNIVERSAL.Properties;

namespace SYREDOR.MRUNIVERSAL.GraphicalMenu
{
    public class GraphicalMenuForm : Form, IFormView, INodeView
    {
        #region [Private fields]

        /// <summary>
        /// Start and end points of an arrow, set by the element mouse-down and mouse-up handlers
        /// and passed to DrawArrow.
        /// </summary>
        private PointF _mouseStart;
        private PointF _mouseEnd;
        /// <summary>
        /// Cursor position inside the dragged PictureBox at mouse-down, used as the reference for
        /// each move delta.
        /// </summary>
        private int _currentX;
        private int _currentY;
        private bool _isDragging;
        /// <summary>
        /// Library images keyed by element number; the constructor reads keys from 772 upward, one
        /// per array slot.
        /// </summary>
        private readonly Dictionary<int, Image> _elements;
        private ElementControl[] _elementsControl;
        /// <summary>
        /// The PictureBox the cursor last entered; it is the one moved by mouse-move and removed by
        /// right click.
        /// </summary>
        private PictureBox _pictureBoxForDrag;
        private BufferedGraphics _back;
        private bool _isPaintedGrid;
        private TabControl _tabControl;
        private TabPage tabPage1;
        private FlowLayoutPanel _libraryBox;
        private GroupBox groupBox1;
        private Panel panel1;
        private FlowLayoutPanel _buttonsPanel;
        private TabPage _grafTab;
        private Panel _workZonePanel;
        private IContainer components = null;
        #endregion [Private fields]

        #region IFormView Members

        /// <summary>
        /// Тип класса формы(должного совпадать с типом устройства для данной формы)
        /// </summary>
        public Type ClassType => typeof(GraphicalMenuForm);

        /// <summary>
        /// Должен ли отображаться данный узел(элемент) в дереве несмотря на отсутствие привязанного устройства
        /// </summary>
        public bool ForceShow => false;

        /// <summary>
        /// Иконка отображаемая в узле дерева навигацц
        /// </summary>
        public Image NodeImage => Resources.graphicMenu;

        /// <summary>
        /// Название узла(Элемента) для отображения в дереве навигации
        /// </summary>
        public string NodeName => "Графическое меню";

        /// <summary>
        /// Дочерние узлы(Элементы) для отображения в дереве навигации
        /// </summary>
        public INodeView[] ChildNodes => new INodeView[0];

        /// <summary>
        /// Допустимость удаления узла(Элемента)
        /// </summary>
        public bool Deletable => false;

        /// <summary>
        /// Тип класса соответствующего устройства формы с атрибутом
        /// </summary>
        public Type FormDevice => typeof(MRUniversal);

        /// <summary>
        /// Допустимость нескольких экземпляров формы
        /// </summary>
        public bool Multishow { get; private set; }

        #endregion IFormView Members

        #region [C'tors]
        /// <summary>
        /// Creates no controls; only the device constructor calls InitializeComponent.
        /// </summary>
        public GraphicalMenuForm()
        {
        }

        public GraphicalMenuForm(MRUniversal device)
        {
            // Must run first, because the handlers below are attached to _workZonePanel and
            // _libraryBox created here.
            InitializeComponent();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this._elements = new Dictionary<int, Image>();         
            AddValueInDicAndListImage();
            DrawGrid();
            _workZonePanel.AllowDrop = true;
            _workZonePanel.Paint += this.WorkZonePanelOnPaint;
            _workZonePanel.DragEnter += this.OnPanelDragEnter;
            _workZonePanel.DragDrop += this.OnPanelDragDrop;
            _workZonePanel.MouseDown += this.OnPanelMouseDown;         
            // Sized from the dictionary after it is filled, so each element index i maps to key i
            // + 772 (index 0 to key 772, index 1 to key 773).
            this._elementsControl = new ElementControl[this._elements.Count];
            for (int i = 0; i < this._elementsControl.Length; i++)
            {
                this._elementsControl[i] = new ElementControl
                {
                    ElementImage = this._elements[i + 772],
                    ElementName = Convert.ToString(i + 772),
                    AllowDrop = true,
                };
                // The element's name holds its key as text; the drop handler parses it back into
                // the PictureBox Tag.
                this._elementsControl[i].MouseDown += this.OnElementsMouseDown;
                this._libraryBox.Controls.Add(this._elementsControl[i]);
            }
        }
        #endregion [C'tors]

        #region Построение графики

        private void WorkZonePanelOnPaint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Pen pen = new Pen(Color.Gray);
            int grid = 30;
            int gridSize = 30;        
            for (int i = 0; i < 20; i++)
            {               
                graphics.DrawLine(pen, i * grid, 0, i * grid, gridSize * grid);
                graphics.DrawLine(pen, 0, i * grid, gridSize * grid, i * grid);
            }
        }

        /// <summary>
        /// Draws the same 20 by 20 grid as the Paint handler directly through CreateGraphics, then
        /// refreshes the form.
        /// </summary>
        private void DrawGrid()
        {
            using (Graphics g = _workZonePanel.CreateGraphics())
            {
                Pen pen = new Pen(Color.Gray);
                int grid = 30;
                int gridSize = 30;       
                for (int i = 0; i < 20; i++)
                {               
                    g.DrawLine(pen, i * grid, 0, i * grid, gridSize * grid);
                    g.DrawLine(pen, 0, i * grid, gridSize * grid, i * grid);
                }               
            }
            this.Refresh();
        }

        private void OnPanelMouseDown(object sender, MouseEventArgs e)
        {
        }

        private void OnElementMouseDown(object sender, MouseEventArgs e)
        {
            _mouseStart = new PointF(e.X, e.Y);
        }

        /// <summary>
        /// Draws a black arrow with pen width 10 and arrow multiplier 1 from the stored start point
        /// to this point.
        /// </summary>
        private void OnElementMouseUp(object sender, MouseEventArgs e)
        {
            _mouseEnd = new PointF(e.X, e.Y);
            panel1.CreateGraphics().Clear(Control.DefaultBackColor);
            DrawArrow(_workZonePanel.CreateGraphics(), _mouseStart, _mouseEnd, Color.Black, 
                Convert.ToInt16(10), Convert.ToInt16(1));
        }

        /// <summary>
        /// Draws the shaft and a filled head whose length and half-width are 3 * ArrowMultiplier.
        /// Every offset is computed from absolute differences, and each axis branch then mirrors
        /// the result toward ArrowEnd.
        /// </summary>
        private void DrawArrow(Graphics g, PointF ArrowStart, PointF ArrowEnd, Color ArrowColor, int LineWidth, int ArrowMultiplier)
        {
            Pen usedPen = new Pen(ArrowColor, LineWidth);

            g.DrawLine(usedPen, ArrowStart, ArrowEnd);

            PointF P0 = ArrowEnd;

            // Hypotenuse is the shaft length; BaseAngle is the shaft angle to the X axis in the
            // first quadrant, since both differences are absolute.
            double HypotenuseLength = Math.Sqrt(Math.Pow((Math.Abs(ArrowStart.X - ArrowEnd.X)), 2) + Math.Pow((Math.Abs(ArrowStart.Y - ArrowEnd.Y)), 2));
            double BaseAngle = Math.Atan2(Math.Abs(ArrowStart.Y - ArrowEnd.Y), Math.Abs(ArrowStart.X - ArrowEnd.X));
            double X;
            if (ArrowStart.X > ArrowEnd.X)
            {
                // P1 is the point on the shaft 3 * ArrowMultiplier short of the tip. Example:
                // start (0,0), end (40,0), multiplier 1 gives length 40, BaseAngle 0, P1 = (37,0).
                X = ArrowStart.X - Math.Cos(BaseAngle) * (HypotenuseLength - (3 * ArrowMultiplier));

            }
            else X = Math.Cos(BaseAngle) * (HypotenuseLength - (3 * ArrowMultiplier)) + ArrowStart.X;

            double Y;
            if (ArrowStart.Y > ArrowEnd.Y)
            {
                Y = ArrowStart.Y - Math.Sin(BaseAngle) * (HypotenuseLength - (3 * ArrowMultiplier));
            }
            else Y = Math.Sin(BaseAngle) * (HypotenuseLength - (3 * ArrowMultiplier)) + ArrowStart.Y;

            PointF P1 = new PointF((float)X, (float)Y);

            // TipAngle is the angle seen from the start point between the shaft and a barb corner;
            // in the example atan2(3, 37) is about 4.64 degrees.
            double TipAngle = Math.Atan2(3 * ArrowMultiplier, HypotenuseLength - (3 * ArrowMultiplier));

            // Complement of BaseAngle + TipAngle, converted through degrees back to radians; with
            // HelpSide (distance from start to a barb corner, about 37.12 in the example) it
            // places P2 at about (37,3).
            double CornerAngle = (Math.PI * (90 - (((BaseAngle * 180) / Math.PI) + ((TipAngle * 180) / Math.PI)))) / 180;
            double HelpSide = (3 * ArrowMultiplier) / Math.Sin(TipAngle);

            if (ArrowStart.X > ArrowEnd.X)
            {
                X = ArrowStart.X - Math.Sin(CornerAngle) * HelpSide;

            }
            else X = Math.Sin(CornerAngle) * HelpSide + ArrowStart.X;

            if (ArrowStart.Y > ArrowEnd.Y)
            {
                Y = ArrowStart.Y - Math.Cos(CornerAngle) * HelpSide;
            }
            else Y = Math.Cos(CornerAngle) * HelpSide + ArrowStart.Y;

            PointF P2 = new PointF((float)X, (float)Y);

            // The second barb lies TipAngle on the other side of the shaft; in the example the
            // angle is negative and P3 comes out near (37,-3).
            CornerAngle = BaseAngle - TipAngle;
            if (ArrowStart.X > ArrowEnd.X)
            {
                X = ArrowStart.X - Math.Cos(CornerAngle) * HelpSide;

            }
            else X = Math.Cos(CornerAngle) * HelpSide + ArrowStart.X;

            if (ArrowStart.Y > ArrowEnd.Y)
            {
                Y = ArrowStart.Y - Math.Sin(CornerAngle) * HelpSide;
            }

            else Y = Math.Sin(CornerAngle) * HelpSide + ArrowStart.Y;
            PointF P3 = new PointF((float)X, (float)Y);

            // Order tip, barb, shaft point, barb; in the example this gives
            // (40,0),(37,3),(37,0),(37,-3), the outline of the head.
            PointF[] Arrow = new PointF[4];

            Arrow[0] = P0;
            Arrow[1] = P2;
            Arrow[2] = P1;
            Arrow[3] = P3;

            g.DrawPolygon(usedPen, Arrow);
            g.FillPolygon(new SolidBrush(ArrowColor), Arrow);
        }
        #endregion
        
        private void AddValueInDicAndListImage()
        {
        }

        /// <summary>
        /// A right click removes the selected tab while more than two tabs exist, so at least one
        /// scheme tab and the "+" tab stay.
        /// </summary>
        private void tabControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Right) != 0)
            {
                if (_tabControl.TabCount > 2)
                    _tabControl.TabPages.Remove(_tabControl.SelectedTab);
            }
            // A left click on the last ("+") tab inserts a new scheme tab before it. The limit
            // check allows this only while there are at most 3 tabs, giving at most 4 in total.
            int lastIndex = _tabControl.TabCount - 1;
            if (_tabControl.GetTabRect(lastIndex).Contains(e.Location) &&
                !(e.Button == MouseButtons.Right))
            {
                if (_tabControl.TabCount > 3)
                    return;
                _tabControl.TabPages.Insert(lastIndex, "Схема");
                // After Insert the new page sits at lastIndex and "+" moves one place right, so
                // this selects the new page.
                _tabControl.SelectedIndex = lastIndex;
                _tabControl.TabPages[lastIndex].BackColor = Color.White;
                // The new page gets its own panel with the same drag handlers as the first work
                // zone, so drops work on every scheme tab; it does not get the grid Paint handler.
                Panel panel = new Panel();
                panel.AllowDrop = true;
                panel.DragEnter += this.OnPanelDragEnter;
                panel.DragDrop += this.OnPanelDragDrop;
                panel.MouseDown += this.OnPanelMouseDown;
                panel.BackColor = Color.Transparent;
                panel.Dock = DockStyle.Fill;
                panel.BorderStyle = BorderStyle.FixedSingle;
                _tabControl.TabPages[lastIndex].Controls.Add(panel);
            }
        }

        /// <summary>
        /// Keeps the "+" tab from ever becoming the selected page; it acts only as a button.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPageIndex == _tabControl.TabCount - 1) e.Cancel = true;
        }

        private void OnPanelDragEnter(object sender, DragEventArgs e)
        {
            // Accepts a drag only when the data holds an ElementControl under its type-name
            // format, the format DoDragDrop uses for the object passed by OnElementsMouseDown.
            bool value = e.Data.GetDataPresent(typeof(ElementControl).ToString());
            e.Effect = value ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnPanelDragDrop(object sender, DragEventArgs e)
        {
            ElementControl element = e.Data.GetData(typeof(ElementControl).ToString(), true) as ElementControl;
            // Drop coordinates in the target panel's client space, taken from the screen cursor
            // position.
            Point pointForPict = ((Control)sender).PointToClient(Cursor.Position);
            PictureBox pictureBox = new PictureBox();
            pictureBox.Tag = Convert.ToInt32(element?.ElementName);
            // Tags 772 and 773 get a fixed 60x60 stretched box; tags of 774 and above use 45x25
            // and are then resized to the image by AutoSize.
            pictureBox.Size = (int)pictureBox.Tag < 774 ? new Size(new Point(60, 60)) : new Size(new Point(45, 25));
            pictureBox.AllowDrop = true;
            pictureBox.Image = element?.ElementImage;
            pictureBox.SizeMode = (int)pictureBox?.Tag < 774 ? PictureBoxSizeMode.StretchImage : PictureBoxSizeMode.AutoSize;
            // Centers the box on the drop point, e.g. a 60x60 box dropped at (100,100) gets Left =
            // Top = 70.
            pictureBox.Left = pointForPict.X - pictureBox.Width / 2;
            pictureBox.Top = pointForPict.Y - pictureBox.Height / 2;
            pictureBox.BackColor = Color.Transparent;
            pictureBox.MouseEnter += this.OnPictureBoxMouseEnter;
            pictureBox.MouseLeave += this.OnPictureBoxMouseLeave;
            pictureBox.MouseDown += this.OnPictureBoxMouseDown;
            pictureBox.MouseUp += this.OnPictureBoxMouseUp;
            pictureBox.MouseMove += this.OnPictureBoxMouseMove;
            ((Control)sender).Controls.Add(pictureBox);
        }

        /// <summary>
        /// Moves the box by the cursor's offset from the mouse-down position; because the box
        /// follows the cursor, e.X - _currentX stays the step since the last move.
        /// </summary>
        private void OnPictureBoxMouseMove(object sender, MouseEventArgs e)
        {
            if (this._isDragging)
            {
                try
                {
                    this._pictureBoxForDrag.Top = this._pictureBoxForDrag.Top + (e.Y - this._currentY);
                    this._pictureBoxForDrag.Left = this._pictureBoxForDrag.Left + (e.X - this._currentX);
                }
                catch (Exception)
                {
                }
            }
        }

        private void OnPictureBoxMouseUp(object sender, MouseEventArgs e)
        {
            this._isDragging = false;
        }

        /// <summary>
        /// A right click removes the box last entered instead of starting a drag.
        /// </summary>
        private void OnPictureBoxMouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Right) != 0)
            {
                this._pictureBoxForDrag?.Parent?.Controls.Remove(_pictureBoxForDrag);
                return;
            }
            this._isDragging = true;
            this._currentX = e.X;
            this._currentY = e.Y;
        }

        private void OnPictureBoxMouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        private void OnPictureBoxMouseEnter(object sender, EventArgs e)
        {
            // Entering a box makes it the current drag target, so moving and removing always act
            // on the box under the cursor.
            this._pictureBoxForDrag = sender as PictureBox;
            this.Cursor = Cursors.SizeAll;
            Graphics graphics = this._pictureBoxForDrag.CreateGraphics();
            Pen pen = new Pen(Color.Red);
            graphics.DrawRectangle(pen, -10, -10, 5, 5);
            this.Refresh();
        }

        /// <summary>
        /// Only the left button starts a drag; the element itself is the data, which the panel's
        /// DragEnter checks and DragDrop reads.
        /// </summary>
        private void OnElementsMouseDown(object sender, MouseEventArgs e)
        {
            ElementControl element = sender as ElementControl;
            if (e.Button == MouseButtons.Left)
                element?.DoDragDrop(element, DragDropEffects.Copy);
        }

        /// <summary>
        /// Releases the designer components container, if one was created, before the base form
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the button strip at the top, the tab control with the "Схема 1" work zone and
        /// the "+" tab on the left, a thin divider panel, and the element library group on the
        /// right.
        /// </summary>
        private void InitializeComponent()
        {
            this._tabControl = new TabControl();
            this._grafTab = new TabPage();
            this.tabPage1 = new TabPage();
            this._libraryBox = new FlowLayoutPanel();
            this.groupBox1 = new GroupBox();
            this.panel1 = new Panel();
            this._buttonsPanel = new FlowLayoutPanel();
            this._workZonePanel = new Panel();
            this._tabControl.SuspendLayout();
            this._grafTab.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._tabControl.Controls.Add(this._grafTab);
            this._tabControl.Controls.Add(this.tabPage1);
            this._tabControl.Location = new Point(12, 42);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new Size(450, 471);
            this._tabControl.TabIndex = 0;
            this._tabControl.Selecting += this.tabControl1_Selecting;
            this._tabControl.MouseDown += this.tabControl1_MouseDown;
            // 
            // _grafTab
            // 
            this._grafTab.AllowDrop = true;
            this._grafTab.BackColor = Color.White;
            this._grafTab.Controls.Add(this._workZonePanel);
            this._grafTab.Location = new Point(4, 22);
            this._grafTab.Name = "_grafTab";
            this._grafTab.Padding = new Padding(3);
            this._grafTab.Size = new Size(442, 445);
            this._grafTab.TabIndex = 0;
            this._grafTab.Text = "Схема 1";
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new Size(442, 445);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "    +";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // _libraryBox
            // 
            this._libraryBox.AllowDrop = true;
            this._libraryBox.AutoScroll = true;
            this._libraryBox.BackColor = Color.White;
            this._libraryBox.Location = new Point(8, 22);
            this._libraryBox.Name = "_libraryBox";
            this._libraryBox.Size = new Size(261, 469);
            this._libraryBox.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._libraryBox);
            this.groupBox1.Location = new Point(484, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(275, 497);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Библиотека элементов";
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.ActiveBorder;
            this.panel1.Location = new Point(464, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(14, 520);
            this.panel1.TabIndex = 4;
            // 
            // _buttonsPanel
            // 
            this._buttonsPanel.BackColor = Color.White;
            this._buttonsPanel.Location = new Point(12, 12);
            this._buttonsPanel.Name = "_buttonsPanel";
            this._buttonsPanel.Size = new Size(446, 24);
            this._buttonsPanel.TabIndex = 5;
            // 
            // _workZonePanel
            // 
            this._workZonePanel.BorderStyle = BorderStyle.FixedSingle;
            this._workZonePanel.Dock = DockStyle.Fill;
            this._workZonePanel.Location = new Point(3, 3);
            this._workZonePanel.Name = "_workZonePanel";
            this._workZonePanel.Size = new Size(436, 439);
            this._workZonePanel.TabIndex = 0;
            // 
            // GraphicalMenuForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(765, 525);
            this.Controls.Add(this._buttonsPanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._tabControl);
            this.Name = "GraphicalMenuForm";
            this.Text = "GraphicalMenu";
            this._tabControl.ResumeLayout(false);
            this._grafTab.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
