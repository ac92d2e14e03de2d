using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Обработчик события замены картинки устройства
    /// </summary>
    /// <param name="node">Нода дерева</param>
    /// <param name="newImage">Новое изображение</param>
    /// <param name="oldImage">Старое изображение</param>
    public delegate void ReplaceImageHandler(TreeNode node, Image newImage, Image oldImage);
}
