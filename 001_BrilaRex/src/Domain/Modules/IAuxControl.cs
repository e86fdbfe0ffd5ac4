using System;

namespace BrilaRex.Domain.Modules
{
	/// <summary>
	/// The PLC: the valves around the filter, the current values shown on it, and its continue and
	/// emergency halt inputs.
	/// </summary>
	public interface IAuxControl : IDisposable
	{
		/// <summary>
		/// Openness is a fraction from 0 (closed) to 1.
		/// </summary>
		void SetBypassValve(double openness);

		void SetOverpressureValve(bool open);

		void SetRelaxationValve(bool open);

		void SetVacuumValve(bool open);

		void SetCurrentValues(Pressure actual, Pressure target, LiterPerHour flow);

		SignalState ReadSignals();
	}
}
