using System;
using System.Linq;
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
        private readonly ComboBox _version;
        private readonly TextBox _plant;

        public ChoiseDeviceNameAndType() : base("Выбор устройства")
        {
            _name = AddField("Устройство", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            _name.Items.AddRange(Names);
            _version = AddField("Версия", new ComboBox());
            _name.SelectedIndexChanged += (sender, e) => FillVersions();
            _name.SelectedIndex = 0;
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
        /// Предлагает версии из Versions типов, которые DeviceInfo.GetDeviceType находит для выбранного имени с этой версией
        /// </summary>
        private void FillVersions()
        {
            string name = (string)_name.SelectedItem;
            _version.Items.Clear();
            foreach (Type type in DllLoader.DeviceTypes.Where(t => typeof(IDeviceVersion).IsAssignableFrom(t)))
            {
                _version.Items.AddRange(((IDeviceVersion)Activator.CreateInstance(type)).Versions
                    .Where(v => new DeviceInfo { Name = name, Version = v }.GetDeviceType() == type).ToArray<object>());
            }
            _version.SelectedIndex = _version.Items.Count - 1;
        }

        /// <summary>
        /// Выбранные имя, версия и конфигурация
        /// </summary>
        public DeviceInfo Info => new DeviceInfo { Name = (string)_name.SelectedItem, Version = _version.Text, Plant = _plant.Text };
    }
}
