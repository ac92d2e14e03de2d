namespace SYREDOR.MR7LDP.Osc.Loaders
{
    /// <summary>
    /// Загрузчик параметров измерений групп уставок. The device only creates it; no caller in the
    /// first commit starts it, so it holds the device alone.
    /// </summary>
    public class CurrentOptionsLoader
    {
        private readonly Mr7LDP _device;

        public CurrentOptionsLoader(Mr7LDP device)
        {
            this._device = device;
        }
    }
}
