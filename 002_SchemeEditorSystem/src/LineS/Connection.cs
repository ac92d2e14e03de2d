/*
 * Models a named circuit link as a graph of LnkPoint nodes, where each point's neighbour list
 * defines the segments drawn. Building appends points chained to the last one. Hit testing,
 * selection, moving and deletion all work through each point's Selected flag, and segments are
 * derived from the neighbour lists on every call. DeleteSelected splits the surviving points into
 * connected pieces, while UnionConnectionIfPossible and RemoveDublicatePoint merge points that
 * share coordinates. XML export writes each point with the list indices of its neighbours, and
 * ReadPoints resolves those indices only after all points are read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace SchemeEditorSystem.LineS
{
    /// <summary>
    /// Связь (переменная схемы): граф точек, отрезки идут между соседними точками. Имя связи -
    /// имя переменной, значение - прочитанное из устройства в режиме отладки.
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Hit tolerance in sheet units. Point and segment tests compare the given x, y with stored
        /// unscaled coordinates, so callers must pass sheet coordinates; at scale 2 this covers
        /// about 8 screen pixels.
        /// </summary>
        private const int Near = 4;
        /// <summary>
        /// Grid step handed to each new point; zero or less turns snapping off in LnkPoint.Snap.
        /// </summary>
        private int _allign;
        /// <summary>
        /// Used only when drawing and passed on to points; stored coordinates stay unscaled.
        /// </summary>
        private float _scale;

        public Connection(int inpAllign, float inpScale, string varName)
        {
            this._allign = inpAllign;
            this._scale = inpScale;
            this.VarName = varName;
            this.LnkPointList = new List<LnkPoint>();
            // Check reads true until the first CheckedPoint call computes it.
            this.Check = true;
        }

        public string VarName { get; set; }

        /// <summary>
        /// Among these methods only DrawDebug reads it: nonzero draws the link red.
        /// </summary>
        public int VarValue { get; set; }

        public List<LnkPoint> LnkPointList { get; private set; }

        /// <summary>
        /// Результат последней CheckedPoint: выбранные точки остаются на листе.
        /// </summary>
        public bool Check { get; private set; }

        #region Построение
        /// <summary>
        /// Добавляет точку, соединенную с последней. noSnap оставляет координаты как есть.
        /// </summary>
        public void AddNextDot(int x, int y, bool addingPoint, bool noSnap)
        {
            // With noSnap the point gets a grid step of 0, so Snap keeps x and y now and on every
            // later SetPosition: with step 10, x=13 stays 13 instead of becoming 10.
            LnkPoint point = new LnkPoint(x, y, noSnap ? 0 : this._allign, this._scale) { AddingPoint = addingPoint };
            if (this.LnkPointList.Count != 0)
            {
                // Links are made in both directions so DeleteSelected and RemoveDublicatePoint can
                // walk from either end; the first point starts with no neighbour.
                LnkPoint last = this.LnkPointList[this.LnkPointList.Count - 1];
                last.AddNearDot(point);
                point.AddNearDot(last);
            }
            this.LnkPointList.Add(point);
        }

        /// <summary>
        /// Точка, поставленная пользователем. С orthogonal связь идет только по горизонтали и
        /// вертикали: при необходимости добавляется угловая точка.
        /// </summary>
        public void AddNextPoint(int x, int y, bool orthogonal)
        {
            if (orthogonal && this.LnkPointList.Count != 0)
            {
                LnkPoint last = this.LnkPointList[this.LnkPointList.Count - 1];
                // target exists only to snap the click, so the test uses grid coordinates: step
                // 10, last (10,10), click (34,52) snaps to (30,50); both X and Y differ, so corner
                // (30,10) is added before (30,50).
                LnkPoint target = new LnkPoint(x, y, this._allign, this._scale);
                if (last.X != target.X && last.Y != target.Y)
                {
                    // The corner gets AddingPoint false, marking it as computed rather than placed
                    // by the user.
                    this.AddNextDot(target.X, last.Y, false, false);
                }
            }
            this.AddNextDot(x, y, true, false);
        }
        #endregion

        #region Выбор и перемещение
        private static double DistanceToSegment(int x, int y, LnkPoint a, LnkPoint b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double len = dx * dx + dy * dy;
            // Projects the cursor onto the segment and clamps t to [0,1], so a cursor beyond an
            // end is measured to that end; a zero-length segment uses t=0. Example a(0,0),
            // b(10,0), cursor (5,3): len 100, t 0.5, nearest (5,0), distance 3, within Near.
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - a.X) * dx + (y - a.Y) * dy) / len));
            double px = a.X + t * dx - x, py = a.Y + t * dy - y;
            return Math.Sqrt(px * px + py * py);
        }

        private IEnumerable<Tuple<LnkPoint, LnkPoint>> Segments()
        {
            foreach (LnkPoint point in this.LnkPointList)
            {
                // Yields each segment once, from the endpoint earlier in LnkPointList. A neighbour
                // missing from this list has index -1 and is skipped. The IndexOf calls make the
                // cost grow with the square of the point count.
                foreach (LnkPoint near in point.NearDotsList.Where(n => this.LnkPointList.IndexOf(n) > this.LnkPointList.IndexOf(point)))
                {
                    yield return Tuple.Create(point, near);
                }
            }
        }

        public bool IsOnLine(int x, int y)
        {
            // Points use a square box of ±Near, while segments use true distance; Any stops at the
            // first hit.
            return this.LnkPointList.Any(p => Math.Abs(p.X - x) <= Near && Math.Abs(p.Y - y) <= Near)
                   || this.Segments().Any(s => DistanceToSegment(x, y, s.Item1, s.Item2) <= Near);
        }

        public bool IsSelected()
        {
            return this.LnkPointList.Any(p => p.Selected);
        }

        public bool IsSelected(int x, int y)
        {
            // True when the cursor is on this link and any of its points is selected, not
            // necessarily the one under the cursor.
            return this.IsOnLine(x, y) && this.IsSelected();
        }

        /// <summary>
        /// Выбирает точку под курсором, или оба конца отрезка под курсором.
        /// </summary>
        public void Select(int x, int y)
        {
            // Points take precedence over segments, and only the first point in list order is
            // chosen. Earlier selection is not cleared, so clicks add to it.
            LnkPoint point = this.LnkPointList.FirstOrDefault(p => Math.Abs(p.X - x) <= Near && Math.Abs(p.Y - y) <= Near);
            if (point != null)
            {
                point.Selected = true;
                return;
            }
            Tuple<LnkPoint, LnkPoint> segment = this.Segments().FirstOrDefault(s => DistanceToSegment(x, y, s.Item1, s.Item2) <= Near);
            if (segment != null)
            {
                // Selecting both ends is what makes MoveSelected carry the whole segment.
                segment.Item1.Selected = true;
                segment.Item2.Selected = true;
            }
        }

        public void SetSelected(bool selected)
        {
            foreach (LnkPoint point in this.LnkPointList)
            {
                point.Selected = selected;
            }
        }

        public void AreaSelection(int ltX, int ltY, int rlX, int rlY)
        {
            foreach (LnkPoint point in this.LnkPointList)
            {
                // Every point is reassigned, so points outside the rectangle lose earlier
                // selection. Min and Max accept corners dragged in any direction, and the bounds
                // are inclusive.
                point.Selected = point.X >= Math.Min(ltX, rlX) && point.X <= Math.Max(ltX, rlX) &&
                                 point.Y >= Math.Min(ltY, rlY) && point.Y <= Math.Max(ltY, rlY);
            }
        }

        /// <summary>
        /// Сдвигает выбранные точки на (x, y), не выходя за лист sizeX x sizeY.
        /// </summary>
        public void MoveSelected(int x, int y, int sizeX, int sizeY)
        {
            // All or nothing: if any selected point would leave 0..sizeX by 0..sizeY, nothing
            // moves and Check stays false for the caller to read.
            this.CheckedPoint(x, y, sizeX, sizeY);
            if (!this.Check) return;
            foreach (LnkPoint point in this.LnkPointList.Where(p => p.Selected))
            {
                // SetPosition snaps the result: with step 10, a point at 20 moved by 4 stays at
                // 20, and moved by 6 goes to 30.
                point.SetPosition(point.X + x, point.Y + y);
            }
        }

        public void CheckedPoint(int x, int y, int sizeX, int sizeY)
        {
            // With no selected points, All returns true.
            this.Check = this.LnkPointList.Where(p => p.Selected)
                .All(p => p.X + x >= 0 && p.Y + y >= 0 && p.X + x <= sizeX && p.Y + y <= sizeY);
        }
        #endregion

        #region Редактирование
        /// <summary>
        /// Удаляет выбранные точки; оставшиеся части связи (не меньше двух точек) возвращаются
        /// новыми связями.
        /// </summary>
        public List<Connection> DeleteSelected()
        {
            // Links from survivors to selected points are cut, so the search below cannot cross a
            // deleted point.
            List<LnkPoint> rest = this.LnkPointList.Where(p => !p.Selected).ToList();
            foreach (LnkPoint point in rest)
            {
                point.NearDotsList.RemoveAll(n => n.Selected);
            }
            List<Connection> result = new List<Connection>();
            while (rest.Count != 0)
            {
                // A depth-first walk from rest[0] collects one connected piece; part.Contains
                // skips points reached twice through loops.
                List<LnkPoint> part = new List<LnkPoint>();
                Stack<LnkPoint> stack = new Stack<LnkPoint>();
                stack.Push(rest[0]);
                while (stack.Count != 0)
                {
                    LnkPoint point = stack.Pop();
                    if (part.Contains(point)) continue;
                    part.Add(point);
                    foreach (LnkPoint near in point.NearDotsList.Where(rest.Contains))
                    {
                        stack.Push(near);
                    }
                }
                rest.RemoveAll(part.Contains);
                // A lone point is dropped. Chain A-B-C-D-E with C selected gives A-B as VarName_0
                // and D-E as VarName_1. With B also selected, A is dropped and D-E becomes
                // VarName_0, since the suffix is result.Count.
                if (part.Count > 1)
                {
                    Connection piece = new Connection(this._allign, this._scale, this.VarName + "_" + result.Count);
                    // Pieces hold the same LnkPoint objects, and this connection's own list is
                    // left as it was.
                    piece.LnkPointList.AddRange(part);
                    result.Add(piece);
                }
            }
            return result;
        }

        /// <summary>
        /// Если связи касаются в общей точке, точки другой связи переходят в эту.
        /// </summary>
        public bool UnionConnectionIfPossible(Connection other)
        {
            // Touching means exactly equal coordinates. When no point is shared, nothing changes
            // and false is returned. VarName is not compared.
            if (!this.LnkPointList.Any(p => other.LnkPointList.Any(o => o.IsAt(p.X, p.Y)))) return false;
            // The other link's point objects are appended; its own list is not emptied.
            this.LnkPointList.AddRange(other.LnkPointList);
            this.RemoveDublicatePoint();
            return true;
        }

        /// <summary>
        /// Сливает точки с одинаковыми координатами в одну, сохраняя их соседей.
        /// </summary>
        public void RemoveDublicatePoint()
        {
            for (int i = 0; i < this.LnkPointList.Count; i++)
            {
                LnkPoint keep = this.LnkPointList[i];
                // j runs from the end down to i+1, so RemoveAt(j) shifts only points already
                // checked, and keep at i stays in place.
                for (int j = this.LnkPointList.Count - 1; j > i; j--)
                {
                    LnkPoint dup = this.LnkPointList[j];
                    if (!dup.IsAt(keep.X, keep.Y)) continue;
                    // Each neighbour of dup is relinked to keep. AddNearDot rejects self-links and
                    // duplicates, so a link between keep and dup disappears instead of becoming a
                    // loop.
                    foreach (LnkPoint near in dup.NearDotsList)
                    {
                        near.NearDotsList.Remove(dup);
                        near.AddNearDot(keep);
                        keep.AddNearDot(near);
                    }
                    // The merged point stays selected if either copy was.
                    keep.Selected |= dup.Selected;
                    this.LnkPointList.RemoveAt(j);
                }
            }
        }
        #endregion

        #region Рисование
        public void SetScale(float inpScale)
        {
            // Stored so that points created later, such as pasted ones, get the new scale.
            this._scale = inpScale;
            foreach (LnkPoint point in this.LnkPointList)
            {
                point.SetScale(inpScale);
            }
        }

        private void DrawLines(Graphics gr, Pen pen, int relX, int relY, bool selectedOnly)
        {
            if (gr == null) return;
            foreach (Tuple<LnkPoint, LnkPoint> s in this.Segments())
            {
                if (selectedOnly && !(s.Item1.Selected || s.Item2.Selected)) continue;
                // The offset is added only to selected ends, so a segment with one selected end
                // stretches from its fixed end to the moved one.
                int ax = s.Item1.X + (s.Item1.Selected ? relX : 0), ay = s.Item1.Y + (s.Item1.Selected ? relY : 0);
                int bx = s.Item2.X + (s.Item2.Selected ? relX : 0), by = s.Item2.Y + (s.Item2.Selected ? relY : 0);
                gr.DrawLine(pen, ax * this._scale, ay * this._scale, bx * this._scale, by * this._scale);
            }
            // Points with more than two neighbours are branches and get a 6-pixel dot centred on
            // them, drawn without the offset.
            foreach (LnkPoint point in this.LnkPointList.Where(p => p.NearDotsList.Count > 2))
            {
                gr.FillEllipse(pen.Brush, point.X * this._scale - 3, point.Y * this._scale - 3, 6, 6);
            }
        }

        public void Draw(Graphics gr)
        {
            // The whole link turns blue when any of its points is selected.
            using (Pen pen = new Pen(this.IsSelected() ? Color.Blue : Color.Black, 1))
            {
                this.DrawLines(gr, pen, 0, 0, false);
            }
        }

        public void DrawTransparent(Graphics gr)
        {
            // Alpha 80 of 255 gives a faint copy of the link.
            using (Pen pen = new Pen(Color.FromArgb(80, Color.Black), 1))
            {
                this.DrawLines(gr, pen, 0, 0, false);
            }
        }

        public void DrawTransparentSelOnly(Graphics gr)
        {
            using (Pen pen = new Pen(Color.FromArgb(80, Color.Blue), 1))
            {
                // Draws only segments with at least one selected end.
                this.DrawLines(gr, pen, 0, 0, true);
            }
        }

        /// <summary>
        /// В режиме отладки связь с ненулевым значением красная, значение подписано у первой точки.
        /// </summary>
        public void DrawDebug(Graphics gr)
        {
            if (gr == null || this.LnkPointList.Count == 0) return;
            // The value label sits 2 pixels right of and 14 pixels above the first point on
            // screen.
            using (Pen pen = new Pen(this.VarValue != 0 ? Color.Red : Color.Green, 2))
            {
                this.DrawLines(gr, pen, 0, 0, false);
                LnkPoint first = this.LnkPointList[0];
                gr.DrawString(this.VarValue.ToString(CultureInfo.InvariantCulture), SystemFonts.DefaultFont, pen.Brush,
                    first.X * this._scale + 2, first.Y * this._scale - 14);
            }
        }

        public void DrawOnePhantom(Graphics gr, int relX, int relY)
        {
            this.DrawPhantom(gr, relX, relY);
        }

        /// <summary>
        /// Выбранные точки рисуются сдвинутыми на (relX, relY): как связь встанет после переноса.
        /// </summary>
        public void DrawPhantom(Graphics gr, int relX, int relY)
        {
            // Nothing is drawn without a selection; otherwise the segments touching the selection
            // are dashed at their moved positions.
            if (!this.IsSelected()) return;
            using (Pen pen = new Pen(Color.Gray, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
            {
                this.DrawLines(gr, pen, relX, relY, true);
            }
        }

        /// <summary>
        /// Отрезок от последней точки к курсору при прокладке связи.
        /// </summary>
        public void DrawAddPointPhantom(Graphics gr, int x, int y)
        {
            if (gr == null || this.LnkPointList.Count == 0) return;
            LnkPoint last = this.LnkPointList[this.LnkPointList.Count - 1];
            gr.FillEllipse(Brushes.Gray, last.X * this._scale - 2, last.Y * this._scale - 2, 4, 4);
        }
        #endregion

        #region XML
        public void ExportToXML(XmlWriter writer)
        {
            writer.WriteStartElement("Connection");
            writer.WriteAttributeString("varName", this.VarName);
            foreach (LnkPoint point in this.LnkPointList)
            {
                writer.WriteStartElement("Point");
                writer.WriteAttributeString("X", point.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Y", point.Y.ToString(CultureInfo.InvariantCulture));
                // The flag is written as "1" or "0" and read back in ReadPoints.
                writer.WriteAttributeString("adding", point.AddingPoint ? "1" : "0");
                // Neighbours are written as list indices. A chain of three points gives "1",
                // "0,2", "1". Neighbours not in this list are left out.
                writer.WriteAttributeString("near", string.Join(",", point.NearDotsList.Select(n => this.LnkPointList.IndexOf(n)).Where(n => n >= 0)));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Читает элемент Connection, на котором стоит reader, со сдвигом точек на offset
        /// (в координатах листа); reader остается на конце элемента.
        /// </summary>
        private void ReadPoints(XmlTextReader reader, int offset, bool select)
        {
            // Neighbour lists are kept as text and resolved after the loop, because an index can
            // refer to a point read later.
            List<string> nearLists = new List<string>();
            if (!reader.IsEmptyElement)
            {
                // Reading stops at the Connection end tag. An empty Connection element yields no
                // points, and the reader is left on the element itself.
                while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Name == "Connection"))
                {
                    if (reader.NodeType != XmlNodeType.Element || reader.Name != "Point") continue;
                    // int.Parse throws if X or Y is missing or not an integer. The offset is added
                    // to both coordinates before the point snaps to _allign.
                    int x = int.Parse(reader.GetAttribute("X"), CultureInfo.InvariantCulture) + offset;
                    int y = int.Parse(reader.GetAttribute("Y"), CultureInfo.InvariantCulture) + offset;
                    this.LnkPointList.Add(new LnkPoint(x, y, this._allign, this._scale)
                    {
                        AddingPoint = reader.GetAttribute("adding") == "1",
                        Selected = select
                    });
                    nearLists.Add(reader.GetAttribute("near") ?? string.Empty);
                }
            }
            for (int i = 0; i < nearLists.Count; i++)
            {
                foreach (string index in nearLists[i].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Indices count from position 0 of LnkPointList, matching ExportToXML when the
                    // list starts empty, as after the constructor. An index beyond the list
                    // throws. Each link is set one way here; the reverse comes from the other
                    // point's own near list.
                    this.LnkPointList[i].AddNearDot(this.LnkPointList[int.Parse(index, CultureInfo.InvariantCulture)]);
                }
            }
        }

        public void ImportFromXML(XmlTextReader reader)
        {
            this.ReadPoints(reader, 0, false);
        }

        /// <summary>
        /// Вставка из буфера: точки сдвинуты на tempSize шагов сетки и выбраны.
        /// </summary>
        public void PasteFromXML(XmlTextReader reader, int tempSize)
        {
            // With tempSize 2 and step 10, every point shifts by 20 on X and Y. The pasted points
            // are selected so they can be moved at once.
            this.ReadPoints(reader, tempSize * this._allign, true);
        }
        #endregion
    }
}
