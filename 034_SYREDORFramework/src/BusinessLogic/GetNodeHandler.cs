/*
 * Delegate shape used to marshal GetNode onto the tree's thread.
 */
using System.Windows.Forms;

namespace SYREDOR.Framework.BusinessLogic
{
    public delegate TreeNode GetNodeHandler(object Tag, TreeNode node);
}
