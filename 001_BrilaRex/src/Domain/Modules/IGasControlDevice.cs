namespace BrilaRex.Domain.Modules
{
	/// <summary>
	/// The gas controller: it holds a pressure or closes its valve, and measures flow, pressure and
	/// the gas that passed (the totalisator).
	/// </summary>
	public interface IGasControlDevice
	{
		GasControlSettings Settings { get; set; }

		void SetPressureControl(Pressure pressure);

		void CloseValve();

		float ReadFlow();

		float ReadPressure();

		uint ReadSerialNumber();

		float ReadTotalisator();

		void ResetTotalisator();
	}
}
