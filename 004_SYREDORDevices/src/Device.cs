/*
 * Represents one device reached over a Modbus link. It builds read and write queries against fixed
 * register windows (slot objects), queues them on its Modbus instance, and reacts when each
 * exchange completes. Completion arrives through mb_CompleteExchange, which the MB setter
 * subscribes. That handler keeps IsConnect in step with query failures, copies reply words into
 * the matching slot for the version, port and graphic-panel queries, and raises the paired ok/fail
 * events for the version and port queries. Query names carry the device number, so replies are
 * matched by exact name. The device also writes itself to and reads itself from XML, and builds a
 * TCP or RTU data provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using Unicon.Common;
using Unicon.Common.Configuration;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Exceptions;
using Unicon.Common.Connection.Queries;
using Unicon.Common.DependencyInjection;
using Unicon.Common.Interfaces;

namespace SYREDOR.Devices;

public class Device : INodeSerializable, IDisposable, IDeviceInfo
{
    private string _caption = string.Empty;

    private DeviceInfo _info = new DeviceInfo();

    private DeviceDlgInfo _dlgInfo;

    /// <summary>
    /// Register window read by both version loads; 1296 - 1280 gives 16 words. InitVersion parses
    /// its Value after a load.
    /// </summary>
    public slot _infoSlot = new slot(1280, 1296);

    /// <summary>
    /// Port window, also 16 words, filled by LoadPort and parsed by InitPort.
    /// </summary>
    private slot _portSlot = new slot(1488, 1504);

    /// <summary>
    /// One-word window for the graphic-panel read; InitGE replaces it with a different one-word
    /// window for one group of device names.
    /// </summary>
    public slot _graphicSlot = new slot(64529, 64530);

    private byte _deviceNumber;

    protected Modbus mb;

    /// <summary>
    /// Zero by default; used as raiseSpan for one-shot queries and as the fallback span in the
    /// SaveSlot variants.
    /// </summary>
    public TimeSpan DefaultTimeSpan { get; set; } = new TimeSpan(0, 0, 0, 0, 0);

    public static bool AutoloadConfig { get; set; } = true;

    public static bool IsEnableSignatures { get; set; } = false;

    public DeviceDlgInfo DeviceDlgInfo
    {
        get
        {
            return _dlgInfo;
        }
        set
        {
            // The change event fires only when a previous value existed, the mode really changed
            // and an RTU connection is set. Value must be non-null whenever a previous value
            // exists, because its IsConnectionMode is read. The first assignment just stores.
            if (_dlgInfo != null && _dlgInfo.IsConnectionMode != value.IsConnectionMode)
            {
                _dlgInfo = value;
                if (ConnectionModeChanged != null && MB.RtuConnection != null)
                {
                    ConnectionModeChanged();
                }
            }
            else
            {
                _dlgInfo = value;
            }
        }
    }

    public string Caption
    {
        get
        {
            return _caption;
        }
        set
        {
            // Null is mapped to an empty string, so the property never returns null.
            _caption = ((string.IsNullOrEmpty(value) ? string.Empty : value));
        }
    }

    [Description("Адрес устройства по Modbus")]
    [Category("Общие")]
    [DisplayName("Адрес")]
    public virtual byte DeviceNumber
    {
        get
        {
            return _deviceNumber;
        }
        set
        {
            // The old number is captured first so handlers get both values; the event fires on
            // every set, even when unchanged. Query names embed the number at queue time and are
            // compared at completion, so changing it while queries are pending stops their replies
            // from matching.
            byte oldDeviceNumber = _deviceNumber;
            _deviceNumber = value;
            DeviceNumberChanged?.Invoke(this, oldDeviceNumber, _deviceNumber);
        }
    }

    [Browsable(false)]
    public DeviceInfo Info
    {
        get
        {
            return _info;
        }
        set
        {
            _info = value;
        }
    }

    [XmlIgnore]
    [TypeConverter(typeof(RussianExpandableObjectConverter))]
    [DisplayName("Протокол")]
    [Description("Параметры протокола Мр-сеть")]
    [Category("Общие")]
    public virtual Modbus MB
    {
        get
        {
            return mb;
        }
        set
        {
            try
            {
                mb = value;
            }
            catch (InvalidPortException ex)
            {
                throw ex;
            }

            // Each assignment adds the handler to the new instance; a previous instance keeps its
            // subscription, and assigning the same instance twice subscribes twice.
            if (mb != null)
            {
                mb.CompleteExchange += mb_CompleteExchange;
            }
        }
    }

    [Description("Номер порта")]
    [Category("Общие")]
    [DisplayName("Порт")]
    public int PortNum
    {
        get
        {
            return MB.RtuConnection.PortNum;
        }
        set
        {
            // The old number is read before the connection is replaced so the event can report
            // both; the old connection is closed only when MB reports the port as valid.
            int oldPort = MB.RtuConnection.PortNum;
            if (!MB.IsPortInvalid)
            {
                MB.RtuConnection.Close();
            }

            // The new port reported in the event is read back from the resolved connection rather
            // than taken from value.
            MB.RtuConnection = RtuConnectionResolver.CreateRtuConnectionByPortNum(value);
            int newPort = MB.RtuConnection.PortNum;
            PortNumberChangedEventArgs e = new PortNumberChangedEventArgs(oldPort, newPort);
            PortNumberChanged?.Invoke(this, e);
        }
    }

    public bool GraphicEditorReadSuccess { get; set; }

    /// <summary>
    /// Reads mb directly, so it throws if no Modbus has been assigned.
    /// </summary>
    [Browsable(false)]
    public bool IsActive => mb.IsActive;

    [XmlIgnore]
    [Browsable(false)]
    public bool HaveVersion { get; set; }

    public bool IsConnect { get; set; }

    public event DeviceNumberChangedHandler DeviceNumberChanged;

    public event PortNumberChangedHandler PortNumberChanged;

    public event Action ConnectionModeChanged;

    public static event Action SignaturesStateChanged;

    /// <summary>
    /// Paired handlers raised from mb_CompleteExchange: the version, version-on-task and port
    /// replies each route to their own ok/fail pair.
    /// </summary>
    public event Handler _versionOk;

    public event Handler _versionFail;

    public event Handler _versionTaskOk;

    public event Handler _versionTaskFail;

    public event Handler _portOk;

    public event Handler _portFail;

    public event Action<Device> DeviceConnectStateChanged;

    public Device()
    {
    }

    public Device(Modbus mb)
    {
        MB = mb;
        _deviceNumber = 0;
    }

    public void SetStartConnectionState(bool connectionMode)
    {
        // With a nonzero ModbusType and networking disabled the stored state is the inverse of
        // connectionMode; in every other case it copies it.
        if ((int)MB.ModbusType != 0 && !MB.NetworkEnabled)
        {
            IsConnect = !connectionMode;
        }
        else
        {
            IsConnect = connectionMode;
        }
    }

    public static void SetAutiloadSetpoint(bool value)
    {
        AutoloadConfig=value;
    }

    public static void SetEnableSignatures(bool value)
    {
        // The flag is static, so it applies to every device, and subscribers to the static event
        // are notified once.
        IsEnableSignatures=value;
        SignaturesStateChanged?.Invoke();
    }

    public virtual void LoadVersion(object deviceObj)
    {
        // Pauses before queueing, 50 ms when the extra-delay feature is on and 500 ms otherwise,
        // blocking the calling thread.
        if (FeaturesConfigHelpers.IsEnabled(FeaturesConfig.ResponseAdditionalDelays))
        {
            Thread.Sleep(50);
        }
        else
        {
            Thread.Sleep(500);
        }

        // The name is "version" plus the number, for example "version7" for device 7;
        // mb_CompleteExchange matches it exactly to raise _versionOk or _versionFail.
        LoadSlot(DeviceNumber, _infoSlot, "version" + (int)DeviceNumber, deviceObj);
    }

    public virtual void LoadVersionTask(object deviceObj)
    {
        // This static flag is reset so it reflects only the reply to this request;
        // mb_CompleteExchange sets it from the query's error flag.
        Modbus.VersionReadSuccess = false;
        if (FeaturesConfigHelpers.IsEnabled(FeaturesConfig.ResponseAdditionalDelays))
        {
            Thread.Sleep(50);
        }
        else
        {
            Thread.Sleep(500);
        }

        // "version on task7" is a different exact name from "version7", so the two loads raise
        // separate event pairs.
        LoadSlot(DeviceNumber, _infoSlot, "version on task" + (int)DeviceNumber, deviceObj);
    }

    public void LoadPort(object deviceObj)
    {
        LoadSlot(DeviceNumber, _portSlot, "LoadPort" + (int)DeviceNumber, deviceObj);
    }

    public void MakeQueryQuick(string qname)
    {
        Query query = MB.GetQuery(qname);
        if (query != null)
        {
            // 1000 ticks is 0.1 ms. In all of these helpers an unknown query name is ignored
            // silently.
            query.raiseSpan = new TimeSpan(1000L);
        }
    }

    public void MakeQuerySpan(string qname, TimeSpan ff)
    {
        Query query = MB.GetQuery(qname);
        if (query != null)
        {
            query.raiseSpan = ff;
        }
    }

    public void MakeQuerySlow(string qname)
    {
        Query query = MB.GetQuery(qname);
        if (query != null)
        {
            // Two seconds.
            query.raiseSpan = new TimeSpan(0, 0, 2);
        }
    }

    public void MakeQuerySlow(string qname, int seconds)
    {
        Query query = MB.GetQuery(qname);
        if (query != null)
        {
            query.raiseSpan = new TimeSpan(0, 0, seconds);
        }
    }

    private void RaiseDeviceConnectStateChanged()
    {
        DeviceConnectStateChanged?.Invoke(this);
    }

    protected internal virtual void mb_CompleteExchange(object sender, Query query)
    {
        // Every completed query updates the connection flag, with a nonzero fail meaning
        // disconnected. The event is raised only on an actual transition.
        if (query.fail != 0)
        {
            if (IsConnect)
            {
                IsConnect = false;
                RaiseDeviceConnectStateChanged();
            }
        }
        else if (!IsConnect)
        {
            IsConnect = true;
            RaiseDeviceConnectStateChanged();
        }

        // Named replies then overwrite IsConnect from query.error rather than query.fail, without
        // raising DeviceConnectStateChanged again; Loaded follows query.fail.
        if (query.name == "version on task" + (int)DeviceNumber)
        {
            IsConnect = (Modbus.VersionReadSuccess = !query.error);
            _infoSlot.Loaded = (query.fail == 0);
            // RaiseReverse decodes the reply with isHi false before raising ok. On failure only
            // the fail handler runs, and the slot keeps its previous words.
            RaiseReverse(query, this._versionTaskOk, this._versionTaskFail, ref _infoSlot);
        }

        if (query.name == "version" + (int)DeviceNumber)
        {
            IsConnect = !query.error;
            _infoSlot.Loaded = (query.fail == 0);
            RaiseReverse(query, this._versionOk, this._versionFail, ref _infoSlot);
        }

        if (query.name == "LoadPort" + (int)DeviceNumber)
        {
            IsConnect = !query.error;
            this._portSlot.Loaded = (query.fail == 0);
            RaiseReverse(query, this._portOk, this._portFail, ref _portSlot);
        }

        if (query.name == "FaceSidePanelType" + (int)DeviceNumber)
        {
            // Setting GraphicEditorReadSuccess ends the polling loop in GetGraphics. An errored
            // reply leaves it false, so that loop runs to its timeout.
            IsConnect = (GraphicEditorReadSuccess = !query.error);
            _graphicSlot.Loaded = (query.fail == 0);
            // The handlers are null, so Raise here only stores the decoded words into _graphicSlot
            // when fail is zero.
            Raise(query, null, null, ref _graphicSlot);
        }
    }

    public void LoadVersionOk()
    {
        this._versionOk?.Invoke(this);
    }

    public void InitVersion()
    {
        try
        {
            // The graphic-editor flag is saved before and restored after _info.InitVersion, so
            // parsing the version words cannot change it.
            bool graphicEditor = _info.HaveGraphicEditor;
            _info.InitVersion(_infoSlot.Value);
            _info.HaveGraphicEditor = graphicEditor;
            // The check runs only when HaveVersion is set and this instance implements
            // IDeviceVersion; it uses the last entry of Versions.
            if (HaveVersion && this as IDeviceVersion != null)
            {
                int x = (this as IDeviceVersion).Versions.Count - 1;
                string[] separator = new string[1] { "-" };
                List<string> list = new List<string>();
                // Example: a last entry of "v1-2.5b" splits on "-" into "v1" and "2.5b", letters
                // are stripped to give "1" and "2.5", and the last part yields 2.5. A device
                // version "3.10" strips to 3.1, which is greater, so the warning is shown.
                string[] source = (this as IDeviceVersion).Versions[x].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                string[] array = source;
                foreach (string txt in array)
                {
                    string s = txt.Where((char simbol) => !char.IsLetter(simbol)).Aggregate("", (string current, char simbol) => current + simbol);
                    list.Add(s);
                }

                x = list.Count - 1;
                // The invariant culture makes "." the decimal separator. A part with no digits
                // becomes "" and Convert throws; the empty catch absorbs this, and the warning is
                // skipped.
                double num = Convert.ToDouble(list[x], CultureInfo.InvariantCulture);
                string s2 = _info.Version.Where((char s) => !char.IsLetter(s)).Aggregate("", (string current, char s) => current + s);
                double num2 = Convert.ToDouble(s2, CultureInfo.InvariantCulture);
                if (num2 > num)
                {
                    // The message tells the user that this program may work incorrectly with the
                    // connected device and needs updating.
                    MessageBox.Show("Данная версия уникона может работать некорректно с подключенным устройством,нужно обновить уникон", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public void GetGraphics(object deviceObj)
    {
        // Cleared before queueing so the loop waits for this request's reply and not for an
        // earlier one.
        GraphicEditorReadSuccess = false;
        LoadSlot(DeviceNumber, _graphicSlot, "FaceSidePanelType" + (int)DeviceNumber, this);
        int num = 0;
        // Polls every 100 ms for up to 2000 ms, that is at most 20 sleeps, blocking the calling
        // thread.
        while (!GraphicEditorReadSuccess && num < 2000)
        {
            Thread.Sleep(100);
            num += 100;
        }

        // Read even after a timeout. In that case value[0] is whatever the slot already held, and
        // a newly built slot holds zero, which gives false.
        ushort[] value = _graphicSlot.Value;
        Info.HaveGraphicEditor = ((value[0] == 0) ? false : true);
    }

    public void InitGE()
    {
        // Reads the graphic flag only for the listed names at or above a per-name version; other
        // names leave Info.HaveGraphicEditor untouched.
        switch (Info.Name)
        {
            case "MR741":
            case "MR761":
            case "MR762":
            case "MR761OBR":
                if (Info.VersionDouble >= 3.12)
                {
                    GetGraphics(this);
                }

                break;
            case "MR771":
                if (Info.VersionDouble >= 1.17)
                {
                    GetGraphics(this);
                }

                break;
            case "MR801":
                if (Info.VersionDouble >= 3.05)
                {
                    // Replaces _graphicSlot with the window one word lower; the replacement
                    // persists for later calls.
                    _graphicSlot = new slot(64528, 64529);
                    GetGraphics(this);
                }

                break;
            default:
                break;
        }
    }

    public void InitPort()
    {
        Info.InitConnectionPort(_portSlot.Value);
    }

    /// <summary>
    /// The returned task completes through the QueryAsync's ResultAwaiter. Unlike CreateQuery,
    /// CreateQueryAsync leaves qslot.Loaded unchanged.
    /// </summary>
    public Task<bool> LoadSlotAsync(byte device, slot qslot, string qname, object deviceObj)
    {
        QueryAsync queryAsync = CreateQueryAsync(device, qslot, qname, 4, 10, DefaultTimeSpan, isCycle: false, deviceObj);
        mb.AddQuery(queryAsync);
        return queryAsync.ResultAwaiter.Task;
    }

    /// <summary>
    /// One-shot read using function 4 and priority 10. The reply is handled only if
    /// mb_CompleteExchange, or an override of it, recognizes qname.
    /// </summary>
    public void LoadSlot(byte device, slot qslot, string qname, object deviceObj)
    {
        mb.AddQuery(CreateQuery(device, qslot, qname, 4, 10, DefaultTimeSpan, isCycle: false, deviceObj));
    }

    public void LoadSlot(byte device, slot qslot, string qname, object deviceObj, TimeSpan span)
    {
        mb.AddQuery(CreateQuery(device, qslot, qname, 4, 10, span, isCycle: false, deviceObj));
    }

    /// <summary>
    /// Same as LoadSlot but with function 1; this path goes through CreateQuery, so isReadBits is
    /// not set as it is in CreateBitsQuery.
    /// </summary>
    public void LoadBitSlot(byte device, slot qslot, string qname, object deviceObj)
    {
        mb.AddQuery(CreateQuery(device, qslot, qname, 1, 10, DefaultTimeSpan, isCycle: false, deviceObj));
    }

    protected int GetIndex(string qname, string pattern)
    {
        int result = -1;
        // The pattern is the prefix followed by digits, an underscore and digits. For example,
        // qname "rd3_12" with pattern "rd" gives index 3. The regex is not anchored and pattern is
        // read as regex syntax; no match returns -1.
        Match match = Regex.Match(qname, pattern + "(?<index>\\d+)_\\d+");
        if (match.Success)
        {
            result = Convert.ToInt32(match.Result("${index}"));
        }

        return result;
    }

    protected bool IsIndexQuery(string qname, string pattern)
    {
        return Regex.IsMatch(qname, pattern + "(?<index>\\d+)_\\d+");
    }

    protected void OnLoadIndexQuery(Query query, slot[] indexSlots, int cnt, string qname, IndexHandler indexOk, IndexHandler indexFail)
    {
        // The query name must match, otherwise index -1 makes the array access throw. A failed
        // query with no indexFail handler falls through, stores the buffer and calls indexOk.
        int index = GetIndex(query.name, qname);
        if (query.fail != 0 && indexFail != null)
        {
            indexFail(this, index);
            return;
        }

        indexSlots[index].Value = Common.TOWORDS(query.readBuffer);
        indexOk?.Invoke(this, index);
    }

    protected void OnSaveIndexQuery(Query query, string qname, IndexHandler indexOk, IndexHandler indexFail)
    {
        // Same routing as the load variant with nothing to store; a failure without indexFail
        // calls indexOk.
        int index = GetIndex(query.name, qname);
        if (query.fail != 0 && indexFail != null)
        {
            indexFail(this, index);
        }
        else
        {
            indexOk?.Invoke(this, index);
        }
    }

    public void LoadBitSlotCycle(byte device, slot qslot, string qname, TimeSpan span, ushort priority, object deviceObj)
    {
        // LoadBitSlotCycle and LoadBitsCycle build identical cyclic bit queries; the span and
        // priority passed to CreateBitsQuery are assigned again here.
        Query query = CreateBitsQuery(device, qslot, qname, 1, priority, span, isCycle: true, deviceObj);
        query.raiseSpan = span;
        query.priority = priority;
        mb.AddQuery(query);
    }

    public void LoadBitsCycle(byte device, slot qslot, string qname, TimeSpan span, ushort priority, object deviceObj)
    {
        Query query = CreateBitsQuery(device, qslot, qname, 1, priority, span, isCycle: true, deviceObj);
        query.raiseSpan = span;
        query.priority = priority;
        mb.AddQuery(query);
    }

    public Task<bool> SetBitAsync(byte device, ushort dataStart, bool bit, string qname, object deviceObj, TimeSpan span = default(TimeSpan))
    {
        // Function 5 with a one-word buffer holding 255 for true or 0 for false. A default span
        // leaves raiseSpan at zero, with no fallback to DefaultTimeSpan.
        QueryAsync queryAsync = new QueryAsync();
        queryAsync.name = qname;
        queryAsync.device = device;
        queryAsync.deviceObj = deviceObj;
        queryAsync.func = 5;
        queryAsync.priority = 10;
        queryAsync.dataStart = dataStart;
        queryAsync.raiseSpan = span;
        queryAsync.writeBuffer = (bit ? new ushort[1] { 255 } : new ushort[1]);
        QueryAsync queryAsync2 = queryAsync;
        mb.AddQuery(queryAsync2);
        return queryAsync2.ResultAwaiter.Task;
    }

    public void SetBit(byte device, ushort dataStart, bool bit, string qname, object deviceObj, TimeSpan span = default(TimeSpan))
    {
        // Counterpart of SetBitAsync without a task; the outcome is seen only through
        // CompleteExchange under qname.
        Query query = new Query();
        query.name = qname;
        query.device = device;
        query.deviceObj = deviceObj;
        query.func = 5;
        query.priority = 10;
        query.dataStart = dataStart;
        query.raiseSpan = span;
        query.writeBuffer = (bit ? new ushort[1] { 255 } : new ushort[1]);
        Query query2 = query;
        mb.AddQuery(query2);
    }

    /// <summary>
    /// Data start and size come from the slot, and the slot's Value array is passed as writeBuffer
    /// for reads and writes alike.
    /// </summary>
    protected QueryAsync CreateQueryAsync(byte device, slot qslot, string qname, byte func, ushort priority, TimeSpan timeSpan, bool isCycle, object deviceObj)
    {
        return new QueryAsync
        {
            name = qname,
            device = device,
            deviceObj = deviceObj,
            func = func,
            priority = priority,
            dataStart = qslot.Start,
            raiseSpan = timeSpan,
            bCycle = isCycle,
            writeBuffer = qslot.Value,
            globalSize = qslot.Size
        };
    }

    protected Query CreateQuery(byte device, slot qslot, string qname, byte func, ushort priority, TimeSpan timeSpan, bool isCycle, object deviceObj)
    {
        Query query = new Query();
        query.name = qname;
        query.device = device;
        query.deviceObj = deviceObj;
        query.func = func;
        query.priority = priority;
        query.dataStart = qslot.Start;
        query.raiseSpan = timeSpan;
        query.bCycle = isCycle;
        // Loaded is cleared as soon as the query is built, so the slot reads as not loaded until a
        // Raise overload sets it after a successful reply.
        qslot.Loaded = false;
        query.writeBuffer = qslot.Value;
        query.globalSize = qslot.Size;
        return query;
    }

    protected Query CreateBitsQuery(byte device, slot qslot, string qname, byte func, ushort priority, TimeSpan timeSpan, bool isCycle, object deviceObj)
    {
        Query query = new Query();
        query.name = qname;
        query.device = device;
        query.deviceObj = deviceObj;
        query.func = func;
        query.priority = priority;
        query.raiseSpan = timeSpan;
        query.bCycle = isCycle;
        query.dataStart = qslot.Start;
        // Setting isReadBits is the only difference from CreateQuery.
        query.isReadBits = true;
        query.writeBuffer = qslot.Value;
        query.globalSize = qslot.Size;
        qslot.Loaded = false;
        return query;
    }

    public void SaveSlot(byte device, slot qslot, string qname, object deviceObj, TimeSpan span = default(TimeSpan))
    {
        // A span equal to DefaultTimeSpan or zero, including the omitted default, falls back to
        // DefaultTimeSpan; any other span is used as given. Function 16 writes the slot's words.
        bool flag = span == DefaultTimeSpan || span == TimeSpan.Zero;
        mb.AddQuery(CreateQuery(device, qslot, qname, 16, 10, flag ? DefaultTimeSpan : span, isCycle: false, deviceObj));
    }

    /// <summary>
    /// Function 6 variants; the TimeSpan overload applies the same span fallback as SaveSlot.
    /// </summary>
    public void SaveSlot6(byte device, slot qslot, string qname, object deviceObj)
    {
        mb.AddQuery(CreateQuery(device, qslot, qname, 6, 10, DefaultTimeSpan, isCycle: false, deviceObj));
    }

    public void SaveSlot6TimeSpan(byte device, slot qslot, string qname, object deviceObj, TimeSpan span = default(TimeSpan))
    {
        bool flag = span == DefaultTimeSpan || span == TimeSpan.Zero;
        mb.AddQuery(CreateQuery(device, qslot, qname, 6, 10, flag ? DefaultTimeSpan : span, isCycle: false, deviceObj));
    }

    /// <summary>
    /// Function 5 variants, with the same span fallback in the TimeSpan overload.
    /// </summary>
    public void SaveSlot5(byte device, slot qslot, string qname, object deviceObj)
    {
        mb.AddQuery(CreateQuery(device, qslot, qname, 5, 10, DefaultTimeSpan, isCycle: false, deviceObj));
    }

    public void SaveSlot5TimeSpan(byte device, slot qslot, string qname, object deviceObj, TimeSpan span = default(TimeSpan))
    {
        bool flag = span == DefaultTimeSpan || span == TimeSpan.Zero;
        mb.AddQuery(CreateQuery(device, qslot, qname, 5, 10, flag ? DefaultTimeSpan : span, isCycle: false, deviceObj));
    }

    public void LoadSlotCycle(byte device, slot qslot, string qname, TimeSpan span, ushort priority, object deviceObj)
    {
        // Cyclic read with bCycle true, using the caller's span and priority.
        Query query = CreateQuery(device, qslot, qname, 4, priority, span, isCycle: true, deviceObj);
        mb.AddQuery(query);
    }

    protected void Raise(Query query, Handler evOk, Handler evFail)
    {
        // A nonzero fail raises only evFail, otherwise evOk; this overload touches no slot.
        if (query.fail != 0)
        {
            evFail?.Invoke(this);
        }
        else if (evOk != null && query.fail == 0)
        {
            evOk(this);
        }
    }

    public void Raise(Query query, Handler evOk, Handler evFail, ref slot loadSlot)
    {
        if (query.fail != 0)
        {
            evFail?.Invoke(this);
            return;
        }

        // A null slot still raises evOk. Loaded and Value are set before evOk runs, so handlers
        // see the new words, decoded with TOWORDS's default order.
        if (loadSlot != null)
        {
            loadSlot.Loaded = true;
            loadSlot.Value = Common.TOWORDS(query.readBuffer);
            evOk?.Invoke(this);
        }
        else
        {
            evOk?.Invoke(this);
        }
    }

    protected void Raise(Query query, Handler evOk, Handler evFail, ref slot loadSlot, bool error)
    {
        if (query.fail != 0)
        {
            evFail?.Invoke(this);
            return;
        }

        if (loadSlot != null)
        {
            loadSlot.Loaded = true;
            loadSlot.Value = Common.TOWORDS(query.readBuffer);
            // When transport succeeded but error is set, the words are still stored, and evFail is
            // raised instead of evOk.
            if (!error)
            {
                evOk?.Invoke(this);
            }
            else
            {
                evFail?.Invoke(this);
            }
        }
        else
        {
            evOk?.Invoke(this);
        }
    }

    protected void RaiseReverse(Query query, Handler evOk, Handler evFail, ref slot loadSlot)
    {
        if (query.fail != 0)
        {
            evFail?.Invoke(this);
            return;
        }

        if (loadSlot != null)
        {
            loadSlot.Loaded = true;
            // isHi false selects the other byte order from the one Raise uses; evOk runs even when
            // the slot is null.
            loadSlot.Value = Common.TOWORDS(query.readBuffer, isHi: false);
        }

        evOk?.Invoke(this);
    }

    public DataProviderContainer ToDataProviderContainer()
    {
        // With networking enabled the provider targets the socket's remote endpoint, and the cast
        // gives null if that endpoint is not an IPEndPoint. Otherwise the RTU connection is used;
        // both providers receive DeviceNumber.
        if (mb.NetworkEnabled)
        {
            return new DataProviderContainer
            {
                DataProvider = StaticContainer.Container.Resolve<IDataProviderFactory>().CreateDataProviderTcp(mb.Socket.RemoteEndPoint as IPEndPoint, DeviceNumber)
            };
        }

        return new DataProviderContainer
        {
            DataProvider = StaticContainer.Container.Resolve<IDataProviderFactory>().CreateDataProviderRtu(mb.RtuConnection, DeviceNumber)
        };
    }

    public virtual XmlElement ToXml(XmlDocument doc)
    {
        // Writes the Modbus settings when mb is set, then fixed child elements. The Type attribute
        // holds the runtime type's full name. DeviceDlgInfo must be non-null, since its ToXml is
        // called unconditionally.
        XmlElement xmlElement = doc.CreateElement("Device");
        if (mb != null)
        {
            XmlElement newChild = mb.ToXml(doc);
            xmlElement.AppendChild(newChild);
        }

        XmlElement xmlElement2 = doc.CreateElement("IsConnect");
        xmlElement2.InnerText = IsConnect.ToString();
        xmlElement.AppendChild(xmlElement2);
        XmlElement xmlElement3 = doc.CreateElement("Number");
        xmlElement3.InnerText = DeviceNumber.ToString();
        xmlElement.AppendChild(xmlElement3);
        XmlElement xmlElement4 = doc.CreateElement("DeviceType");
        xmlElement4.InnerText = DeviceType;
        xmlElement.AppendChild(xmlElement4);
        XmlAttribute xmlAttribute = doc.CreateAttribute("Type");
        xmlAttribute.InnerText = GetType().ToString();
        xmlElement.Attributes.Append(xmlAttribute);
        XmlElement xmlElement5 = doc.CreateElement("Plant");
        xmlElement5.InnerText = DevicePlant;
        xmlElement.AppendChild(xmlElement5);
        XmlElement xmlElement6 = doc.CreateElement("DeviceVers");
        xmlElement6.InnerText = DeviceVersion;
        xmlElement.AppendChild(xmlElement6);
        XmlElement newChild2 = doc.CreateElement("Caption");
        newChild2.InnerText = Caption;
        xmlElement.AppendChild(newChild2);
        XmlElement xmlElement7 = doc.CreateElement("ArcSensor");
        xmlElement7.InnerText = ArcSensor.ToString();
        xmlElement.AppendChild(xmlElement7);
        XmlElement xmlElement8 = doc.CreateElement("HaveGraphicEditor");
        xmlElement8.InnerText = HaveGraphicEditor.ToString();
        xmlElement.AppendChild(xmlElement8);
        XmlElement xmlElement9 = doc.CreateElement("Zcount");
        xmlElement9.InnerText = Zcount.ToString();
        xmlElement.AppendChild(xmlElement9);
        XmlElement newChild3 = DeviceDlgInfo.ToXml(doc);
        xmlElement.AppendChild(newChild3);
        return xmlElement;
    }

    public virtual void FromXml(XmlElement element)
    {
        bool flag = false;
        XmlNodeList childNodes = element.ChildNodes;
        // Every child must be an element because the loop casts each node to XmlElement. Unknown
        // names are ignored, and a repeated name overwrites the earlier value.
        foreach (XmlElement item in childNodes)
        {
            switch (item.Name)
            {
                case "ArcSensor":
                    Info.ArcSensor = bool.Parse(item.InnerText);
                    break;
                case "DeviceType":
                    Info.Name = item.InnerText;
                    break;
                case "DeviceVers":
                    Info.Version = item.InnerText;
                    break;
                case "IsConnect":
                    IsConnect = bool.Parse(item.InnerText);
                    break;
                case "Modbus":
                    {
                        // A new Modbus is built for each such element. A SocketException during
                        // its load is recorded instead of thrown, and the finally block assigns it
                        // either way.
                        Modbus modbus = new Modbus();
                        try
                        {
                            modbus.FromXml(item);
                        }
                        catch (InvalidPortException ex)
                        {
                            throw ex;
                        }
                        catch (SocketException)
                        {
                            flag = true;
                        }
                        finally
                        {
                            MB = modbus;
                            // The MB setter subscribes mb_CompleteExchange and it is removed again
                            // here, so after loading the device is not subscribed to this Modbus's
                            // completions.
                            MB.CompleteExchange -= mb_CompleteExchange;
                        }

                        break;
                    }
                case "Number":
                    // Assigning through the property raises DeviceNumberChanged during loading.
                    DeviceNumber = Convert.ToByte(item.InnerText);
                    break;
                case "Caption":
                    Caption = item.InnerText;
                    break;
                case "DeviceDlgInfo":
                    if (DeviceDlgInfo == null)
                    {
                        // A missing DeviceDlgInfo is created before loading into it; this first
                        // assignment cannot raise ConnectionModeChanged because the old value is
                        // null.
                        DeviceDlgInfo = new DeviceDlgInfo();
                    }

                    DeviceDlgInfo.FromXml(item);
                    break;
                case "Plant":
                    Info.Plant = item.InnerText;
                    break;
                case "HaveGraphicEditor":
                    Info.HaveGraphicEditor = bool.Parse(item.InnerText);
                    break;
                case "Zcount":
                    Info.Zcount = int.Parse(item.InnerText);
                    break;
            }
        }

        // After all children are read, a socket failure shows a message with the device number and
        // turns off both connection flags; DeviceDlgInfo must exist by then.
        if (flag)
        {
            MessageBox.Show($"Для устройства {DeviceNumber} не удалось восстановить подключение");
            IsConnect = false;
            DeviceDlgInfo.IsConnectionMode = false;
        }
    }

    public void Dispose()
    {
        // Disposes the Modbus instance and throws if none was assigned.
        MB.Dispose();
    }

    /// <summary>
    /// Read-only attribute properties that mirror fields of _info, which is why FromXml fills them
    /// by writing to Info.
    /// </summary>
    [Description("Устройствo")]
    [Category("Атрибуты")]
    [DisplayName("Устройство")]
    public virtual string DeviceType => _info.Name;

    [Description("Версия устройства")]
    [Category("Атрибуты")]
    [DisplayName("Версия")]
    public virtual string DeviceVersion => _info.Version;

    [Description("Версия прошивки")]
    [Category("Атрибуты")]
    [DisplayName("Прошивка")]
    public virtual string DevicePlant => _info.Plant;

    [Description("Наличие датчика дуговой защиты")]
    [Category("Атрибуты")]
    [DisplayName("Датчик дуговой защиты")]
    public virtual bool ArcSensor => _info.ArcSensor;

    [Description("Наличие графического редактора")]
    [Category("Атрибуты")]
    [DisplayName("Графический редактор")]
    public virtual bool HaveGraphicEditor => _info.HaveGraphicEditor;

    [Description("Количество ступеней Z")]
    [Category("Атрибуты")]
    [DisplayName("Ступени Z")]
    public virtual int Zcount => _info.Zcount;

    /// <summary>
    /// Window of 16-bit words starting at Start and ending before End, with a buffer sized to
    /// match.
    /// </summary>
    public class slot
    {
        private ushort _start;

        private ushort _end;

        private ushort _size;

        public ushort Start => _start;

        public ushort End => _end;

        public ushort Size => _size;

        public ushort[] Value { get; set; }

        public bool Loaded { get; set; } = false;

        public slot(ushort start, ushort end)
        {
            ApplicationException ex = new ApplicationException("Стартовый адрес должен быть меньше конечного");
            // end must exceed start; equal bounds would give an empty window and are rejected too.
            if (end <= start)
            {
                throw ex;
            }

            _start = start;
            _end = end;
            // Example: slot(1280, 1296) gives Size 16 and a zeroed 16-word Value.
            _size = (ushort)(end - start);
            Value = new ushort[_size];
        }

        /// <summary>
        /// This form leaves the bounds at zero and Value null.
        /// </summary>
        public slot()
        {
        }

        public void Copy(slot newSlot)
        {
            newSlot = MemberwiseClone() as slot;
        }

        public static void InitSlots(slot[] qslots, ushort start, ushort blockSize, int count)
        {
            // Builds count back-to-back windows. The second argument is evaluated after the first,
            // so start=100, blockSize=10, count=3 yields (100,110), (110,120), (120,130). qslots
            // must hold at least count entries, and ushort arithmetic that wraps past 65535 leaves
            // end not above start, which throws.
            for (int i = 0; i < count; i++)
            {
                qslots[i] = new slot(start, start = (ushort)(start + blockSize));
            }
        }
    }

    public class SlotArray
    {
        /// <summary>
        /// Holds the caller's array itself, so writes through the indexer show in that array. Size
        /// starts at its length but can be set independently.
        /// </summary>
        private slot[] _slots;

        public slot this[int index]
        {
            get
            {
                return _slots[index];
            }
            set
            {
                _slots[index] = value;
            }
        }

        public int Size { get; set; }

        public SlotArray(slot[] slots)
        {
            _slots = slots;
            Size = slots.Length;
        }

        public slot GetSlot(int index)
        {
            return this[index];
        }
    }
}
