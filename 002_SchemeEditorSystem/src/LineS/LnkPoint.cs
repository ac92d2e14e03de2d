using System.Collections.Generic;
using System.Drawing;

namespace SchemeEditorSystem.LineS
{
    /// <summary>
    /// Точка связи в координатах листа (масштаб 1), выровненная по сетке, со списком соседних точек:
    /// отрезки связи идут между соседями.
    /// </summary>
    public class LnkPoint
    {
        protected int allign;
        protected float scale;

        public LnkPoint(int x, int y, int inpAllign, float inpScale)
        {
            this.allign = inpAllign;
            this.scale = inpScale;
            this.NearDotsList = new List<LnkPoint>();
            this.SetPosition(x, y);
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        /// <summary>
        /// Точка поставлена пользователем (а не вычислена при прокладке связи).
        /// </summary>
        public bool AddingPoint { get; set; }

        public bool Selected { get; set; }

        public List<LnkPoint> NearDotsList { get; private set; }

        public void SetScale(float inpScale)
        {
            this.scale = inpScale;
        }

        /// <summary>
        /// Ставит точку в ближайший узел сетки.
        /// </summary>
        public void SetPosition(int x, int y)
        {
            this.X = this.Snap(x);
            this.Y = this.Snap(y);
        }

        protected int Snap(int value)
        {
            return this.allign <= 0 ? value : (int)(this.allign * System.Math.Round((double)value / this.allign));
        }

        public void AddNearDot(LnkPoint point)
        {
            if (point != this && !this.NearDotsList.Contains(point))
            {
                this.NearDotsList.Add(point);
            }
        }

        public bool IsAt(int x, int y)
        {
            return this.X == x && this.Y == y;
        }

        public Point ToScreen()
        {
            return new Point((int)(this.X * this.scale), (int)(this.Y * this.scale));
        }
    }
}
