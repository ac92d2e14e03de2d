using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.DefensesAndProtections.GraphicalMenu
{
    /// <summary>
    /// Элемент библиотеки графического меню: картинка с именем (номером), перетаскиваемая на схему
    /// </summary>
    public class ElementControl : PictureBox
    {
        public Image ElementImage
        {
            get { return this.Image; }
            set
            {
                this.Image = value;
                this.SizeMode = PictureBoxSizeMode.AutoSize;
            }
        }

        public string ElementName { get; set; }
    }
}
