/*
 * Holds what the operator enters about a filter cake after a test: three selectable assessments,
 * optional numeric measurements, free notes and an analysis flag. The constructor calls Reset,
 * which brings every field back to an unselected or empty state, so one instance can be reused
 * from test to test.
 */
using System;

namespace filtratest.Domain
{
    public class AfterTestForm
    {
        public AfterTestForm()
        {
            Reset();
        }

        public void Reset()
        {
            CakeConsistency = FilterCakeConsistency.NotSelected;
            CakeCracking = FilterCakeCracking.NotSelected;
            // The enum is qualified with its namespace because the property EdgeDissolution has
            // the same name as the type.
            EdgeDissolution = Domain.EdgeDissolution.NotSelected;
            // Null means nothing has been entered yet, which is kept distinct from a measured
            // zero.
            CakeHeight = null;
            CakeWeight = null;
            Tare = null;
            InitialSuspensionWeight = null;
            Notes = "";
            ValidForAnalysis = false;
        }
        
        public FilterCakeConsistency CakeConsistency { get; set; }
        public FilterCakeCracking CakeCracking { get; set; }
        public EdgeDissolution EdgeDissolution { get; set; }
        
        public double? CakeHeight { get; set; }
        public double? CakeWeight { get; set; }
        public double? Tare { get; set; }
        
        public double? InitialSuspensionWeight { get; set; }

        public bool ValidForAnalysis { get; set; }
        public string Notes { get; set; }
    }
}
