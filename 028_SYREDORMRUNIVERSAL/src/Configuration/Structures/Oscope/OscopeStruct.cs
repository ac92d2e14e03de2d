/*
 * Groups the oscilloscope settings into one structure with three parts in layout order: the
 * general configuration, the start trigger channel and the per-channel setup. Each property only
 * exposes its sub-structure for binding and XML, so all decoding happens in those types.
 */
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope
{
    using System.Xml.Serialization;
    using SYREDOR.Devices.Structures.Attributes;

    /// <summary>
    /// структура, хранящая осциллограф
    /// </summary>
    public class OscopeStruct : Devices.Structures.StructBase
    {
        #region [Private fields]

        [Layout(0)] private OscopeConfigStruct _oscopeConfig;
        /// <summary>
        /// _test holds the start trigger channel and is exposed as StartOscChannel.
        /// </summary>
        [Layout(1)] private ChannelStruct _test;
        [Layout(2)] private OscopeAllChannelsStruct _oscopeAllChannels;

        #endregion [Private fields]     
        
        #region [Properties]

        /// <summary>
        /// конфигурация осциллографа
        /// </summary>
        [XmlElement(ElementName = ("Конфигурация_осц"))]
        [BindingProperty(0)]
        public OscopeConfigStruct OscopeConfig
        {
            get { return this._oscopeConfig; }
            set { this._oscopeConfig = value; }
        }

        /// <summary>
        /// Конфигурация входа пуска осцилографа
        /// </summary>
        [XmlElement(ElementName = ("вход_запуска_осциллографа"))]
        [BindingProperty(1)]
        public ChannelStruct StartOscChannel
        {
            get { return this._test; }
            set { this._test = value; }
        }

        [XmlElement(ElementName = ("Конфигурация_каналов"))]
        [BindingProperty(2)]
        public OscopeAllChannelsStruct OscopeAllChannels
        {
            get { return this._oscopeAllChannels; }
            set { this._oscopeAllChannels = value; }
        }

        #endregion [Properties]
    }
}
