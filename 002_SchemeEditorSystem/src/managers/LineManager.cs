/*
 * Keeps the editor's list of connections and passes every create, select, move, draw, delete,
 * merge and XML operation on to the individual Connection objects. A line is built in steps:
 * AddLine appends an empty connection and raises the creation flag, AddPointToLastLine extends
 * that last connection, and CloseLine drops it if it has fewer than two points and clears the
 * flag. While the flag is up, Draw and DrawDebug keep connections with fewer than two points
 * instead of pruning them. A three-point phantom connection, built once in the constructor, is
 * moved on each DrawAddPointPhantom call to preview the next segment. The alignment and scale
 * stored here are handed to every connection and point created by this class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SchemeEditorSystem.BlockS;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.LineS;

namespace SchemeEditorSystem.managers
{
    public class LineManager
    {
        /// <summary>
        /// Index into _connList of the connection that Draw renders transparent in ST_MOVEONE and
        /// that DrawOneFantom draws; it is read but not assigned in this class.
        /// </summary>
        private int _numOneLine;
        /// <summary>
        /// Preview connection whose three points are repositioned by DrawAddPointPhantom; it is
        /// never added to _connList, so it is not exported, selected or pruned.
        /// </summary>
        private Connection _phantomConn;
        /// <summary>
        /// Set by AddLine and cleared by CloseLine; while true, the pruning in Draw and DrawDebug
        /// spares the line still being drawn after its first click.
        /// </summary>
        private bool _lineCreation;
        /// <summary>
        /// Grid step given to every new connection and point; GetNextRandomValue also snaps its
        /// results to multiples of it.
        /// </summary>
        private int _allign;
        private float _scale;
        public event Action UndoAction;
        /// <summary>
        /// CheckSelectedLine only ever clears this, when some connection reports Check as false, so
        /// the caller has to set it to true before a check for the result to mean anything.
        /// </summary>
        public bool CheckOutOfRangeConnection { get; set; }

        /// <summary>
        /// Renames every connection to "var" plus its current index (the first becomes var0) before
        /// returning, so names follow list order and shift after deletions or reordering. The live
        /// list is returned, so callers can change it directly.
        /// </summary>
        public List<Connection> GetLineList()
        {
            for (int i = 0; i < _connList.Count; i++)
            {
                _connList[i].VarName = "var" + i;
            }
            return _connList;
        }

        private List<Connection> _connList = new List<Connection>();


        public LineManager(int inpAllign, float inpScale)
        {
            _allign = inpAllign;
            _scale = inpScale;
            // The three points are placed at (0,0), (1,1) and (2,2) only so that indices 0 to 2
            // exist; DrawAddPointPhantom overwrites all three positions before each draw.
            _phantomConn = new Connection(_allign, _scale, "temp");
            _phantomConn.AddNextDot(0, 0, false, true);
            _phantomConn.AddNextDot(1, 1, false, true);
            _phantomConn.AddNextDot(2, 2, false, true);
        }


        public void AddLine()
        {
            // Names count plus one with a "v" prefix, so the third line starts as "v3";
            // GetLineList replaces this name later.
            _connList.Add(new Connection(_allign, _scale, "v" + (_connList.Count + 1)));
            _lineCreation = true;
        }


        public void AddPointToLastLine(int inpX, int inpY)
        {
            // Relies on AddLine having been called; on an empty list the index is -1 and the call
            // throws.
            _connList[_connList.Count - 1].AddNextPoint(inpX, inpY, true);
        }

        /// <summary>
        /// Adds a corner at (nodePoint.X, pin.Y) and links it both ways to nodePoint and to pin.
        /// This makes a vertical run from the node and a horizontal run to the pin. The corner and
        /// the pin are appended to con, and the corner is returned.
        /// </summary>
        private LnkPoint AddNextPointTree(LnkPoint nodePoint, Pin pin, Connection con)
        {
            LnkPoint tmp =
                new LnkPoint(nodePoint.X, pin.Y, _allign, _scale) {AddingPoint = false};
            tmp.AddNearDot(nodePoint);
            tmp.AddNearDot(pin);
            nodePoint.AddNearDot(tmp);
            pin.AddNearDot(tmp);
            con.LnkPointList.AddRange(new[] {tmp, pin});
            return tmp;
        }

        /// <summary>
        /// Picks a branch column on the source pin's row. If the target pin lies to the right, the
        /// column falls between inpPin.X + _allign and pin.X; otherwise it falls within 150 to the
        /// right of the source. The new node is linked both ways with inpPin and added to c, and
        /// its X is recorded in random so that sibling branches tend to get different columns.
        /// </summary>
        private LnkPoint CreateNodePoint(Pin inpPin, Pin pin, Connection c, List<int> random)
        {
            int X = inpPin.X < pin.X
                ? GetNextRandomValue(inpPin.X + _allign, pin.X, random)
                : GetNextRandomValue(inpPin.X + _allign, inpPin.X + 150, random);
            var nodePoint = new LnkPoint(X, inpPin.Y, _allign, _scale) {AddingPoint = false};
            nodePoint.AddNearDot(inpPin);
            inpPin.AddNearDot(nodePoint);
            c.LnkPointList.Add(nodePoint);
            return nodePoint;
        }

        /// <summary>
        /// Draws from [x1, x2) and snaps the value to the nearest multiple of _allign, retrying
        /// while the value is already in randVal, up to 10 draws in all. The last draw is accepted
        /// even if it repeats. With _allign 10, a draw of 47 gives 4.7, which rounds to 5, so the
        /// result is 50; a draw of 45 gives 4.5, which Math.Round takes to 4, so the result is 40.
        /// Random.Next throws if x1 &gt; x2.
        /// </summary>
        private int GetNextRandomValue(int x1, int x2, List<int> randVal)
        {
            Random r = new Random();
            int val;
            int count = 0;
            do
            {
                val = r.Next(x1, x2);
                val = (int) (_allign * Math.Round((double) val / (double) _allign));
                count++;
            } while (randVal.Contains(val) && count < 10);

            randVal.Add(val);
            return val;
        }

        /// <summary>
        /// A connection with fewer than two points (one click and no second point) is discarded
        /// here. On an empty list the index is -1 and this throws.
        /// </summary>
        public void CloseLine()
        {
            if (_connList[_connList.Count - 1].LnkPointList.Count < 2)
            {
                _connList.RemoveAt(_connList.Count - 1);
            }

            _lineCreation = false;
        }

        public bool IsPointAdding()
        {
            return _lineCreation;
        }

        /// <summary>
        /// Выставить масштаб 
        /// </summary>
        public void SetScale(float inScale)
        {
            // The new scale is stored so that connections created later use it, and all existing
            // connections and the phantom are rescaled to match.
            _phantomConn.SetScale(inScale);
            _scale = inScale;

            foreach (Connection con in _connList)
            {
                con.SetScale(inScale);
            }
        }

        /// <summary>
        /// Sets the value on every connection whose VarName matches, so duplicated names all
        /// receive it; a name with no match is ignored.
        /// </summary>
        public void SetVarValue(string name, int value)
        {
            foreach (Connection con in _connList)
            {
                if (con.VarName == name)
                {
                    con.VarValue = value;
                }
            }
        }

        /// <summary>
        /// Если клик попал на линию - true
        /// </summary>
        public bool IsOnLine(int x, int y)
        {
            return _connList.Any(i => i.IsOnLine(x, y));
        }

        public bool IsOnSelectedLine(int x, int y)
        {
            // Only the first connection under the point is asked whether it is selected there, so
            // overlapping connections after it are not checked.
            var tmp = _connList.FirstOrDefault(i => i.IsOnLine(x, y));
            if (tmp != null)
            {
                return tmp.IsSelected(x, y);
            }

            return false;
        }

        public void MoveSelected(int x, int y, int sizeX, int sizeY)
        {
            foreach (Connection con in _connList)
            {
                con.MoveSelected(x, y, sizeX, sizeY);
            }
        }

        /// <summary>
        /// Each connection checks the rectangle against its selected points; any single failing
        /// connection leaves CheckOutOfRangeConnection false.
        /// </summary>
        public void CheckSelectedLine(int x, int y, int sizeX, int sizeY)
        {
            foreach (Connection con in _connList)
            {
                con.CheckedPoint(x, y, sizeX, sizeY);
                if (!con.Check) CheckOutOfRangeConnection = false;
            }
        }

        public void AreaSelection(int ltX, int ltY, int rlX, int rlY)
        {
            foreach (Connection con in _connList)
            {
                con.AreaSelection(ltX, ltY, rlX, rlY);
            }
        }

        public void Select(int x, int y)
        {
            // Only the first connection under the point is selected; a click on empty space
            // changes nothing.
            var tmp = _connList.FirstOrDefault(c => c.IsOnLine(x, y));
            if (tmp == null) return; 
            tmp.Select(x, y);
        }

        public void DeselectAll()
        {
            foreach (Connection con in _connList)
            {
                con.SetSelected(false);
            }
        }

        public void SelectAll()
        {
            foreach (Connection con in _connList)
            {
                con.SetSelected(true);
            }
        }

        /// <summary>
        /// Посчитать сколько связей выделено
        /// </summary>
        public int CountSelected()
        {
            return _connList.Count(con => con.IsSelected());
        }

        public void MoveOne(int x, int y, int sizeX, int sizeY)
        {
            // Only the first selected connection in list order is moved, even when several are
            // selected.
            var tmp = _connList.FirstOrDefault(c => c.IsSelected());
            if (tmp != null)
              tmp.MoveSelected(x, y, sizeX, sizeY);
        }

        public void DeleteSelected()
        {
            // Selected connections are gathered into a separate list first, because _connList is
            // changed inside the loop.
            var del = _connList.Where(con => con.IsSelected()).Select(con => con).ToList();
            foreach (Connection con in del)
            {
                // Connection.DeleteSelected returns the pieces left after removing its selected
                // parts; they replace the original at the end of the list, so list order and the
                // var names from GetLineList change.
                var tmp = con.DeleteSelected();
                _connList.Remove(con);
                _connList.AddRange(tmp);
            }
        }

        public void DeleteAll()
        {
            _connList.Clear();
        }


        public void Draw(Graphics gr, AppState state)
        {
            int i = 0;

            // Removes connections with fewer than two points unless a line is being created. The
            // index advances only when nothing was removed, so the element that shifts into slot i
            // is also checked.
            while (i < _connList.Count)
            {
                if (_connList[i].LnkPointList.Count < 2 && !_lineCreation)
                {
                    _connList.Remove(_connList[i]);
                }
                else
                {
                    i++;
                }
            }

            if (AppState.ST_MOVEONE == state)
            {
                // In ST_MOVEONE, the connection at _numOneLine is drawn transparent and all others
                // are drawn normally.
                for (int t = 0; t < _connList.Count; t++)
                {
                    if (t != _numOneLine)
                    {
                        _connList[t].Draw(gr);
                    }
                    else
                    {
                        _connList[t].DrawTransparent(gr);
                    }
                }
            }
            else if (AppState.ST_MOVESELECTED == state)
            {
                // In ST_MOVESELECTED, selected connections draw only their selected parts
                // transparent; unselected ones are drawn normally.
                foreach (Connection con in _connList)
                {
                    if (con.IsSelected())
                    {
                        con.DrawTransparentSelOnly(gr);
                    }
                    else
                    {
                        con.Draw(gr);
                    }
                }
            }
            else
            {
                foreach (Connection con in _connList)
                {
                    con.Draw(gr);
                }
            }

        }

        public void DrawDebug(Graphics gr)
        {
            foreach (Connection con in _connList.ToList())
            {
                // The loop runs over a copy, so removing from _connList here is safe.
                if (con.LnkPointList.Count < 2 && !_lineCreation)
                {
                    _connList.Remove(con);
                }
                else
                {
                    // Debug drawing applies the same pruning rule as Draw.
                    con.DrawDebug(gr);
                }
            }
        }

        public void DrawOneFantom(Graphics gr, int relX, int relY)
        {
            // relX and relY are handed to the connection at _numOneLine; this throws if that index
            // is outside the list.
            _connList[_numOneLine].DrawOnePhantom(gr, relX, relY);
        }

        public void DrawPhantoms(Graphics gr, int relX, int relY)
        {
            foreach (Connection con in _connList)
            {
                con.DrawPhantom(gr, relX, relY);
            }
        }

        public void DrawAddPointPhantom(Graphics gr, int x, int y)
        {
            // Previews an L-shaped step from the last point of the line under construction to the
            // cursor.
            Connection tmp = _connList[_connList.Count - 1];
            tmp.DrawAddPointPhantom(gr, x, y);

            _phantomConn.LnkPointList[0]
                .SetPosition(tmp.LnkPointList[tmp.LnkPointList.Count - 1].X,
                    tmp.LnkPointList[tmp.LnkPointList.Count - 1].Y);

            // If the last segment is horizontal (its two points share Y), the corner sits at the
            // last point's X and the cursor's Y, so the preview turns vertical. For example, last
            // points (10,50) and (40,50) with the cursor at (80,90) give the corner (40,90).
            // Otherwise the corner goes to the cursor's X on the last point's row.
            if (tmp.LnkPointList.Count > 1 && _phantomConn.LnkPointList[0].Y == tmp.LnkPointList[tmp.LnkPointList.Count - 2].Y)
            {
                _phantomConn.LnkPointList[1].SetPosition(_phantomConn.LnkPointList[0].X, y);
            }
            else
            {
                _phantomConn.LnkPointList[1].SetPosition(x, _phantomConn.LnkPointList[0].Y);
            }

            _phantomConn.LnkPointList[2].SetPosition(x, y);
            _phantomConn.DrawTransparent(gr);
        }

        public void AddLineOnPoints(List<Pin> points)
        {
            // With exactly two pins, makes a straight connection from the PO_RIGHT pin to the
            // PO_LEFT pin; First throws if either orientation is absent.
            if (points.Count == 2)
            {
                _connList.Add(new Connection(_allign, _scale, "var" + (_connList.Count + 1)));
                var tmp1 = points.First(p => p.Orientation == PinOrientation.PO_RIGHT);
                var pin1 = new LnkPoint(tmp1.X, tmp1.Y, _allign, _scale) {AddingPoint = false};

                tmp1 = points.First(p => p.Orientation == PinOrientation.PO_LEFT);
                var pin2 = new LnkPoint(tmp1.X, tmp1.Y, _allign, _scale) {AddingPoint = false};
                _connList[_connList.Count - 1].AddNextDot(pin1.X, pin1.Y, false, false);
                _connList[_connList.Count - 1].AddNextDot(pin2.X, pin2.Y, false, false);
            }
            else if (points.Count > 2)
            {
                var pin = points.FirstOrDefault(p => p.Orientation == PinOrientation.PO_RIGHT);
                var lnkPoints =
                    points.Select(p => p)
                        .Where(p => p.Orientation == PinOrientation.PO_LEFT)
                        .Select(point => new LnkPoint(point.X, point.Y, _allign, _scale) {AddingPoint = false}).ToList();
                Connection edit = new Connection(_allign, _scale, "var" + (_connList.Count + 1));
                edit.AddNextDot(pin.X, pin.Y, false, false);
                // The hub is the point AddNextDot just appended, which is the last entry in the
                // list.
                LnkPoint startDot = edit.LnkPointList[edit.LnkPointList.Count - 1];

                foreach (LnkPoint pt in lnkPoints)
                {
                    // Each link is written into both NearDotsList collections so that neighbours
                    // stay symmetric.
                    startDot.NearDotsList.Add(pt);
                    pt.NearDotsList.Add(startDot);
                    edit.LnkPointList.Add(pt);
                }

                _connList.Add(edit);
            }
        }

        /// <summary>
        /// Функция производящая поиск и удаление связей-дубликатов. Даже если они задублированы не двойку
        /// </summary>
        public void CheckForUnion(XmlTextReader reader)
        {
            // Tries every ordered pair of connections. After one absorbs another, the absorbed one
            // is removed and the whole scan restarts through recursion, so the scan ends only when
            // no pair can merge. When a recursive call returns, the outer loops continue over the
            // shortened list. An index error anywhere shows a generic error message and raises
            // UndoAction so that the caller can roll back.
            try
            {
                for (int i = 0; i < _connList.Count; i++)
                {
                    for (int j = 0; j < _connList.Count; j++)
                    {
                        // Skips pairs that compare equal, which includes i == j.
                        if (_connList[i] == _connList[j]) continue;
                        if (!_connList[i].UnionConnectionIfPossible(_connList[j])) continue;

                        _connList.Remove(_connList[j]);

                        CheckForUnion(reader);
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                MessageBox.Show("При выполнении действия возникла ошибка.");
                UndoAction?.Invoke();
            }
            catch (ArgumentOutOfRangeException)
            {
                MessageBox.Show("При выполнении действия возникла ошибка.");
                UndoAction?.Invoke();
            }
        }

        public void CopyFromXML(XmlTextWriter writer)
        {
            writer.WriteStartElement("ConnList");
            foreach (Connection con in _connList)
            {
                // Only selected connections are written, inside a single ConnList element.
                if (con.IsSelected()) con.ExportToXML(writer);
            }

            writer.WriteEndElement();
        }


        public void PasteFromXML(XmlTextReader reader, int tempSize)
        {
            // Everything is deselected first so that only the pasted connections end up selected.
            foreach (Connection con in _connList)
            {
                con.SetSelected(false);
            }

            // Steps past the current node; the loop then runs until the ConnList end tag or the
            // end of input.
            reader.Read();
            while ((reader.Name != "ConnList" || reader.NodeType != XmlNodeType.EndElement) &&
                   reader.NodeType != XmlNodeType.None)
            {
                if (reader.Name == "Connection")
                {
                    // Pasted connections keep the stored varName with "_copy" appended, and
                    // tempSize is passed through to Connection.PasteFromXML.
                    Connection con = new Connection(_allign, _scale, reader.GetAttribute("varName") + "_copy");
                    con.PasteFromXML(reader, tempSize);
                    con.SetSelected(true);
                    _connList.Add(con);
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Экспортирует список связей в XML
        /// </summary>
        public void ExportToXML(XmlTextWriter writer)
        {
            writer.WriteStartElement("ConnList");
            foreach (Connection con in _connList)
            {
                // Connections with fewer than two points are left out of the export.
                if (con.LnkPointList.Count > 1) con.ExportToXML(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Импортирует список связей из XML
        /// </summary>
        public void ImportFromXML(XmlTextReader reader)
        {
            reader.Read();
            while ((reader.Name != "ConnList" || reader.NodeType != XmlNodeType.EndElement))
            {
                if (reader.Name == "Connection")
                {
                    // Unlike paste, import keeps the stored name, leaves selection unchanged and
                    // removes duplicate points from each connection.
                    Connection con = new Connection(_allign, _scale, reader.GetAttribute("varName"));
                    con.ImportFromXML(reader);
                    con.RemoveDublicatePoint();

                    _connList.Add(con);
                }

                reader.Read();
                // End of input is tested only after each Read, so a file that ends before the
                // ConnList end tag returns here instead of looping.
                if (reader.NodeType == XmlNodeType.None) return;
            }
        }
    }
}
