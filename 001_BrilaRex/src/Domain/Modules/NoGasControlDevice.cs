namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Placeholder for a gas controller that could not be opened: nothing to control, settings
    /// kept in memory, every reading zero.
    /// </summary>
    public class NoGasControlDevice : IGasControlDevice
    {
        public GasControlSettings Settings { get; set; } = new GasControlSettings();

        public void SetPressureControl(Pressure pressure)
        {
        }

        public void CloseValve()
        {
        }

        public float ReadFlow()
        {
            return 0.0f;
        }

        public float ReadPressure()
        {
            return 0.0f;
        }

        public uint ReadSerialNumber()
        {
            return 0;
        }

        public float ReadTotalisator()
        {
            return 0.0f;
        }

        public void ResetTotalisator()
        {
        }
    }
}
