// Stand-in for the outside library Unicon.Common (no registry serves it): the plain event delegate the
// devices raise.
namespace Unicon.Common.Connection
{
    public delegate void Handler(object sender);
}
