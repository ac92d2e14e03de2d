// InOutProps.cs names these two namespaces in using lines only and uses no type from them; no file of
// the first commit declares them. They belong with SYREDOR.Devices (004) and are declared here empty
// so that the using lines resolve.
namespace SYREDOR.Devices.DevicesTypes.DZHModfications.MR901Modifications
{
}

namespace SYREDOR.Devices.DevicesTypes.DZHModfications.MR902Modifications
{
}
