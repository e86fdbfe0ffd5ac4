/*
 * Input signals sampled on each hardware poll: continue button and emergency halt.
 */
namespace BrilaRex.Domain.Modules
{
    public struct SignalState
    {
        public bool ContinuePressed { get; set; }
        public bool EmergencyHaltActive { set; get; }
    }
}
