using System.Windows.Forms;
using SYREDOR.Devices;

namespace SYREDOR.Framework
{
    /// <summary>
    /// Ручной выбор типа, версии и конфигурации МР, когда их не удалось прочитать из устройства
    /// </summary>
    public class ChoiseDeviceNameAndType : DialogBase
    {
        /// <summary>
        /// Имена устройств, по которым DeviceInfo.GetDeviceType находит тип
        /// </summary>
        private static readonly string[] Names =
        {
            "MR100", "MR300", "MR301", "MR500", "MTZ610.5", "MR550", "MR600", "MR700", "MR730", "MR731", "MR741", "MR750",
            "MR761", "MR761OBR", "MR762", "MR763", "MR771", "MR801", "MR801LDP", "MR801DVG", "MR851", "MR901", "MR902", "MR5", "MPZ-03"
        };

        private readonly ComboBox _name;
        private readonly TextBox _version;
        private readonly TextBox _plant;

        public ChoiseDeviceNameAndType() : base("Выбор устройства")
        {
            _name = AddField("Устройство", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            _name.Items.AddRange(Names);
            _name.SelectedIndex = 0;
            _version = AddField("Версия", new TextBox());
            _plant = AddField("Конфигурация", new TextBox());
        }

        public ChoiseDeviceNameAndType(Device device) : this()
        {
            if (_name.Items.Contains(device.Info.Name))
            {
                _name.SelectedItem = device.Info.Name;
            }
            _version.Text = device.Info.Version;
            _plant.Text = device.Info.Plant;
        }

        /// <summary>
        /// Выбранные имя, версия и конфигурация
        /// </summary>
        public DeviceInfo Info => new DeviceInfo { Name = (string)_name.SelectedItem, Version = _version.Text, Plant = _plant.Text };
    }
}
