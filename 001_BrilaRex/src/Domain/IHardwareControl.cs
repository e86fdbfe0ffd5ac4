using System.Threading;
using System.Threading.Tasks;
using BrilaRex.Domain.Modules;

namespace BrilaRex.Domain
{
	/// <summary>
	/// Reads every configured source at once and gives access to the controlling devices.
	/// </summary>
	public interface IHardwareControl
	{
		Task<MeasuredValues> ReadAll(CancellationToken token);

		IGasFlowMeasure GasFlowMeasure { get; }
		IGasControlDevice GasControl { get; }
		IAuxControl AuxControl { get; }

		/// <summary>
		/// Connects again when a measuring device has been disabled.
		/// </summary>
		void EnsureConnections();
	}
}
