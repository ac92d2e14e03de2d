using SchemeEditorSystem.LineS;

namespace SchemeEditorSystem.BlockS
{
    /// <summary>
    /// Сторона блока, на которой стоит пин: слева входы, справа выходы.
    /// </summary>
    public enum PinOrientation
    {
        PO_LEFT,
        PO_RIGHT
    }

    /// <summary>
    /// Пин блока: точка, к которой подходит связь, с номером (нумерация с 1 по каждой стороне).
    /// </summary>
    public class Pin : LnkPoint
    {
        public Pin(int x, int y, int inpAllign, float inpScale, PinOrientation orientation, int number)
            : base(x, y, inpAllign, inpScale)
        {
            this.Orientation = orientation;
            this.Number = number;
        }

        public PinOrientation Orientation { get; private set; }

        public int Number { get; private set; }

        public void Move(int x, int y)
        {
            this.SetPosition(x, y);
        }
    }
}
