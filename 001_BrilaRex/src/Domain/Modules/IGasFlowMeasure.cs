using System;

namespace BrilaRex.Domain.Modules
{
	/// <summary>
	/// A flow source; ReadValue returns none when no reading is available. The integral is the
	/// gas that passed since the last reset, null when it cannot be read.
	/// </summary>
	public interface IGasFlowMeasure : IDisposable
	{
		Optional.Option<LiterPerHour> ReadValue();

		int CalibrationCurveIndex { get; }

		float? ReadIntegral();

		void ResetIntegral();
	}
}
