using SYREDOR.Devices.Structures;

namespace SYREDOR.ITKZ_V6.Structures
{
    /// <summary>
    /// ConfigurationStruct's Layout(13) block, "Количество дискрет". The first commit names it only as that
    /// field's type and shows none of its words, so it holds no members: nothing calls any.
    /// </summary>
    public class Settings : StructBase
    {
    }
}
