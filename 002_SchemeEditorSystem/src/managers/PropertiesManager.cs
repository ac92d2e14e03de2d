/*
 * Maps a block's propType string to one shared PropForm instance and opens that form for a given
 * descriptor. Both constructors register the same eleven type keys. They differ only in whether
 * the two in/out forms receive the device type name or the Device object. Each form is created
 * once and reused, so a form that is visible or disposed is not opened again.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SchemeEditorSystem;
using SchemeEditorSystem.BlockS;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.ResourceLibs.PropForms;
using SYREDOR.Devices;

namespace SchemeEditorSystem.managers
{
    /// <summary>
    /// Класс, управляющий окнами свойств для различных блоков
    /// </summary>
    public class PropertiesManager
    {
        /// <summary>
        /// Holds the form most recently looked up by an open call.
        /// </summary>
        private PropForm _propWindow;
        private string _deviceName = string.Empty;
        private Dictionary<string, PropForm> propertiesList;

        public PropertiesManager(string device)
        {
            propertiesList = new Dictionary<string, PropForm>();
            _deviceName = device;
            InitForms();
        }

        /// <summary>
        /// Takes the device type name from the Device object and also passes the object itself to
        /// the in/out forms.
        /// </summary>
        public PropertiesManager(Device deviceObj)
        {
            propertiesList = new Dictionary<string, PropForm>();
            _deviceName = deviceObj.DeviceType;
            InitForms(deviceObj);
        }

        private void InitForms()
        {
            AddPropertyForm("MoreLes", new MoreLesProps());
            AddPropertyForm("MulDiv", new MulDivProps());
            AddPropertyForm("MultInp2Out", new SimpleProps());
            AddPropertyForm("TimeInverseInOut", new TimerProps());
            AddPropertyForm("Fixed", new FixedProps());
            AddPropertyForm("InOutElements", new InOutProps(_deviceName));
            AddPropertyForm("InOut16Elements", new InOut16Props(_deviceName));
            AddPropertyForm("TextBlock", new TextProps());
            AddPropertyForm("MS", new MsProps());
            AddPropertyForm("MS16", new MS16Props());
            AddPropertyForm("D", new DProps());
        }

        private void InitForms(SYREDOR.Devices.Device deviceObj)
        {
            AddPropertyForm("MoreLes", new MoreLesProps());
            AddPropertyForm("MulDiv", new MulDivProps());
            AddPropertyForm("MultInp2Out", new SimpleProps());
            AddPropertyForm("TimeInverseInOut", new TimerProps());
            AddPropertyForm("Fixed", new FixedProps());
            AddPropertyForm("InOutElements", new InOutProps(deviceObj));
            AddPropertyForm("InOut16Elements", new InOut16Props(deviceObj));
            AddPropertyForm("TextBlock", new TextProps());
            AddPropertyForm("MS", new MsProps());
            AddPropertyForm("MS16", new MS16Props());
            AddPropertyForm("D", new DProps());
        }

        public void AddPropertyForm(string objType, PropForm editForm)
        {
            // Dictionary.Add throws on a duplicate key, so registering an already known type
            // fails.
            propertiesList.Add(objType, editForm);
        }

        /// <summary>
        /// Если есть форма свойств для данного объекта, то откроем ее
        /// </summary>
        /// <returns>
        /// True - Открылась(Активна), false - окно заблокировано и его нельзя сделать активным
        /// </returns>
        public bool OpenPropertyForm(BlockDesc inpDesc)
        {
            // Returns true after the modal dialog closes, whatever button was pressed; it returns
            // false for an unknown type or a form that is disposed or already visible.
            if (propertiesList.ContainsKey(inpDesc.propType))
            {
                _propWindow = propertiesList[inpDesc.propType];
                
                if (!_propWindow.IsDisposed && !_propWindow.Visible)
                {
                    _propWindow.OpenWithDesc(inpDesc);
                    return true;
                }
            }
            return false;
        }

        public bool OpenPropertyFormWithAnswer(BlockDesc inpDesc)
        {
            // Performs the same lookup and checks as OpenPropertyForm, but returns the form's OK
            // result.
            if (propertiesList.ContainsKey(inpDesc.propType))
            {
                _propWindow = propertiesList[inpDesc.propType];
                if (_propWindow.IsDisposed || _propWindow.Visible) return false;

                return _propWindow.Open(inpDesc);
            }

            return false;
        }

        public PropForm GetPropForm(BlockDesc desc)
        {
            // Returns null for an unknown type; otherwise it binds desc to the form without
            // showing it.
            PropForm tmp = null;
            if (propertiesList.ContainsKey(desc.propType))
            {
                tmp = propertiesList[desc.propType];
                tmp.SetPropDesc(desc);
            }

            return tmp;
        }
    }
}
