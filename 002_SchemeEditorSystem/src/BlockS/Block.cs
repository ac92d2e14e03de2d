/*
 * Models a schematic block as a BlockDesc, which carries position, name and type, plus a list of
 * pins. Pin counts come from the type when a block is built from a library description, and from
 * counting Pin child elements on import. Positions are kept in sheet units at scale 1 and
 * multiplied by _scale only when drawing. Every change of position or description ends in
 * RefreshPinMoved, so pins follow the block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.LineS;

namespace SchemeEditorSystem.BlockS
{
    /// <summary>
    /// Блок схемы: прямоугольник с подписью, входы слева, выходы справа. Координаты - в точках листа
    /// при масштабе 1; положение (posX, posY) и пины стоят в узлах сетки.
    /// </summary>
    public class Block
    {
        /// <summary>
        /// Width is fixed; with a grid step of 10 a block is 60 units wide.
        /// </summary>
        private const int WidthCells = 6;
        /// <summary>
        /// Holds the position as well as the type and name. GetDescription returns this same
        /// object, so outside edits to posX or posY need RefreshPinMoved afterwards.
        /// </summary>
        private BlockDesc _desc;
        /// <summary>
        /// The grid step: pins are spaced two steps apart, and moves snap to one step.
        /// </summary>
        private int _allign;
        private float _scale;

        public Block(BlockDesc desc, int inpAllign, float inpScale)
            : this(inpAllign, inpScale)
        {
            this._desc = desc;
            this.CreatePins(PinCount(desc, true), PinCount(desc, false));
        }

        /// <summary>
        /// Starts with an empty description and no pins; ImportFromXml or the other constructor
        /// fills them.
        /// </summary>
        public Block(int inpAllign, float inpScale)
        {
            this._allign = inpAllign;
            this._scale = inpScale;
            this._desc = new BlockDesc();
            this.Pins = new List<Pin>();
        }

        public bool Selected { get; set; }

        public List<Pin> Pins { get; private set; }

        private int Width => WidthCells * this._allign;

        /// <summary>
        /// Two steps per row on the busier side, plus one row. With two inputs, one output and a
        /// grid step of 10: max(2, 1) = 2, so (2 + 1) * 2 * 10 = 60. A block without pins is still
        /// 40 tall.
        /// </summary>
        private int Height => (Math.Max(1, Math.Max(this.Pins.Count(p => p.Orientation == PinOrientation.PO_LEFT), this.Pins.Count(p => p.Orientation == PinOrientation.PO_RIGHT))) + 1) * 2 * this._allign;

        /// <summary>
        /// Число пинов по типу блока, как его читают компиляторы: разъёмы имеют один пин, таймер и
        /// инверсия - вход и выход, триггеры - два входа, MS - три, блоки с несколькими входами - два.
        /// </summary>
        private static int PinCount(BlockDesc desc, bool inputs)
        {
            // For example, type D gets one input and two outputs, an unknown type gets two inputs
            // and one output, and an empty type gets no pins.
            switch (desc.TypeElem)
            {
                case "in":
                case "in16":
                    return inputs ? 0 : 1;
                case "out":
                case "out16":
                case "journal":
                case "journalA":
                    return inputs ? 1 : 0;
                case "~":
                case "T":
                    return 1;
                case "MS":
                    return inputs ? 3 : 1;
                case "D":
                    return inputs ? 1 : 2;
                case "":
                    return 0;
                default:
                    return inputs ? 2 : 1;
            }
        }

        private void CreatePins(int inputs, int outputs)
        {
            // Clearing first lets a repeated call rebuild the pins instead of appending
            // duplicates.
            this.Pins.Clear();
            for (int i = 1; i <= inputs; i++)
            {
                // Pins are numbered from 1 on each side separately; the number fixes their
                // vertical slot.
                this.Pins.Add(new Pin(0, 0, this._allign, this._scale, PinOrientation.PO_LEFT, i));
            }
            for (int i = 1; i <= outputs; i++)
            {
                this.Pins.Add(new Pin(0, 0, this._allign, this._scale, PinOrientation.PO_RIGHT, i));
            }
            this.RefreshPinMoved();
        }

        /// <summary>
        /// Ставит пины по текущему положению блока.
        /// </summary>
        public void RefreshPinMoved()
        {
            foreach (Pin pin in this.Pins)
            {
                // Inputs sit on the left edge and outputs on the right edge, at posX + Width.
                int x = pin.Orientation == PinOrientation.PO_LEFT ? this._desc.posX : this._desc.posX + this.Width;
                // Pin n sits 2n steps below the top. With a step of 10 and posY 100, two inputs
                // land at 120 and 140, leaving one step before the bottom at 160.
                pin.Move(x, this._desc.posY + pin.Number * 2 * this._allign);
            }
        }

        #region Описание
        public BlockDesc GetDescription()
        {
            return this._desc;
        }

        public void SetDescCopy(BlockDesc desc)
        {
            // Cloning keeps later edits to the caller's object from moving this block behind its
            // pins' back.
            this._desc = desc.Clone();
            this.RefreshPinMoved();
        }
        #endregion

        #region Выбор и перемещение
        public bool IsOnBlock(int x, int y)
        {
            // Edges are inclusive, so a click exactly on the border hits the block.
            return x >= this._desc.posX && x <= this._desc.posX + this.Width && y >= this._desc.posY && y <= this._desc.posY + this.Height;
        }

        public bool IsInArea(int ltX, int ltY, int rlX, int rlY)
        {
            // The two corners may come in any order; the block must lie wholly inside the area.
            return this._desc.posX >= Math.Min(ltX, rlX) && this._desc.posX + this.Width <= Math.Max(ltX, rlX) &&
                   this._desc.posY >= Math.Min(ltY, rlY) && this._desc.posY + this.Height <= Math.Max(ltY, rlY);
        }

        /// <summary>
        /// inRange - блок, сдвинутый на (x, y), остается на листе sizeX x sizeY.
        /// </summary>
        public void CheckOutOfRangeBlocks(int x, int y, int sizeX, int sizeY, out bool inRange)
        {
            inRange = this._desc.posX + x >= 0 && this._desc.posY + y >= 0 &&
                      this._desc.posX + x + this.Width <= sizeX && this._desc.posY + y + this.Height <= sizeY;
        }

        /// <summary>
        /// Сдвигает блок на (x, y) с выравниванием по сетке, если он остается на листе.
        /// </summary>
        public void Move(int x, int y, int sizeX, int sizeY)
        {
            bool inRange;
            this.CheckOutOfRangeBlocks(x, y, sizeX, sizeY, out inRange);
            // A move that would leave the sheet is dropped entirely, not clamped to the edge.
            if (!inRange) return;
            // Snapping happens after the offset is added. With a step of 10, posX 40 and x 13 give
            // 53, which snaps to 50. Math.Round rounds halves to even, so 45 snaps to 40 and 55 to
            // 60.
            this._desc.posX = this.Snap(this._desc.posX + x);
            this._desc.posY = this.Snap(this._desc.posY + y);
            this.RefreshPinMoved();
        }

        private int Snap(int value)
        {
            // A step of zero or less disables snapping and avoids dividing by zero.
            return this._allign <= 0 ? value : (int)(this._allign * Math.Round((double)value / this._allign));
        }

        /// <summary>
        /// Убирает из связей точки, стоящие на пинах блока.
        /// </summary>
        public void RemovePinConnections(List<Connection> connections)
        {
            foreach (Connection connection in connections)
            {
                // ToList copies the matches, because points are removed from LnkPointList inside
                // the loop.
                foreach (LnkPoint point in connection.LnkPointList.Where(p => this.Pins.Any(pin => pin.IsAt(p.X, p.Y))).ToList())
                {
                    // Unlinks the point from its neighbours first, so no remaining point still
                    // refers to it.
                    foreach (LnkPoint near in point.NearDotsList)
                    {
                        near.NearDotsList.Remove(point);
                    }
                    connection.LnkPointList.Remove(point);
                }
            }
        }
        #endregion

        #region Рисование
        public void SetScale(float inpScale)
        {
            this._scale = inpScale;
            foreach (Pin pin in this.Pins)
            {
                pin.SetScale(inpScale);
            }
        }

        private void DrawAt(Graphics gr, int relX, int relY, Color color)
        {
            if (gr == null) return;
            // The offsets are in sheet units and are added before scaling, as are the pin
            // positions below.
            float x = (this._desc.posX + relX) * this._scale, y = (this._desc.posY + relY) * this._scale;
            using (Pen pen = new Pen(color))
            using (Brush brush = new SolidBrush(color))
            {
                gr.DrawRectangle(pen, x, y, this.Width * this._scale, this.Height * this._scale);
                // Falls back to the type when the block has no name.
                string caption = this._desc.name.Length != 0 ? this._desc.name : this._desc.TypeElem;
                gr.DrawString(caption, SystemFonts.DefaultFont, brush, x + 2, y + 2);
                foreach (Pin pin in this.Pins)
                {
                    float px = (pin.X + relX) * this._scale, py = (pin.Y + relY) * this._scale;
                    // Each pin is drawn as a stub half a grid step long, pointing outward from its
                    // side.
                    float dx = (pin.Orientation == PinOrientation.PO_LEFT ? -this._allign : this._allign) * this._scale / 2;
                    gr.DrawLine(pen, px, py, px + dx, py);
                }
            }
        }

        public void Draw(Graphics gr)
        {
            this.DrawAt(gr, 0, 0, this.Selected ? Color.Blue : Color.Black);
        }

        public void DrawTransparent(Graphics gr)
        {
            // Alpha 80 of 255 draws the block faint black.
            this.DrawAt(gr, 0, 0, Color.FromArgb(80, Color.Black));
        }

        public void DrawPhantom(Graphics gr, int relX, int relY)
        {
            this.DrawAt(gr, relX, relY, Color.Gray);
        }
        #endregion

        #region XML
        public void ExportToXML(XmlWriter writer)
        {
            // Pin elements become children of the element the description writes; the
            // WriteEndElement at the end closes that element.
            this._desc.PropertiesToXML(writer);
            foreach (Pin pin in this.Pins)
            {
                writer.WriteStartElement("Pin");
                writer.WriteAttributeString("side", pin.Orientation == PinOrientation.PO_LEFT ? "left" : "right");
                // InvariantCulture keeps the number format independent of the user's locale.
                writer.WriteAttributeString("number", pin.Number.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Читает элемент Block (reader стоит на нем) с его пинами.
        /// </summary>
        public void ImportFromXml(XmlTextReader reader)
        {
            // Only counts are kept. Pin numbers in the file are ignored and the pins are
            // renumbered from 1 per side, and any side other than "left" counts as an output.
            int inputs = 0, outputs = 0;
            this._desc = new BlockDesc();
            this._desc.PropertiesFromXML(reader, r =>
            {
                if (r.Name != "Pin") return;
                if (r.GetAttribute("side") == "left") inputs++;
                else outputs++;
            });
            // Runs after the description is read, so the new pins take the imported posX and posY.
            this.CreatePins(inputs, outputs);
        }
        #endregion
    }
}
