/*
 * Wraps a MemoryEntity supplied by the caller: one loader for the oscilloscope settings and one
 * for the measuring-transformer parameters. StartRead asks the entity to load its structure, and
 * the entity's whole-read success or failure is passed on as the parameterless LoadOk or LoadFail.
 * The handlers are attached once in the constructor, so the Oscope or Connection property is meant
 * to be read after LoadOk.
 */
using System;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR761.Version2.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR761.Version2.Configuration.Structures.Oscope;

namespace SYREDOR.MR761.Version2.Osc.Loaders
{
    /// <summary>
    /// Загрузчик уставок осциллографа v2: читает уставки и сообщает об итоге
    /// </summary>
    public class OscOptionsLoaderV2
    {
        private readonly MemoryEntity<OscopeStruct> _oscope;

        public event Action LoadOk;
        public event Action LoadFail;

        public OscOptionsLoaderV2(MemoryEntity<OscopeStruct> oscope)
        {
            this._oscope = oscope;
            // The entity argument o is dropped; subscribers read the value through the property.
            // Because the entity comes from outside, any full read of it, including one started
            // elsewhere, also raises these events.
            this._oscope.AllReadOk += o => this.LoadOk?.Invoke();
            this._oscope.AllReadFail += o => this.LoadFail?.Invoke();
        }

        /// <summary>
        /// Returns the entity's Value as it stands, whether or not a read has finished.
        /// </summary>
        public OscopeStruct Oscope => this._oscope.Value;

        public void StartRead()
        {
            this._oscope.LoadStruct();
        }
    }
}

namespace SYREDOR.MR761.Version2.AlarmJournal
{
    /// <summary>
    /// Загрузчик параметров измерительного трансформатора для журналов v2
    /// </summary>
    public class CurrentOptionsLoader
    {
        private readonly MemoryEntity<MeasureTransStruct> _connection;

        public event Action LoadOk;
        public event Action LoadFail;

        public CurrentOptionsLoader(MemoryEntity<MeasureTransStruct> connection)
        {
            this._connection = connection;
            this._connection.AllReadOk += o => this.LoadOk?.Invoke();
            this._connection.AllReadFail += o => this.LoadFail?.Invoke();
        }

        public MeasureTransStruct Connection => this._connection.Value;

        public void StartRead()
        {
            this._connection.LoadStruct();
        }
    }
}
