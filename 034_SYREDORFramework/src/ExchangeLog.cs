using System;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.Framework
{
    /// <summary>
    /// Список сообщений главного окна: обмены устройств (успешные и ошибочные - по настройкам)
    /// </summary>
    public class ExchangeLog : ListBox
    {
        /// <summary>
        /// Подписывает список на обмены устройства
        /// </summary>
        public void AddDevice(Device device)
        {
            device.MB.OkExchange += (sender, query) =>
            {
                if (Framework.MainWindow?.ShowOk == true)
                    AddMessage($"№{device.DeviceNumber} {(device as INodeView)?.NodeName}: {query.name} - успешно");
            };
            device.MB.FailExchange += (sender, query, err) =>
            {
                if (Framework.MainWindow?.ShowFail == true)
                    AddMessage($"№{device.DeviceNumber} {(device as INodeView)?.NodeName}: {query.name} - {err}");
            };
        }

        /// <summary>
        /// Добавляет строку с любого потока (без ожидания потока окна)
        /// </summary>
        public void AddMessage(string msg)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new AddMsgHandler(AddMessageImpl), $"{DateTime.Now:HH:mm:ss} {msg}");
            }
        }

        private void AddMessageImpl(string msg)
        {
            this.Items.Add(msg);
            this.TopIndex = this.Items.Count - 1;
        }
    }
}
