/*
 * Finds plugin types in the DLLs of the Devices folder plus Device.dll, and keeps static type
 * lists and per-type name, image and force-show tables for nodes, devices and forms. LoadDllData
 * drives the work: ParseTypes classifies every type by reflection and maps forms to devices. Then
 * either GetDataFromDll creates an instance of each node type to read its name and image and
 * SaveCache writes them to cache.xml, or, when the DLL list matches the one recorded in cache.xml,
 * LoadCache reads them back. The cache stores values without type names and pairs them with the
 * parsed type lists by position, so ParseTypes must run before either path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using SYREDOR.Interfaces;
using SYREDOR.MBServer;

namespace SYREDOR.Devices
{
    /// <summary>
    ///     Загрузчик устройств в dll
    /// </summary>
    public class DllLoader
    {
        #region Кэш
        /// <summary>
        ///     Список типов узлов
        /// </summary>
        public static List<Type> NodeTypes { get; } = new List<Type>();

        /// <summary>
        ///     Список типов устройств
        /// </summary>
        public static List<Type> DeviceTypes { get; } = new List<Type>();

        /// <summary>
        ///     Список форм (классов представлений)
        /// </summary>
        public static List<Type> FormTypes { get; } = new List<Type>();

        /// <summary>
        ///     Список типов модулей соединения с устройством
        /// </summary>
        public static List<Type> ConnectModuleTypes { get; } = new List<Type>();

        /// <summary>
        ///     Список типов плагинов обычных
        /// </summary>
        public static List<Type> ModuleTypes { get; } = new List<Type>();

        /// <summary>
        ///     Список иконок устройств
        /// </summary>
        private static Dictionary<Type, Image> _deviceImagesHash = new Dictionary<Type, Image>();

        /// <summary>
        ///     Словарь имён устройств
        /// </summary>
        private static Dictionary<Type, string> _deviceNamesHash = new Dictionary<Type, string>();

        /// <summary>
        ///     Список иконок узлов
        /// </summary>
        private static Dictionary<Type, Image> _nodeImagesHash = new Dictionary<Type, Image>();

        /// <summary>
        ///     Список имён узлов
        /// </summary>
        private static Dictionary<Type, string> _nodeNamesHash = new Dictionary<Type, string>();

        /// <summary>
        ///     Список соответствия типов устройства и формы для них
        /// </summary>
        private static readonly Dictionary<Type, List<Type>> _formTypeHash = new Dictionary<Type, List<Type>>();

        /// <summary>
        /// ForceShow value of each form type, taken from IFormView.ForceShow and cached as
        /// "True"/"False" text.
        /// </summary>
        private static Dictionary<Type, bool> _formForceShowHash = new Dictionary<Type, bool>();

        /// <summary>
        ///     Список иконок форм
        /// </summary>
        private static Dictionary<Type, Image> _formImagesHash = new Dictionary<Type, Image>();

        /// <summary>
        ///     Список имён форм
        /// </summary>
        private static Dictionary<Type, string> _formNamesHash = new Dictionary<Type, string>();
        #endregion Кэш

        /// <summary>
        /// Result of the DLL list check made by the last LoadDllData call.
        /// </summary>
        private static bool _dllListChanged;

        /// <summary>
        /// Loads each DLL in DllNames order and returns the first type with that
        /// namespace-qualified, case-sensitive name, or null when none of them has it.
        /// Assembly.LoadFrom throws for a file that is not a loadable assembly.
        /// </summary>
        public static Type GetType(string typeStr)
        {
            Type type = null;
            foreach (string dllName in DllNames)
            {
                Assembly asm = Assembly.LoadFrom(dllName);

                type = asm.GetType(typeStr);
                if (null != type)
                {
                    break;
                }
            }
            return type;
        }

        /// <summary>
        /// Имена библиотек для парсинга
        /// </summary>
        /// <returns></returns>
        protected static List<string> DllNames => new List<string>(Directory.GetFiles("Devices", "*.dll")) { "Device.dll" };

        /// <summary>
        /// Order matters: ParseTypes fills the type lists first, because both GetDataFromDll and
        /// LoadCache work from them.
        /// </summary>
        public static void LoadDllData()
        {
            ParseTypes();
            // Only file paths are compared, so a DLL replaced under the same name still takes the
            // LoadCache path.
            _dllListChanged = IsDllListChanged();
            if (_dllListChanged)
            {
                GetDataFromDll();
                SaveCache();
            }
            else
            {
                LoadCache();
            }
        }

        /// <summary>
        /// Проверяет, был ли изменён список dll файлов
        /// </summary>
        /// <returns></returns>
        public static bool IsDllListChanged()
        {
            // Without cache.xml the list counts as changed, which forces a full scan and writes a
            // new cache.
            bool result = true;
            XmlDocument doc = new XmlDocument();
            if (File.Exists("cache.xml"))
            {
                List<string> cachedDllNames = new List<string>();
                doc.Load("cache.xml");
                XmlNode node = doc.SelectSingleNode(@"/Cache/Dlls");
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    XmlNode nameNode = node.ChildNodes[i];
                    cachedDllNames.Add(nameNode.InnerText);
                }

                // The comparison is positional, so the same paths in another order count as a
                // change. DllNames lists the Devices folder paths as Directory.GetFiles returns
                // them, with "Device.dll" last.
                result = !IsListEquals(cachedDllNames, DllNames);
            }
            return result;
        }

        /// <summary>
        /// Сравнивает два списка
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        private static bool IsListEquals(List<string> list1, List<string> list2)
        {
            // Compares the counts first, then element by element with ordinal string equality; two
            // empty lists are equal.
            bool result = true;
            if (list1.Count != list2.Count)
            {
                result = false;
            }
            else
            {
                for (int i = 0; i < list1.Count; i++)
                {
                    if (list2[i] != list1[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Each of these getters returns a new list of the dictionary's values in its enumeration
        /// order. SaveCache writes these lists, and LoadCache pairs the i-th entry back with the
        /// i-th type.
        /// </summary>
        public static List<Image> GetFormImages()
        {
            return _formImagesHash.Values.ToList();
        }

        public static List<Image> GetDeviceImages()
        {
            return _deviceImagesHash.Values.ToList();
        }

        public static List<string> GetFormNames()
        {
            return _formNamesHash.Values.ToList();
        }

        public static List<string> GetDeviceNames()
        {
            return _deviceNamesHash.Values.ToList();
        }

        public static List<bool> GetFormForceShow()
        {
            return _formForceShowHash.Values.ToList();
        }

        public static List<Image> GetNodeImages()
        {
            return _nodeImagesHash.Values.ToList();
        }

        public static List<string> GetNodeNames()
        {
            return _nodeNamesHash.Values.ToList();
        }

        /// <summary>
        ///     Загружает данные об устройствах из кэша
        /// </summary>
        public static void LoadCache()
        {
            XmlDocument doc = new XmlDocument();


            // A cache that cannot be read onto the current types is replaced by a fresh scan.
            try
            {
                // Each section must exist: a missing element gives null, the next call throws, and
                // the catch turns that into a rescan.
                doc.Load("cache.xml");
                XmlElement nodesNames = (XmlElement)doc.SelectSingleNode(@"/Cache/Nodes/Names");
                // Entry i of each section is assigned to types[i]. More entries than types throw
                // ArgumentOutOfRangeException and lead to a rescan, while fewer entries leave the
                // later types without a value.
                _nodeNamesHash = NodeHelper<object>.CreateStringHashFromXmlNode(nodesNames, NodeTypes);

                XmlElement nodesImages = (XmlElement)doc.SelectSingleNode(@"/Cache/Nodes/Images");
                // Images are Base64 text decoded by ImageHelper.FromString, so bad data throws and
                // also leads to a rescan.
                _nodeImagesHash = NodeHelper<object>.CreateImageHashFromXmlNode(nodesImages, NodeTypes);

                nodesNames = (XmlElement)doc.SelectSingleNode(@"/Cache/Devices/Names");
                _deviceNamesHash = NodeHelper<object>.CreateStringHashFromXmlNode(nodesNames, DeviceTypes);

                nodesImages = (XmlElement)doc.SelectSingleNode(@"/Cache/Devices/Images");
                _deviceImagesHash = NodeHelper<object>.CreateImageHashFromXmlNode(nodesImages, DeviceTypes);

                nodesNames = (XmlElement)doc.SelectSingleNode(@"/Cache/Forms/Names");
                _formNamesHash = NodeHelper<object>.CreateStringHashFromXmlNode(nodesNames, FormTypes);

                nodesImages = (XmlElement)doc.SelectSingleNode(@"/Cache/Forms/Images");
                _formImagesHash = NodeHelper<object>.CreateImageHashFromXmlNode(nodesImages, FormTypes);

                XmlElement forceShowNode = (XmlElement)doc.SelectSingleNode(@"/Cache/Forms/ForceShows");
                _formForceShowHash = NodeHelper<object>.CreateBoolHashFromXmlNode(forceShowNode, FormTypes);
            }
            catch (Exception)
            {
                // GetDataFromDll clears all seven tables first, so values assigned above before
                // the failure are discarded.
                GetDataFromDll();
                SaveCache();
            }
        }

        /// <summary>
        ///     Сохраняет данные в кэш
        /// </summary>
        public static void SaveCache()
        {
            // The cache is matched to the types by position, so it is written only when every type
            // was cached; otherwise the next start scans the DLLs again.
            if (_nodeNamesHash.Count != NodeTypes.Count || _deviceImagesHash.Count != DeviceTypes.Count || _formForceShowHash.Count != FormTypes.Count)
            {
                // Only the node name, device image and force-show counts are compared. Example:
                // with five node types where one constructor throws, GetDataFromDll stores four
                // node names, the counts differ, and an existing cache.xml stays as it was.
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Cache"));

            // Сохранение текущего списка dll-библиотек
            XmlElement dllNode = doc.CreateElement("Dlls");
            // DllNames rescans the Devices folder on every access, including each step of this
            // loop. The names recorded here are what IsDllListChanged compares on the next start.
            for (int i = 0; i < DllNames.Count; i++)
            {
                XmlElement dllName = doc.CreateElement("Name");
                dllName.InnerText = DllNames[i];
                dllNode.AppendChild(dllName);
            }
            doc.DocumentElement.AppendChild(dllNode);

            // Сохранение узлов
            List<string> names = GetNodeNames();
            List<Image> images = GetNodeImages();
            XmlElement nodeNode = doc.CreateElement("Nodes");
            // Each list becomes one element with a child per value: names keep their ToString
            // text, and images go through ImageHelper.ToString.
            nodeNode.AppendChild(NodeHelper<string>.CreateXmlNodeFromList(doc, names, "Names", "Name"));
            nodeNode.AppendChild(NodeHelper<Image>.CreateXmlNodeFromList(doc, images, "Images", "Image"));

            // Сохранение устройств
            names = GetDeviceNames();
            images = GetDeviceImages();
            XmlElement deviceNode = doc.CreateElement("Devices");
            deviceNode.AppendChild(NodeHelper<string>.CreateXmlNodeFromList(doc, names, "Names", "Name"));
            deviceNode.AppendChild(NodeHelper<Image>.CreateXmlNodeFromList(doc, images, "Images", "Image"));

            // Сохранение форм
            names = GetFormNames();
            images = GetFormImages();
            List<bool> forceShows = GetFormForceShow();
            XmlElement formNode = doc.CreateElement("Forms");
            formNode.AppendChild(NodeHelper<string>.CreateXmlNodeFromList(doc, names, "Names", "Name"));
            formNode.AppendChild(NodeHelper<Image>.CreateXmlNodeFromList(doc, images, "Images", "Image"));
            formNode.AppendChild(NodeHelper<bool>.CreateXmlNodeFromList(doc, forceShows, "ForceShows", "ForceShow"));

            doc.DocumentElement.AppendChild(nodeNode);
            doc.DocumentElement.AppendChild(deviceNode);
            doc.DocumentElement.AppendChild(formNode);

            // Saved relative to the current working directory, as are the reads of cache.xml and
            // the Devices folder.
            doc.Save("cache.xml");
        }

        /// <summary>
        /// These properties return the live dictionaries. LoadCache replaces the fields with new
        /// instances, so a reference taken before it keeps the old contents, while GetDataFromDll
        /// clears and refills the same instances in place.
        /// </summary>
        public static Dictionary<Type, string> FormNameHash => _formNamesHash;

        public static Dictionary<Type, bool> FormForceShowHash => _formForceShowHash;

        public static Dictionary<Type, string> DeviceNameHash
        {
            get { return _deviceNamesHash; }
        }

        public static Dictionary<Type, Image> DeviceImageHash
        {
            get { return _deviceImagesHash; }
        }

        /// <summary>
        /// Проверяет, является ли child наследником от base
        /// </summary>
        /// <param name="childType"></param>
        /// <param name="baseType"></param>
        /// <returns></returns>
        public static bool IsInheritedFrom(Type childType, Type baseType)
        {
            // Walks up BaseType one level per call and compares full names as text, not Type
            // identity. The type itself is not counted: for C : B : Device, C gives B (no match),
            // then B gives Device (true), while Device itself gives false. Object and types with
            // no base type give false.
            bool result;
            if ((childType == typeof(object)) || (null == childType.BaseType))
            {
                result = false;
            }
            else if (childType.BaseType.ToString() == baseType.ToString())
            {
                result = true;
            }
            else
            {
                result = IsInheritedFrom(childType.BaseType, baseType);
            }
            return result;
        }

        /// <summary>
        ///     Проверяет, является ли тип корректным типом устройства
        ///     У устройств должны быть свои поля узлов и модулей, типа INodeView, IConnectionModule ...
        /// </summary>
        /// <param name="curType">
        ///     Тип устройства
        /// </param>
        /// <returns>
        ///     true - если это тип устройства,
        ///     иначе - false
        /// </returns>
        public static bool IsCorrectDeviceType(Type curType)
        {
            // A device type must derive from Device, checked by name, and implement INodeView,
            // checked by identity with IsAssignableFrom, so every device type is also a node type.
            bool result = false;
            if (IsInheritedFrom(curType, typeof(Device)))
            {
                if (typeof(INodeView).IsAssignableFrom(curType))
                {
                    result = true;
                }
            }

            return result;
        }

        public static bool IsCorrectFormType(Type curType)
        {
            // This is an interface check only. A type may be a form, a device and a node at once,
            // and is then listed in each.
            return typeof(IFormView).IsAssignableFrom(curType);
        }

        public static bool IsNodeType(Type curType)
        {
            return typeof(INodeView).IsAssignableFrom(curType);
        }

        /// <summary>
        /// Returns a new array; a device whose DLL holds no forms for it gets an empty array.
        /// </summary>
        public static Type[] GetFormTypes(Type deviceType)
        {
            // Throws KeyNotFoundException for a device type that ParseTypes did not find.
            return _formTypeHash[deviceType].ToArray();
        }

        /// <summary>
        ///     Получает данные из dll
        /// </summary>
        public static void GetDataFromDll()
        {
            // All seven tables are emptied first so that a rescan holds only the current types.
            _deviceNamesHash.Clear();
            _deviceImagesHash.Clear();
            _formForceShowHash.Clear();
            _formImagesHash.Clear();
            _formNamesHash.Clear();
            _nodeImagesHash.Clear();
            _nodeNamesHash.Clear();
            foreach (Type type in NodeTypes)
            {
                try
                {
                    // Needs a public parameterless constructor. The cast to INodeView holds
                    // because ParseTypes admitted only INodeView types into NodeTypes.
                    var instance = Activator.CreateInstance(type);
                    var nodeView = (INodeView)instance;

                    _nodeImagesHash.Add(type, nodeView.NodeImage);
                    _nodeNamesHash.Add(type, nodeView.NodeName);

                    // Devices and forms reuse the instance just created, so a device gets the same
                    // name and image as its node entry.
                    if (IsCorrectDeviceType(type))
                    {
                        _deviceNamesHash.Add(type, nodeView.NodeName);
                        _deviceImagesHash.Add(type, nodeView.NodeImage);
                    }

                    if (IsCorrectFormType(type))
                    {
                        var formView = (IFormView)instance;
                        _formNamesHash.Add(type, formView.NodeName);
                        _formImagesHash.Add(type, formView.NodeImage);
                        _formForceShowHash.Add(type, formView.ForceShow);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including a duplicate key, is shown in a message box and the
                    // loop goes on. That type's rows are then missing, so SaveCache's count check
                    // can fail.
                    System.Windows.Forms.MessageBox.Show(
                        "Невозможно закэшировать тип " + type.FullName + ". Обратитесь к разработчикам" +
                        Environment.NewLine + e.Message, "Ошибка");
                }
            }
        }

        /// <summary>
        ///     Парсит названия типов в Dll
        /// </summary>
        public static void ParseTypes()
        {
            // Takes one snapshot of the DLL list so the whole scan works on a single directory
            // listing.
            var arrayOfDllName = DllNames.ToArray();

            DeviceTypes.Clear();
            FormTypes.Clear();
            ModuleTypes.Clear();
            ConnectModuleTypes.Clear();
            foreach (string dllName in arrayOfDllName)
            {
                // LoadFrom sits outside the try, so a DLL that cannot be loaded ends the scan with
                // its exception.
                Assembly asm = Assembly.LoadFrom(dllName);

                try
                {
                    // GetTypes throws ReflectionTypeLoadException when some type of the DLL cannot
                    // be loaded. The catch below then skips the whole DLL, so none of its types
                    // are listed and the scan moves on.
                    Type[] asmTypes = asm.GetTypes();
                    List<Type> formsList = new List<Type>(asmTypes.Length);
                    List<Type> devTypes = new List<Type>();
                    foreach (Type curType in asmTypes)
                    {
                        // A type may pass several checks and is then added to each list.
                        if (IsCorrectDeviceType(curType))
                        {
                            DeviceTypes.Add(curType);
                            devTypes.Add(curType);
                        }
                        if (IsCorrectFormType(curType))
                        {
                            FormTypes.Add(curType);
                            formsList.Add(curType);
                        }
                        if (IsNodeType(curType))
                        {
                            NodeTypes.Add(curType);
                        }
                    }
                    // Each form goes to the device whose namespace holds it most closely, or to the
                    // last device of the DLL when no device namespace holds it.
                    foreach (Type devType in devTypes)
                    {
                        // Namespaces are compared with a trailing dot, so "X.Dev" holds "X.Dev.Ui"
                        // but not "X.Devices". Example: with devices in "X.Dev" and "X.Dev.Sub", a
                        // form in "X.Dev.Sub.Ui" goes to the second, one in "X.Dev.Ui" to the
                        // first, and one in "Y" to whichever device came last. Forms are matched
                        // only with devices of the same DLL, and a DLL without devices adds no
                        // entries.
                        _formTypeHash.Add(devType, formsList.FindAll(f => (devTypes.Where(d => (f.Namespace + ".").StartsWith(d.Namespace + ".")).OrderBy(d => d.Namespace.Length).LastOrDefault() ?? devTypes.Last()) == devType));
                    }

                }
                catch (ArgumentException)
                {
                    // Any ArgumentException in the block, such as adding a device type that is
                    // already a key of _formTypeHash, stops the scan with the DLL's path attached.
                    throw new TypeNotUniqueException("Конфликт имен типов", dllName);
                }
                catch (ReflectionTypeLoadException ex)
                {
                    var loFex = ex.LoaderExceptions;
                }
            }
        }

        #region Вспомогательные классы

        /// <summary>
        /// Символ-картинка
        /// </summary>
        public class ImageHelper
        {
            /// <summary>
            /// FormatException is thrown for invalid Base64, and Image.FromStream throws
            /// ArgumentException for bytes that are not an image. The stream is left open because
            /// GDI+ needs it for the image's lifetime.
            /// </summary>
            public static Image FromString(string imgString)
            {
                byte[] data = Convert.FromBase64String(imgString);
                MemoryStream stream = new MemoryStream(data);
                Image image = Image.FromStream(stream);
                return image;
            }

            public static string ToString(Image img)
            {
                // Takes the byte array that the Image's own serialization stores under "Data" and
                // returns it as Base64, the form that FromString decodes.
                System.Runtime.Serialization.SerializationInfo info = new System.Runtime.Serialization.SerializationInfo(img.GetType(), new System.Runtime.Serialization.FormatterConverter());
                ((System.Runtime.Serialization.ISerializable)img).GetObjectData(info, new System.Runtime.Serialization.StreamingContext());
                byte[] imgBuf = (byte[])info.GetValue("Data", typeof(byte[]));

                string str = Convert.ToBase64String(imgBuf);
                return str;
            }
        }

        /// <summary>
        /// Вспомогательный класс для четкого разграничения типов
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private class NodeHelper<T>
        {
            /// <summary>
            /// Заполняет узел XmlNode из списка, с помощью XmlDocument
            /// </summary>
            /// <param name="doc"></param>
            /// <param name="list"></param>
            /// <param name="rootName"></param>
            /// <param name="nodesName"></param>
            /// <returns></returns>
            public static XmlElement CreateXmlNodeFromList(XmlDocument doc, List<T> list, string rootName, string nodesName)
            {
                // The element is created in doc but not attached, so the caller appends it. Each
                // item is checked at run time: Image items become Base64 text and others their
                // ToString, so a bool list gives "True"/"False" for bool.Parse in LoadCache.
                XmlElement root = doc.CreateElement(rootName);
                foreach (T s in list)
                {
                    XmlElement node = doc.CreateElement(nodesName);
                    node.InnerText = s is Image ? ImageHelper.ToString(s as Image) : s.ToString();
                    root.AppendChild(node);
                }

                return root;
            }

            /// <summary>
            /// Заполняет список из узла XmlNode
            /// </summary>
            /// <param name="node"></param>
            /// <param name="types"></param>
            public static Dictionary<Type, string> CreateStringHashFromXmlNode(XmlElement node, List<Type> types)
            {
                // Pairs the i-th child with types[i], and the capacity is only a size hint. Names
                // are not checked against the types, so a cache written for another type order
                // assigns names to the wrong types.
                Dictionary<Type, string> dict = new Dictionary<Type, string>(types.Count);
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    XmlNode childNode = node.ChildNodes[i];
                    dict.Add(types[i], childNode.InnerText);
                }

                return dict;
            }

            /// <summary>
            /// Заполняет список из узла XmlNode
            /// </summary>
            /// <param name="node"></param>
            /// <param name="types"></param>
            public static Dictionary<Type, Image> CreateImageHashFromXmlNode(XmlElement node, List<Type> types)
            {
                // Uses the same positional pairing; each child is decoded by
                // ImageHelper.FromString, and any decode failure propagates to LoadCache's catch.
                Dictionary<Type, Image> dict = new Dictionary<Type, Image>(types.Count);
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {

                    XmlNode childNode = node.ChildNodes[i];
                    dict.Add(types[i], ImageHelper.FromString(childNode.InnerText));
                }

                return dict;
            }

            public static Dictionary<Type, bool> CreateBoolHashFromXmlNode(XmlElement node, List<Type> types)
            {
                // bool.Parse accepts "True"/"False" in any letter case and throws FormatException
                // on other text.
                Dictionary<Type, bool> dict = new Dictionary<Type, bool>(types.Count);
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {

                    XmlNode childNode = node.ChildNodes[i];
                    dict.Add(types[i], bool.Parse(childNode.InnerText));
                }

                return dict;
            }
        }
        #endregion Вспомогательные классы
    }
}
