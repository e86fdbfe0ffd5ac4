/*
 * Presents the domain form as a test specification. Every property reads through to the form on
 * each access, so later form edits show up. A disabled washing step gives zero passes, and
 * disabled pressing or vaporization gives a zero duration.
 */
namespace filtratest
{
    class TestSpecificationAdaptor : ITestSpecification
    {
        private readonly Domain.Form form;

        public TestSpecificationAdaptor (Domain.Form form)
        {
            this.form = form;
        }
        public System.TimeSpan IntermediateDemoisturizingTime => form.IntermediateDemoisturizationTime;
        public int WashingPassCount => form.WashingEnabled ? form.WashingPassCount : 0;
        public System.TimeSpan Pressing => form.PressEnabled ? form.PressTime : System.TimeSpan.Zero;
        public System.TimeSpan Vaporization => form.VaporizationEnabled ? form.VaporizationTime : System.TimeSpan.Zero;
        public double DemoisturizationRatio => form.DemoisturizationRatio;
        public bool UseGasBreakthrough => form.UseGasBreakthrough;
    }
}
