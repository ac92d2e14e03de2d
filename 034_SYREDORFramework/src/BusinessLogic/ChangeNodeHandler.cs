/*
 * Delegate shape used to marshal ChangeNode onto the tree's thread.
 */
using System.Windows.Forms;

namespace SYREDOR.Framework.BusinessLogic
{
    public delegate TreeNode ChangeNodeHandler(object Tag, TreeNode node, TreeNode[] formNodes);
}
