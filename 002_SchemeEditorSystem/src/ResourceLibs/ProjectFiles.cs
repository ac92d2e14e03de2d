using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;

namespace SchemeEditorSystem.ResourceLibs
{
    /// <summary>
    /// Сжатие архива программы (исходные XML схем), который хранится в устройстве.
    /// </summary>
    public class ZIPCompressor
    {
        public byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        public byte[] Decompress(byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }

    /// <summary>
    /// Список подписей (сообщений) с их числом.
    /// </summary>
    public class MessagesListData
    {
        public List<string> MessagesList { get; set; } = new List<string>();

        public int Count { get; set; }
    }

    /// <summary>
    /// Файл подписей сигналов СПЛ в устройстве: корень - тип устройства, список подписей и версия.
    /// </summary>
    public class ListsOfConfigurations
    {
        private readonly string _root;

        public ListsOfConfigurations()
        {
        }

        public ListsOfConfigurations(string root)
        {
            this._root = root;
        }

        public MessagesListData SignalsList { get; set; } = new MessagesListData();

        public double Version { get; set; }

        public void XmlToFile(XmlWriter writer)
        {
            new XmlSerializer(typeof(ListsOfConfigurations), new XmlRootAttribute(this._root)).Serialize(writer, this);
        }
    }

    /// <summary>
    /// Файл подписей записей журналов системы и аварий СПЛ: корень - тип устройства.
    /// </summary>
    public class ListsOfJournals
    {
        private readonly string _root;

        public ListsOfJournals()
        {
        }

        public ListsOfJournals(string root)
        {
            this._root = root;
        }

        public MessagesListData SysJournal { get; set; } = new MessagesListData();

        public MessagesListData AlarmJournal { get; set; } = new MessagesListData();

        public double Version { get; set; }

        public void XmlToFile(XmlWriter writer)
        {
            new XmlSerializer(typeof(ListsOfJournals), new XmlRootAttribute(this._root)).Serialize(writer, this);
        }

        /// <summary>
        /// Читает файл, записанный XmlToFile для того же типа устройства.
        /// </summary>
        public void XmlFromFile(XmlReader reader)
        {
            ListsOfJournals read = (ListsOfJournals)new XmlSerializer(typeof(ListsOfJournals), new XmlRootAttribute(this._root)).Deserialize(reader);
            this.SysJournal = read.SysJournal;
            this.AlarmJournal = read.AlarmJournal;
            this.Version = read.Version;
        }
    }
}
