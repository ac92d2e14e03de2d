/*
 * Read-only node descriptions that form a tree through ChildNodes, each exposing its type, image,
 * name and flags; IFormView adds a form type for the node.
 */
using System.ComponentModel;
using System.Drawing;

namespace SYREDOR.Interfaces
{
    public interface IFormView : INodeView
    {
        [Browsable(false)]
        System.Type FormDevice { get; }
        bool Multishow { get; }
    }

    public interface INodeView
    {
        System.Type ClassType { get; }
        bool ForceShow { get; }
        System.Drawing.Image NodeImage { get; }
        string NodeName { get; }
        INodeView[] ChildNodes { get; }
        bool Deletable { get; }
    }
}
