/*
 * Contract that reads all measured values at once and cleans up afterwards.
 */
namespace filtratest.Domain
{
	public interface IHardwareControl
	{
		MeasuredValues ReadAll();

		void Cleanup();
	}
}
