using System;
using System.Windows.Forms;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Данные события смены активного узла
    /// </summary>
    public class ActiveNodeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Новый активный узел (null, если выделение снято)
        /// </summary>
        public TreeNode Node { get; }

        public ActiveNodeChangedEventArgs(TreeNode node)
        {
            this.Node = node;
        }
    }
}
