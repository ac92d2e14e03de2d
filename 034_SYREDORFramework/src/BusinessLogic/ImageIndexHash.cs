using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Индексы картинок узлов дерева: тип устройства или формы -> индекс в списке картинок дерева
    /// </summary>
    public class ImageIndexHash
    {
        private readonly Dictionary<Type, int> _indexes = new Dictionary<Type, int>();
        private readonly ImageList _images;

        public ImageIndexHash(ImageList images)
        {
            _images = images;
        }

        /// <summary>
        /// Добавляет картинку типа в список дерева; тип без картинки получает картинку проекта (0)
        /// </summary>
        public void Add(Type type, Image image)
        {
            if (image != null)
            {
                _images.Images.Add(image);
            }
            _indexes[type] = image == null ? 0 : _images.Images.Count - 1;
        }

        public int this[Type type] => _indexes[type];

        public int[] this[Type[] types] => types.Select(t => _indexes[t]).ToArray();
    }
}
