using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.DeviceConnectionForm;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using Unicon.Common.Connection;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Создание устройств: диалог подключения, связь Modbus, подписка на события устройства
    /// </summary>
    public static class DeviceManager
    {
        /// <summary>
        /// Номера последовательных портов, предлагаемые диалогом подключения
        /// </summary>
        public static List<int> PortNumbers { get; private set; } = new List<int>();

        /// <summary>
        /// Заполняет список портов по последовательным портам компьютера (COM3 -> 3, /dev/ttyS0 -> 0)
        /// </summary>
        public static void ModbusInit()
        {
            PortNumbers = SerialPort.GetPortNames()
                .Select(name => Regex.Match(name, @"\d+$"))
                .Where(m => m.Success)
                .Select(m => int.Parse(m.Value))
                .Distinct()
                .OrderBy(n => n)
                .ToList();
        }

        /// <summary>
        /// Диалог подключения; null, если нажата "Отмена"
        /// </summary>
        private static DeviceDlgInfo ShowConnectionDlg(string deviceName)
        {
            ModbusInit();
            DeviceConnectionForm form = new DeviceConnectionForm(deviceName, PortNumbers, new List<int>(256), true, 1);
            DeviceDlgInfo dlg = form.ShowDialog(new DeviceDlgInfo());
            return dlg != null && dlg.IsOkPressed ? dlg : null;
        }

        /// <summary>
        /// Диалог номера устройства для автоматического определения типа МР; null при отмене
        /// </summary>
        public static DeviceDlgInfo ShowDeviceNumberDlg()
        {
            return ShowConnectionDlg("Микропроцессорные реле МР");
        }

        /// <summary>
        /// Создаёт устройство типа deviceType через диалог подключения; null при отмене. Пункт меню
        /// устройства, которого нет среди загруженных (его Tag пуст), не добавляет ничего.
        /// </summary>
        public static Device CreateDevice(Type deviceType)
        {
            if (deviceType == null)
                throw new InvalidOperationException("Устройство не добавлено: его модуль не найден в папке Devices");
            DllLoader.DeviceNameHash.TryGetValue(deviceType, out string name);
            DeviceDlgInfo dlg = ShowConnectionDlg(name);
            if (dlg == null)
                return null;
            return CreateDeviceMR(deviceType, dlg, CreateModbus(dlg));
        }

        /// <summary>
        /// Создаёт устройство без типа, через которое читается версия для определения типа МР
        /// </summary>
        public static Device CreateDevice(DeviceDlgInfo deviceDlgInfo)
        {
            return Init(new Device(CreateModbus(deviceDlgInfo)), deviceDlgInfo);
        }

        /// <summary>
        /// Создаёт устройство типа type на готовой связи mb
        /// </summary>
        public static Device CreateDeviceMR(Type type, DeviceDlgInfo deviceDlgInfo, Modbus mb)
        {
            return Init((Device)Activator.CreateInstance(type, mb), deviceDlgInfo);
        }

        private static Device Init(Device device, DeviceDlgInfo deviceDlgInfo)
        {
            device.DeviceDlgInfo = deviceDlgInfo;
            device.DeviceNumber = deviceDlgInfo.DeviceNumber;
            // Connected only in connection mode and when the port is open or the socket connected (a closed link keeps NetworkEnabled).
            device.IsConnect = deviceDlgInfo.IsConnectionMode && (device.MB.NetworkEnabled ? device.MB.Socket != null : !device.MB.IsPortInvalid);
            device._portOk += TreeManager.OnPortLoadOk;
            return device;
        }

        /// <summary>
        /// Связь по параметрам диалога: порт RTU, Modbus TCP или RTU поверх TCP; без режима подключения - порт 0
        /// </summary>
        private static Modbus CreateModbus(DeviceDlgInfo dlg)
        {
            if (!dlg.IsConnectionMode)
                return new Modbus();
            if (dlg.ModbusType == ModbusType.ModbusRtu)
                return new Modbus(RtuConnectionResolver.CreateRtuConnectionByPortNum(dlg.PortNumber));

            Modbus mb = new Modbus();
            TcpConnection tcp = new TcpConnection(dlg.Ip, dlg.TcpPort, dlg.ReceiveTimeout);
            tcp.SocketConnection();
            while (!tcp.Complite)
            {
                Application.DoEvents();
            }
            if (tcp.Socket == null)
            {
                MessageBox.Show("Отсутствует устройство в сети", "Статус связи", MessageBoxButtons.OK);
                return mb;
            }
            mb.SetNetworkConnection(tcp.Socket, dlg.ModbusType);
            return mb;
        }

        /// <summary>
        /// Обработчик смены номера устройства: обновляет подпись его узла
        /// </summary>
        public static void OnDeviceNumberChanged(object sender, byte oldNumber, byte newNumber)
        {
            Device device = (Device)sender;
            if (TreeManager.Tree == null || !TreeManager.Tree.IsHandleCreated)
                return;
            TreeManager.ReplaceText(TreeManager.GetDeviceNode(device), device);
        }
    }
}
