/*
 * Hosts one free-logic sheet as a Windows Forms control that owns a BlockManager and a LineManager
 * and turns mouse, keyboard and drag-drop input into calls on them. A gesture state field is set
 * on mouse down, drives painting while the mouse moves, and is reset on mouse up. Drawing goes
 * through an off-screen bitmap that RedrawBack fills; OnPaint copies it and adds the move
 * phantoms, the dotted selection rectangle or the pending line point on top. Most edits first push
 * an XML snapshot of the whole sheet onto the undo stack, so undo, redo, copy, paste, save and
 * load all share the XML shape written by WriteXml and the managers' export methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SchemeEditorSystem;
using SchemeEditorSystem.BlockS;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.LineS;
using SchemeEditorSystem.managers;

/// <summary>
/// Лист схемы свободной логики: блоки и связи, мышь (выбор, перенос, прокладка связей), отмена,
/// буфер обмена, XML документа и данные для компиляции.
/// The class stands in the global namespace: the compilers (VELLATEC.MR771, .UDZT, .VELLATECMr731,
/// .СompilationScheme) name it without a namespace.
/// </summary>
public class SchematicSystem : UserControl
{
    /// <summary>
    /// Grid step in sheet points: both managers receive it, and it is used to snap dropped blocks
    /// and to space automatically placed blocks.
    /// </summary>
    private const int Allign = 10;
    /// <summary>
    /// Tolerance for PinAt: a point within 4 sheet points of a pin on both axes counts as on that
    /// pin.
    /// </summary>
    private const int PinNear = 4;
    /// <summary>
    /// Static, so a selection copied on one sheet can be pasted into any other sheet in the same
    /// process.
    /// </summary>
    private static string _clipboard;
    /// <summary>
    /// Each entry is a full sheet snapshot from Snapshot; every push through PushUndo clears the
    /// redo stack.
    /// </summary>
    private readonly Stack<string> _undo = new Stack<string>();
    private readonly Stack<string> _redo = new Stack<string>();
    private float _scale = 1;
    /// <summary>
    /// Current mouse gesture; OnPaint and OnMouseUp choose their branch by it.
    /// </summary>
    private AppState _state = AppState.ST_NORMAL;
    private bool _debug;
    /// <summary>
    /// Both points are in sheet coordinates (already divided by the scale), so their difference is
    /// the move offset at scale 1.
    /// </summary>
    private Point _down;
    private Point _current;

    public SchematicSystem()
    {
        this.DoubleBuffered = true;
        this.BackColor = Color.White;
        this.AllowDrop = true;
        // Both managers get the same grid step and scale; SetScale and DrawIntoGraphic keep them
        // in step afterwards.
        this.BlockManager = new BlockManager(Allign, this._scale);
        this.LineManager = new LineManager(Allign, this._scale);
        this.LineManager.UndoAction += this.Undo;
        // Default sheet is 1190 by 840 points in landscape; UpdateSize turns this into the control
        // size.
        this.SizeX = 1190;
        this.SizeY = 840;
        this.IsLandscape = true;
        this.UpdateSize();
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // RedrawBack recreates the bitmap whenever the width or height has changed, so the buffer
        // follows the new size.
        this.RedrawSchematic();
    }

    public BlockManager BlockManager { get; private set; }

    public LineManager LineManager { get; private set; }

    /// <summary>
    /// Размер листа в точках при масштабе 1.
    /// </summary>
    public int SizeX { get; set; }

    public int SizeY { get; set; }

    public bool IsLandscape { get; set; }

    private void UpdateSize()
    {
        // The extra point keeps the border drawn at SizeX * scale inside the control; for example,
        // 1190 at scale 0.5 gives a width of 596.
        this.Size = new Size((int)(this.SizeX * this._scale) + 1, (int)(this.SizeY * this._scale) + 1);
    }

    /// <summary>
    /// Меняет ориентацию листа.
    /// </summary>
    public void ChangeShemeSize()
    {
        // The snapshot includes sizeX, sizeY and landscape, so undo restores the previous
        // orientation.
        this.SaveUndo();
        int x = this.SizeX;
        this.SizeX = this.SizeY;
        this.SizeY = x;
        this.IsLandscape = !this.IsLandscape;
        this.UpdateSize();
        this.RedrawSchematic();
    }

    public void SetScale(float scale)
    {
        // The field is set before UpdateSize, which reads it; the managers also take the scale so
        // that their drawing and hit tests match the control.
        this._scale = scale;
        this.BlockManager.SetScale(scale);
        this.LineManager.SetScale(scale);
        this.UpdateSize();
        this.RedrawSchematic();
    }

    #region Рисование
    private Bitmap _back;
    private Graphics _backGraphics;

    /// <summary>
    /// Заново рисует лист в буфер (блоки рисуют себя в нем и при добавлении).
    /// </summary>
    public void RedrawBack()
    {
        // Clamped to 1 because Bitmap throws on a zero width or height, which a collapsed control
        // can have.
        int width = Math.Max(1, this.Width), height = Math.Max(1, this.Height);
        if (this._back == null || this._back.Width != width || this._back.Height != height)
        {
            // The Graphics object is disposed before the bitmap it draws into.
            this._backGraphics?.Dispose();
            this._back?.Dispose();
            this._back = new Bitmap(width, height);
            this._backGraphics = Graphics.FromImage(this._back);
        }
        this._backGraphics.Clear(this.BackColor);
        this.DrawIntoGraphic(this._backGraphics, this._scale);
    }

    /// <summary>
    /// Перерисовка листа; пока лист не показан (нет окна), рисовать некуда.
    /// </summary>
    public void RedrawSchematic()
    {
        if (!this.IsHandleCreated) return;
        this.RedrawBack();
        this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // The first paint can arrive before any RedrawSchematic call has created the buffer.
        if (this._back == null) this.RedrawBack();
        e.Graphics.DrawImage(this._back, 0, 0);
        // Offset in sheet points since mouse down; while dragging, the phantoms are drawn shifted
        // by this amount.
        Point rel = new Point(this._current.X - this._down.X, this._current.Y - this._down.Y);
        if (this._state == AppState.ST_MOVESELECTED)
        {
            this.BlockManager.DrawPhantoms(e.Graphics, rel.X, rel.Y);
            this.LineManager.DrawPhantoms(e.Graphics, rel.X, rel.Y);
        }
        else if (this._state == AppState.ST_AREASELECTION)
        {
            using (Pen pen = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
            {
                // Built from the two corners in sheet points and then scaled to the screen, so
                // dragging up or to the left still gives a positive width and height.
                e.Graphics.DrawRectangle(pen, Math.Min(this._down.X, this._current.X) * this._scale, Math.Min(this._down.Y, this._current.Y) * this._scale,
                    Math.Abs(rel.X) * this._scale, Math.Abs(rel.Y) * this._scale);
            }
        }
        else if (this.LineManager.IsPointAdding())
        {
            this.LineManager.DrawAddPointPhantom(e.Graphics, this._current.X, this._current.Y);
        }
    }

    /// <summary>
    /// Рисует лист в заданном масштабе (экран, печать, PDF).
    /// </summary>
    public void DrawIntoGraphic(Graphics g, float zoom)
    {
        // Drawing at another zoom rescales the managers only for this call, then restores the old
        // scale so on-screen hit testing is unchanged.
        float old = this._scale;
        if (zoom != old)
        {
            this.BlockManager.SetScale(zoom);
            this.LineManager.SetScale(zoom);
        }
        g.DrawRectangle(Pens.Gray, 0, 0, this.SizeX * zoom, this.SizeY * zoom);
        this.BlockManager.Draw(g, AppState.ST_NORMAL);
        // In debug mode, lines are drawn with DrawDebug instead of the normal line drawing.
        if (this._debug)
        {
            this.LineManager.DrawDebug(g);
        }
        else
        {
            this.LineManager.Draw(g, AppState.ST_NORMAL);
        }
        if (zoom != old)
        {
            this.BlockManager.SetScale(old);
            this.LineManager.SetScale(old);
        }
        // BlockManager keeps the last graphics to draw added blocks: it must stay the buffer's.
        if (g != this._backGraphics && this._backGraphics != null)
        {
            this.BlockManager.Draw(this._backGraphics, AppState.ST_NORMAL);
        }
    }
    #endregion

    #region Отладка
    /// <summary>
    /// Режим отладки: связи показывают значения переменных, схема не редактируется.
    /// </summary>
    public void StartDebugMode()
    {
        this._debug = true;
        // ST_DEBUG is not ST_NORMAL, so OnMouseMove keeps invalidating; the mouse, drop and delete
        // handlers all return early while _debug is set.
        this._state = AppState.ST_DEBUG;
        this.RedrawSchematic();
    }

    public void StopDebugEvent()
    {
        this._debug = false;
        this._state = AppState.ST_NORMAL;
        this.RedrawSchematic();
    }

    public void SetVarableValue(string name, int value)
    {
        this.LineManager.SetVarValue(name, value);
    }
    #endregion

    #region Мышь и клавиатура
    private Point ToSheet(Point screen)
    {
        // Integer truncation: at scale 2, screen x 21 becomes sheet x 10.
        return new Point((int)(screen.X / this._scale), (int)(screen.Y / this._scale));
    }

    private Pin PinAt(Point p)
    {
        // Where pins of two blocks are within tolerance of the point, the first pin in block order
        // wins.
        return this.BlockManager.GetBlockList().SelectMany(b => b.Pins)
            .FirstOrDefault(pin => Math.Abs(pin.X - p.X) <= PinNear && Math.Abs(pin.Y - p.Y) <= PinNear);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Taking focus lets OnKeyDown receive Delete and the Ctrl shortcuts after a click.
        this.Focus();
        // Only the left button edits, and debug mode ignores clicks entirely.
        if (this._debug || e.Button != MouseButtons.Left) return;
        Point p = this.ToSheet(e.Location);
        this._down = this._current = p;
        // While a line is being laid out, each click adds a bend point; a click that lands on a
        // pin also ends the line there.
        if (this.LineManager.IsPointAdding())
        {
            this.LineManager.AddPointToLastLine(p.X, p.Y);
            if (this.PinAt(p) != null) this.FinishLine();
            this.RedrawSchematic();
            return;
        }
        // With Ctrl held, the click adds to the current selection instead of replacing it.
        bool add = (ModifierKeys & Keys.Control) != 0;
        if (this.BlockManager.IsOnBlock(p.X, p.Y) || this.LineManager.IsOnLine(p.X, p.Y))
        {
            // Pressing on an item that is already selected keeps the whole selection, so a group
            // can be dragged together.
            bool selected = this.BlockManager.IsOnSelectedBlock(p.X, p.Y) || this.LineManager.IsOnSelectedLine(p.X, p.Y);
            if (!selected && !add) this.DeselectAll();
            this.BlockManager.Select(p.X, p.Y);
            // A block under the point takes priority; a line is selected only where no block is
            // hit.
            if (!this.BlockManager.IsOnBlock(p.X, p.Y)) this.LineManager.Select(p.X, p.Y);
            this._state = AppState.ST_MOVESELECTED;
        }
        else
        {
            // Pressing on an empty area starts a rubber-band selection; without Ctrl, the earlier
            // selection is dropped first.
            if (!add) this.DeselectAll();
            this._state = AppState.ST_AREASELECTION;
        }
        this.RedrawSchematic();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        this._current = this.ToSheet(e.Location);
        // Repaints only during a gesture or while a line is pending, so hovering the mouse costs
        // nothing.
        if (this._state != AppState.ST_NORMAL || this.LineManager.IsPointAdding()) this.Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (this._state == AppState.ST_MOVESELECTED)
        {
            // The offset is in sheet points; a press and release in the same place gives 0,0,
            // which MoveSelected ignores.
            this.MoveSelected(this._current.X - this._down.X, this._current.Y - this._down.Y);
        }
        else if (this._state == AppState.ST_AREASELECTION)
        {
            // The corners are passed in press and release order, which can be any direction.
            this.BlockManager.AreaSelection(this._down.X, this._down.Y, this._current.X, this._current.Y);
            this.LineManager.AreaSelection(this._down.X, this._down.Y, this._current.X, this._current.Y);
        }
        // ST_DEBUG is kept for as long as debug mode is on.
        if (!this._debug) this._state = AppState.ST_NORMAL;
        this.RedrawSchematic();
    }

    /// <summary>
    /// Двойной щелчок: на пине начинает связь, на блоке открывает его свойства.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        if (this._debug) return;
        Point p = this.ToSheet(e.Location);
        Pin pin = this.PinAt(p);
        // A double click on a pin with no pending line starts a new line whose first point is
        // exactly at the pin.
        if (pin != null && !this.LineManager.IsPointAdding())
        {
            // The snapshot is taken before AddLine, so undo removes the unfinished line as well.
            this.SaveUndo();
            this.LineManager.AddLine();
            this.LineManager.AddPointToLastLine(pin.X, pin.Y);
        }
        else if (this.LineManager.IsPointAdding())
        {
            this.FinishLine();
        }
        else if (this.BlockManager.IsOnBlock(p.X, p.Y))
        {
            // The snapshot is taken before the dialog opens but pushed only when OpenProperties
            // returns true, so a dialog that returns false leaves both undo and redo untouched.
            string before = this.Snapshot();
            if (this.BlockManager.OpenProperties(p.X, p.Y)) this.PushUndo(before);
        }
        this.RedrawSchematic();
    }

    protected override void OnDragEnter(DragEventArgs e)
    {
        base.OnDragEnter(e);
        // Only BlockDesc data is accepted, and only outside debug mode.
        e.Effect = !this._debug && e.Data.GetDataPresent(typeof(BlockDesc)) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    /// <summary>
    /// Блок из библиотеки ставится туда, где его отпустили; разъёмы получают номер в имени.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs e)
    {
        base.OnDragDrop(e);
        BlockDesc desc = e.Data.GetData(typeof(BlockDesc)) as BlockDesc;
        if (desc == null || this._debug) return;
        // The drop coordinates are screen coordinates; they are converted to client and then to
        // sheet points.
        Point p = this.ToSheet(this.PointToClient(new Point(e.X, e.Y)));
        // Snaps to the nearest grid step; Math.Round rounds midpoints to even, so x 34 gives 30,
        // 35 gives 40, and 25 gives 20.
        desc.posX = (int)(Allign * Math.Round((double)p.X / Allign));
        desc.posY = (int)(Allign * Math.Round((double)p.Y / Allign));
        this.SaveUndo();
        // Blocks from the "Разъёмы" group go through AddInOutBlock; all others go through
        // AddBlock.
        if (desc.group == "Разъёмы") this.BlockManager.AddInOutBlock(desc);
        else this.BlockManager.AddBlock(desc);
        this.RedrawSchematic();
    }

    private void FinishLine()
    {
        // A click on a pin, a double click and Escape all end a pending line through this same
        // pair of calls.
        this.LineManager.CloseLine();
        this.LineManager.CheckForUnion(null);
    }

    protected override bool IsInputKey(Keys keyData)
    {
        // Marking Delete as an input key lets it reach this control's OnKeyDown.
        return keyData == Keys.Delete || base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // The redraw at the end runs after any key, whether or not it was handled.
        if (e.KeyCode == Keys.Delete) this.DeleteEvent();
        else if (e.KeyCode == Keys.Escape && this.LineManager.IsPointAdding()) this.FinishLine();
        else if (e.Control && e.KeyCode == Keys.Z) this.Undo();
        else if (e.Control && e.KeyCode == Keys.Y) this.Redo();
        else if (e.Control && e.KeyCode == Keys.C) this.CopyFromXML();
        else if (e.Control && e.KeyCode == Keys.V) this.PasteFromXML(this.BlockManager.TempSize);
        else if (e.Control && e.KeyCode == Keys.A)
        {
            this.BlockManager.SelectAll();
            this.LineManager.SelectAll();
        }
        this.RedrawSchematic();
    }
    #endregion

    #region Правка
    private void DeselectAll()
    {
        this.BlockManager.DeselectAll();
        this.LineManager.DeselectAll();
    }

    /// <summary>
    /// Переносит выбранные блоки и связи; точки связей на пинах переносимых блоков идут с ними.
    /// </summary>
    public void MoveSelected(int x, int y)
    {
        // A zero offset, such as a plain click, makes neither a move nor an undo entry.
        if (x == 0 && y == 0) return;
        this.SaveUndo();
        // The flag is set to true before CheckSelectedBlocks; if it comes back false, nothing is
        // moved.
        this.BlockManager.CheckOutBlock = true;
        this.BlockManager.CheckSelectedBlocks(x, y, this.SizeX, this.SizeY);
        if (!this.BlockManager.CheckOutBlock) return;
        // Line points lying on a pin of a selected block are selected too, so the line ends follow
        // their blocks.
        List<Pin> pins = this.BlockManager.GetBlockList().Where(b => b.Selected).SelectMany(b => b.Pins).ToList();
        foreach (Connection connection in this.LineManager.GetLineList())
        {
            foreach (LnkPoint point in connection.LnkPointList.Where(pt => pins.Any(pin => pin.IsAt(pt.X, pt.Y))))
            {
                point.Selected = true;
            }
        }
        // Blocks are moved first, then lines, both bounded by the sheet size.
        this.BlockManager.MoveSelected(x, y, this.SizeX, this.SizeY);
        this.LineManager.MoveSelected(x, y, this.SizeX, this.SizeY);
    }

    public void DeleteEvent()
    {
        if (this._debug) return;
        this.SaveUndo();
        // The block manager receives the line list along with the selected blocks; the selected
        // lines are deleted afterwards.
        this.BlockManager.DeleteSelected(this.LineManager.GetLineList(), null);
        this.LineManager.DeleteSelected();
        this.RedrawSchematic();
    }

    /// <summary>
    /// Выбранные блоки и связи - в буфер (общий для всех листов).
    /// </summary>
    public void CopyFromXML()
    {
        StringWriter text = new StringWriter();
        using (XmlTextWriter writer = new XmlTextWriter(text))
        {
            // The root element wraps the block part and then the line part; PasteFromXML reads
            // them back in this order.
            writer.WriteStartElement("Clipboard");
            this.BlockManager.CopyFromXML(writer);
            this.LineManager.CopyFromXML(writer);
            writer.WriteEndElement();
        }
        _clipboard = text.ToString();
    }

    /// <summary>
    /// Вставка из буфера со сдвигом на tempSize шагов сетки; вставленное выбрано.
    /// </summary>
    public void PasteFromXML(int tempSize)
    {
        if (string.IsNullOrEmpty(_clipboard)) return;
        this.SaveUndo();
        using (XmlTextReader reader = new XmlTextReader(new StringReader(_clipboard)) { WhitespaceHandling = WhitespaceHandling.None })
        {
            // The first Read lands on the Clipboard root and the second on its first child, which
            // is the part written by BlockManager.CopyFromXML.
            reader.Read();
            reader.Read();
            // An empty element at this position is stepped over with a single Read instead of
            // being handed to BlockManager.
            if (reader.IsEmptyElement) reader.Read();
            else this.BlockManager.PasteFromXML(reader, tempSize);
            if (!reader.IsEmptyElement) this.LineManager.PasteFromXML(reader, tempSize);
        }
        this.RedrawSchematic();
    }

    private string Snapshot()
    {
        StringWriter text = new StringWriter();
        using (XmlTextWriter writer = new XmlTextWriter(text))
        {
            // The Undo root wraps Sheet, BlockList and ConnList; ReadXml later reads up to the end
            // of this root.
            writer.WriteStartElement("Undo");
            this.WriteXml(writer);
            writer.WriteEndElement();
        }
        return text.ToString();
    }

    private void Restore(string snapshot)
    {
        using (XmlTextReader reader = new XmlTextReader(new StringReader(snapshot)) { WhitespaceHandling = WhitespaceHandling.None })
        {
            // Positions the reader on the Undo root; passing an empty devType to ReadXml skips the
            // device check.
            reader.Read();
            this.ReadXml(reader);
        }
        this.RedrawSchematic();
    }

    private void PushUndo(string snapshot)
    {
        // Any new edit discards the redo history.
        this._undo.Push(snapshot);
        this._redo.Clear();
    }

    private void SaveUndo()
    {
        this.PushUndo(this.Snapshot());
    }

    public void Undo()
    {
        if (this._undo.Count == 0) return;
        // The current state goes onto the opposite stack before restoring, so undo and redo mirror
        // each other.
        this._redo.Push(this.Snapshot());
        this.Restore(this._undo.Pop());
    }

    public void Redo()
    {
        if (this._redo.Count == 0) return;
        this._undo.Push(this.Snapshot());
        this.Restore(this._redo.Pop());
    }
    #endregion

    #region XML
    public void WriteXml(XmlTextWriter writer)
    {
        this.WriteXml(writer, string.Empty);
    }

    /// <summary>
    /// Пишет лист внутрь текущего элемента: Sheet (размер, устройство), BlockList, ConnList.
    /// </summary>
    public void WriteXml(XmlTextWriter writer, string devType)
    {
        writer.WriteStartElement("Sheet");
        // A null devType is written as an empty attribute, which ReadXml accepts for any device.
        writer.WriteAttributeString("devType", devType ?? string.Empty);
        // Invariant culture keeps the numbers parseable on machines with any locale.
        writer.WriteAttributeString("sizeX", this.SizeX.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("sizeY", this.SizeY.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("landscape", this.IsLandscape ? "1" : "0");
        writer.WriteEndElement();
        this.BlockManager.ExportToXML(writer);
        this.LineManager.ExportToXML(writer);
    }

    public bool ReadXml(XmlTextReader reader)
    {
        return this.ReadXml(reader, string.Empty, false);
    }

    /// <summary>
    /// Читает лист из элемента, на котором стоит reader (Source, BSBGL_DocFile), до его конца.
    /// Лист другого устройства не читается.
    /// </summary>
    public bool ReadXml(XmlTextReader reader, string devType, bool isProject)
    {
        try
        {
            // MoveToContent skips the declaration and whitespace to reach the first element, whose
            // name marks where reading stops.
            reader.MoveToContent();
            string outer = reader.Name;
            // Both managers are emptied before anything is read, so an empty root element yields
            // an empty sheet.
            this.BlockManager.DeleteAll();
            this.LineManager.DeleteAll();
            if (reader.IsEmptyElement) return true;
            reader.Read();
            // A NodeType of None stops the loop at the end of input if the closing tag never
            // appears.
            while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name == outer) && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Sheet")
                {
                    string sheetDevice = reader.GetAttribute("devType") ?? string.Empty;
                    // The check applies only when both the caller and the file name a device: a
                    // file for "A" read with "B" shows the message and returns false, while an
                    // empty value on either side is accepted.
                    if (!string.IsNullOrEmpty(devType) && sheetDevice.Length != 0 && sheetDevice != devType)
                    {
                        MessageBox.Show("Схема создана для устройства " + sheetDevice, "Ошибка чтения схемы");
                        return false;
                    }
                    // A missing or malformed size attribute makes int.Parse throw;
                    // ArgumentNullException derives from ArgumentException, so the catch below
                    // handles it.
                    this.SizeX = int.Parse(reader.GetAttribute("sizeX"), CultureInfo.InvariantCulture);
                    this.SizeY = int.Parse(reader.GetAttribute("sizeY"), CultureInfo.InvariantCulture);
                    this.IsLandscape = reader.GetAttribute("landscape") == "1";
                    // The Sheet element is read only from its attributes, so a single Read moves
                    // past it.
                    reader.Read();
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.Name == "BlockList" && !reader.IsEmptyElement)
                {
                    this.BlockManager.ImportFromXML(reader);
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.Name == "ConnList" && !reader.IsEmptyElement)
                {
                    this.LineManager.ImportFromXML(reader);
                    reader.Read();
                }
                else
                {
                    // Unknown nodes, and empty BlockList or ConnList elements, are skipped here
                    // one node at a time.
                    reader.Read();
                }
            }
            this.UpdateSize();
            this.RedrawSchematic();
            return true;
        }
        catch (Exception e) when (e is XmlException || e is FormatException || e is ArgumentException)
        {
            MessageBox.Show("Ошибка чтения схемы: " + e.Message);
            return false;
        }
    }
    #endregion

    #region Компиляция
    /// <summary>
    /// Данные для компиляторов: VariableList/variable (имя - первый атрибут) и BlockList/block (тип -
    /// первый атрибут), у блока PinData/Pin (имя переменной, номер, сторона, "direct") и
    /// UserData/Prop (ключ, значение). Переменная пина - связь, проходящая через пин.
    /// </summary>
    public void GetCompileData(XmlTextWriter writer)
    {
        List<Connection> lines = this.LineManager.GetLineList();
        writer.WriteStartElement("Source");
        writer.WriteStartElement("VariableList");
        // Each connection becomes one variable named by its VarName.
        foreach (Connection line in lines)
        {
            writer.WriteStartElement("variable");
            writer.WriteAttributeString("name", line.VarName);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.WriteStartElement("BlockList");
        foreach (Block block in this.BlockManager.GetBlockList())
        {
            BlockDesc desc = block.GetDescription();
            writer.WriteStartElement("block");
            writer.WriteAttributeString("type", desc.TypeElem);
            writer.WriteAttributeString("name", desc.name);
            writer.WriteStartElement("PinData");
            foreach (Pin pin in block.Pins)
            {
                // A pin's variable is the first line with a point at the pin's position; an
                // unconnected pin gets an empty name.
                Connection line = lines.FirstOrDefault(l => l.LnkPointList.Any(p => p.IsAt(pin.X, pin.Y)));
                writer.WriteStartElement("Pin");
                writer.WriteAttributeString("name", line?.VarName ?? string.Empty);
                writer.WriteAttributeString("number", pin.Number.ToString(CultureInfo.InvariantCulture));
                // Any orientation other than PO_LEFT is written as "right".
                writer.WriteAttributeString("side", pin.Orientation == PinOrientation.PO_LEFT ? "left" : "right");
                writer.WriteAttributeString("option", "direct");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("UserData");
            foreach (KeyValuePair<string, string> prop in desc.userData)
            {
                writer.WriteStartElement("Prop");
                writer.WriteAttributeString("key", prop.Key);
                writer.WriteAttributeString("value", prop.Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Блоки, прочитанные из программы устройства, ставятся на лист рядами.
    /// </summary>
    public void AddBlockDescList(List<BlockDesc> blocks, List<string> varNames)
    {
        // Placement starts two grid steps in from the top-left corner, and each column is 12 steps
        // wide.
        int x = 2 * Allign, y = 2 * Allign, rowHeight = 0;
        foreach (BlockDesc desc in blocks)
        {
            desc.posX = x;
            desc.posY = y;
            this.BlockManager.AddBlock(desc);
            Block block = this.BlockManager.GetBlockList().Last();
            // The row height is set by the tallest block so far: a block with 3 pins gives 3*2*10
            // + 4*10 = 100.
            rowHeight = Math.Max(rowHeight, block.Pins.Count * 2 * Allign + 4 * Allign);
            x += 12 * Allign;
            // Wraps when the next block's left edge plus 8 steps would pass the sheet width: at
            // 1190, blocks go at x 20, 140, ..., 1100, and then x 1220 + 80 > 1190 starts a new
            // row.
            if (x + 8 * Allign > this.SizeX)
            {
                x = 2 * Allign;
                y += rowHeight;
                rowHeight = 0;
            }
        }
        this.RedrawSchematic();
    }
    #endregion
}
