/*
 * Presents a Form as an ITestSpecification and applies the form's enable switches so that disabled
 * phases read as zero. When vacuum mode is on, the single vacuum pressure replaces the formation,
 * washing, extra and demoisturization pressures, and pressing time becomes zero. Each property
 * reads the form when it is accessed, so later edits to the form show through.
 */
using BrilaRex.Domain;
using System;

namespace BrilaRex.UI
{
    public class TestSpecificationAdaptor : ITestSpecification
    {
        private readonly Form form;

        public TestSpecificationAdaptor(Form form)
        {
            this.form = form;
        }

        public TimeSpan IntermediateDemoisturizingTime
        {
            get
            {
                return form.IntermediateDemoisturizationTime;
            }
        }
        public int WashingPassCount
        {
            get
            {
                // When washing is disabled, the result is zero passes regardless of the pass count
                // stored in the form.
                if (!form.WashingEnabled)
                {
                    return 0;
                }
                return form.WashingPassCount;
            }
        }
        public TimeSpan Pressing
        {
            get
            {
                // Pressing is zero when vacuum is on, even if pressing is enabled. For example,
                // VacuumEnabled true and PressEnabled true gives TimeSpan.Zero.
                if (form.VacuumEnabled || !form.PressEnabled)
                {
                    return TimeSpan.Zero;
                }
                return form.PressTime;
            }
        }
        public TimeSpan Extra
        {
            get
            {
                // A disabled extra phase reads as zero, whatever time the form holds.
                if (!form.ExtraEnabled)
                {
                    return TimeSpan.Zero;
                }
                return form.ExtraTime;
            }
        }
        public double DemoisturizationRatio
        {
            get
            {
                return form.DemoisturizationRatio;
            }
        }
        public bool UseGasBreakthrough
        {
            get
            {
                return form.UseGasBreakthrough;
            }
        }

        public Pressure CakeFormationPressure
        {
            get
            {
                // In vacuum mode this value, and the washing, extra and demoisturization pressures
                // below, all equal the single vacuum pressure.
                return new Pressure(form.VacuumEnabled ? form.VacuumPressure : form.CakeFormationPressure);
            }
        }
        public Pressure WashingPressure
        {
            get
            {
                return new Pressure(form.VacuumEnabled ? form.VacuumPressure : form.WashingPressure);
            }
        }
        public Pressure PressingPressure
        {
            get
            {
                // The press pressure is always taken from the form, even in vacuum mode, where the
                // pressing time above is zero.
                return new Pressure(form.PressPressure);
            }
        }
        public Pressure ExtraPressure
        {
            get
            {
                return new Pressure(form.VacuumEnabled ? form.VacuumPressure : form.ExtraPressure);
            }
        }
        public Pressure DemoisturizationPressure
        {
            get
            {
                return new Pressure(form.VacuumEnabled ? form.VacuumPressure : form.DemoisturizationPressure);
            }
        }
    }
}
