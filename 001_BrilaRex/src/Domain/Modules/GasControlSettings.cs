namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Immutable set of the three PID gains.
    /// </summary>
    public readonly struct PID
    {
        public PID(float p, float i, float d)
        {
            P = p;
            I = i;
            D = d;
        }

        public float P { get; }
        public float I { get; }
        public float D { get; }
    }

    public class GasControlSettings
    {
        /// <summary>
        /// Exposed by the device-backed flow measure as CalibrationCurveIndex.
        /// </summary>
        public int CalibrationCurve { set; get; }
        public int SelectedPID { set; get; }
        public PID PID1 { set; get; }
        public PID PID2 { set; get; }
    }
}
