// Small replacement of the outside library Crownwood.Magic (docking, tabs and menus), written on plain
// WinForms from the members this program calls.
namespace Crownwood.Magic.Common
{
    /// <summary>
    /// Look of the controls. Only kept by the controls; plain WinForms draws both the same way.
    /// </summary>
    public enum VisualStyle
    {
        IDE,
        Plain
    }
}
