/*
 * Test run settings: acquisition interval (zero by default) and whether the vacuum valve is used.
 */
using System;

namespace BrilaRex.Domain {
    public class TestProcessConfiguration {
        public TestProcessConfiguration() {
        }

        public TimeSpan AcquisitionInterval { get; set; } = TimeSpan.Zero;
        public bool UseVacuumValve { get; set; } = false;
    }
}
