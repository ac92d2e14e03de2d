// The namespace that the discrete-set files name in a using line; none of their types is left in it.
namespace BSBGL
{
}
