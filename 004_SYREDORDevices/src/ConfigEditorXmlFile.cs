namespace SYREDOR.ConfigEditor.XmlFile
{
    // DeviceInfo.cs imports this namespace; nothing from it is used in the first commit.
    internal static class XmlFileNamespace
    {
    }
}
