/*
 * Declares an event through which implementers report changes to a node's text.
 */
namespace SYREDOR.Interfaces
{
    public delegate void CustomNodeTextHandler(object sender, CustomNodeTextEventArgs e);

    public interface ICustomizeNode
    {
        event CustomNodeTextHandler CustomNodeTextChanged;
    }
}
