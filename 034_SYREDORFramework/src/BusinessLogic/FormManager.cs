using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Interfaces;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Менеджер окон-страниц устройств
    /// </summary>
    public static class FormManager
    {
        /// <summary>
        /// Открытые окна: устройство (null для страниц без устройства), тип страницы, окно
        /// </summary>
        private static readonly List<Tuple<Device, Type, Form>> _forms = new List<Tuple<Device, Type, Form>>();

        /// <summary>
        /// Запомненные границы окон по устройству и типу страницы
        /// </summary>
        private static readonly Dictionary<Tuple<Device, Type>, Rectangle> _bounds = new Dictionary<Tuple<Device, Type>, Rectangle>();

        /// <summary>
        /// Окно родитель (MDI-контейнер), null - окна верхнего уровня
        /// </summary>
        public static Form MdiParent { get; set; }

        public static Form GetForm(Type formType)
        {
            return GetForm(null, formType);
        }

        public static Form GetForm(Device device, Type formType)
        {
            return _forms.FirstOrDefault(f => f.Item1 == device && f.Item2 == formType)?.Item3;
        }

        /// <summary>
        /// Запоминает границы окна страницы устройства, с которыми оно будет открыто
        /// </summary>
        public static void Add(Device device, Type formType, Point location, Size size)
        {
            _bounds[Tuple.Create(device, formType)] = new Rectangle(location, size);
        }

        /// <summary>
        /// Открывает страницу formType устройства device; если страница уже открыта и не Multishow - активирует её
        /// </summary>
        public static Form Show(Device device, Type formType)
        {
            Form form = GetForm(device, formType);
            if (form != null && !((form as IFormView)?.Multishow ?? false))
            {
                form.Activate();
                return form;
            }

            form = (Form)(device == null ? Activator.CreateInstance(formType) : Activator.CreateInstance(formType, device));
            var key = Tuple.Create(device, formType);
            if (_bounds.TryGetValue(key, out Rectangle bounds))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = bounds.Location;
                form.Size = bounds.Size;
            }
            var entry = Tuple.Create(device, formType, form);
            _forms.Add(entry);
            form.FormClosed += (sender, e) =>
            {
                _bounds[key] = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                _forms.Remove(entry);
            };
            if (MdiParent != null)
            {
                form.MdiParent = MdiParent;
            }
            form.Show();
            return form;
        }

        /// <summary>
        /// Закрывает все окна устройства
        /// </summary>
        public static void Close(Device device)
        {
            foreach (Form form in _forms.Where(f => f.Item1 == device).Select(f => f.Item3).ToList())
            {
                form.Close();
            }
        }
    }
}
