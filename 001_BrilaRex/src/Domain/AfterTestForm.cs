/*
 * Holds what the operator records after a test: filter cake observations, measured numbers and
 * whether the run counts for analysis. The constructor calls Reset, so a new form and a reused one
 * start from the same blank state.
 */
namespace BrilaRex.Domain {
    /// <summary>
    /// Data entered by user after the test was completed.
    /// </summary>
    public class AfterTestForm {
        public AfterTestForm() {
            Reset();
        }

        /// <summary>
        /// Enums go back to NotSelected, measured numbers to null (not entered) and notes to empty,
        /// and the run is marked valid by default.
        /// </summary>
        public void Reset() {
            CakeConsistency = FilterCakeConsistency.NotSelected;
            CakeCracking = FilterCakeCracking.NotSelected;
            EdgeDissolution = EdgeDissolution.NotSelected;
            CakeHeight = null;
            CakeWeight = null;
            Tare = null;
            InitialSuspensionWeight = null;
            Notes = "";
            ValidForAnalysis = true;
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
