/*
 * Creates its own MemoryEntity for the v3 measuring-transformer structure at address 0x1278, with
 * 64 as the last argument. After StartRead, it passes that entity's read success or failure on as
 * LoadOk or LoadFail.
 */
using System;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR761.Version300.Configuration.Structures.MeasuringTransformer;

namespace SYREDOR.MR761.Version300.Configuration
{
    /// <summary>
    /// Загрузчик параметров измерительного трансформатора v3 (адрес 0x1278, как у MeasuringV3)
    /// </summary>
    public class CurrentOptionsLoaderV300
    {
        private readonly MemoryEntity<MeasureTransStructV3> _connection;

        public event Action LoadOk;
        public event Action LoadFail;

        public CurrentOptionsLoaderV300(MR761 device)
        {
            // The entity is private to each instance, so its events follow only reads started
            // through StartRead.
            this._connection = new MemoryEntity<MeasureTransStructV3>("Параметры измерительного трансформатора V3", device, 0x1278, 64);
            this._connection.AllReadOk += o => this.LoadOk?.Invoke();
            this._connection.AllReadFail += o => this.LoadFail?.Invoke();
        }

        public MeasureTransStructV3 Connection => this._connection.Value;

        public void StartRead()
        {
            this._connection.LoadStruct();
        }
    }
}
