/*
 * Builds and classifies the WinForms tree nodes of a project. It tells node kinds apart by the
 * object in Tag: the string "Проект" for the project root, a Type for a page, a Device for a
 * device, and an INodeView for the deletable check. Device and page nodes take their icon index
 * from the shared Images table, so it must be set before they are created.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Interfaces;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Менеджер дерева
    /// </summary>
    public static partial class NodeManager
    {
        public static ImageIndexHash Images
        {
            get;
            set;
        }
        
        public static bool IsProjectNode(TreeNode node)
        {
            // Matches the tag string that CreateProjectNode sets; any other tag whose ToString
            // gives the same text also counts as a project.
            return node.Tag != null && "Проект" == node.Tag.ToString();
        }
        
        public static bool IsPageNode(TreeNode node)
        {
            return node.Tag is Type;
        }

        public static bool IsDeviceNode(this TreeNode node)
        {
            return node?.Tag is Device;
        }

        public static bool IsDeletable(TreeNode node)
        {
            return node?.Tag is INodeView && ((INodeView)node.Tag).Deletable;
        }

        public static TreeNode CreateNode(string text, int imageIndex, object tag)
        {
            TreeNode node = new TreeNode(text) { ImageIndex = imageIndex, SelectedImageIndex = imageIndex, Tag = tag };
            return node;
        }

        public static bool IsNodesEqual(INodeView view, TreeNode node)
        {
            // Nodes count as equal when text and ClassType both match; a node whose tag is not an
            // INodeView never matches, and node itself must not be null.
            return view != null && node.Tag is INodeView &&
                    view.NodeName == node.Text &&
                    view.ClassType == ((INodeView)node.Tag).ClassType;
        }

        public static TreeNode CreateProjectNode()
        {
            return CreateNode("Новый проект", 0, "Проект");
        }

        public static TreeNode CreateDeviceNode(Device device)
        {
            return CreateNode(DeviceNodeText(device), (int)Images[device.GetType()], device);
        }

        public static List<TreeNode> CreateFormNodes(Type[] formTypes)
        {
            // The array indexer gives one image index per type in the same order, so res[i]
            // belongs to formTypes[i].
            int[] res = Images[formTypes];
            List<TreeNode> listRes = new List<TreeNode>(formTypes.Length);
            int i = 0;
            for (; i < formTypes.Length; i++)
            {
                TreeNode node = CreateFormNode(formTypes[i], res[i]);
                // Forms flagged in FormForceShowHash still get a node built but are left out; the
                // rest are sorted by text using a culture-sensitive String.Compare.
                if (!DllLoader.FormForceShowHash[formTypes[i]])
                    listRes.Add(node);
            }

            listRes.Sort(NodeComparer);
            return listRes;
        }

        public static int NodeComparer(TreeNode n1, TreeNode n2)
        {
            return String.Compare(n1.Text, n2.Text);
        }

        public static TreeNode CreateFormNode(Type formType, int imageInd)
        {
            return CreateNode(DllLoader.FormNameHash[formType], imageInd, formType);
        }
    }
}
