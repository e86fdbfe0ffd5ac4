namespace filtratest
{
    /// <summary>
    /// Strongly typed access to the "filtratest.Translations" resource table. Each property looks
    /// up the key of the same name for the current culture.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Translations {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translations() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Created on first use and then reused. If two threads get here at the same time, each
            // may create a manager. They are equivalent, so keeping either one is harmless.
            get {
                if ((resourceMan == null)) {
                    // The base name must match the embedded resource name, namespace included, or
                    // every lookup fails at run time.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("filtratest.Translations", typeof(Translations).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // While this is null, lookups use the thread's CurrentUICulture.
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acquisition interval.
        /// </summary>
        internal static string ACQUISITION_INTERVAL {
            get {
                // If a key is not in the table for any culture, GetString returns null rather than
                // throwing.
                return ResourceManager.GetString("ACQUISITION_INTERVAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cake formation time.
        /// </summary>
        internal static string CAKE_FORMATION_TIME {
            get {
                return ResourceManager.GetString("CAKE_FORMATION_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cake height.
        /// </summary>
        internal static string CAKE_HEIGHT {
            get {
                return ResourceManager.GetString("CAKE_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cake weight moist + tare (g).
        /// </summary>
        internal static string CAKE_WEIGHT_MOIST_TARE {
            get {
                return ResourceManager.GetString("CAKE_WEIGHT_MOIST_TARE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot read order number.
        /// </summary>
        internal static string CANNOT_READ_TEST_NUMBER {
            get {
                return ResourceManager.GetString("CANNOT_READ_TEST_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell coordinate for {0} is not defined in INI.
        /// </summary>
        internal static string CELL_COORDINATE_NOT_DEFINED {
            // This is a format string. {0} receives the name of the value whose cell is missing.
            get {
                return ResourceManager.GetString("CELL_COORDINATE_NOT_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coagulant amount.
        /// </summary>
        internal static string COAGULANT_AMOUNT_LABEL {
            get {
                return ResourceManager.GetString("COAGULANT_AMOUNT_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coagulant concentration.
        /// </summary>
        internal static string COAGULANT_CONCENTRATION_LABEL {
            get {
                return ResourceManager.GetString("COAGULANT_CONCENTRATION_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coagulant.
        /// </summary>
        internal static string COAGULANT_LABEL {
            get {
                return ResourceManager.GetString("COAGULANT_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coagulant type.
        /// </summary>
        internal static string COAGULANT_TYPE_LABEL {
            get {
                return ResourceManager.GetString("COAGULANT_TYPE_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conductor.
        /// </summary>
        internal static string CONDUCTOR {
            get {
                return ResourceManager.GetString("CONDUCTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration file not found.
        /// </summary>
        internal static string CONFIGURATION_NOT_FOUND {
            get {
                return ResourceManager.GetString("CONFIGURATION_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configured pressing time.
        /// </summary>
        internal static string CONFIGURED_PRESSING_TIME {
            get {
                return ResourceManager.GetString("CONFIGURED_PRESSING_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configured vaporization time.
        /// </summary>
        internal static string CONFIGURED_VAPORIZATION_TIME {
            get {
                return ResourceManager.GetString("CONFIGURED_VAPORIZATION_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        internal static string CRACK_MEDIUM {
            get {
                return ResourceManager.GetString("CRACK_MEDIUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slight.
        /// </summary>
        internal static string CRACK_SLIGHT {
            get {
                return ResourceManager.GetString("CRACK_SLIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strong.
        /// </summary>
        internal static string CRACK_STRONG {
            get {
                return ResourceManager.GetString("CRACK_STRONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Without.
        /// </summary>
        internal static string CRACK_WITHOUT {
            get {
                return ResourceManager.GetString("CRACK_WITHOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extra.
        /// </summary>
        internal static string CURRENT_EXTRA {
            get {
                return ResourceManager.GetString("CURRENT_EXTRA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas flow.
        /// </summary>
        internal static string CURRENT_GAS_FLOW {
            get {
                return ResourceManager.GetString("CURRENT_GAS_FLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure.
        /// </summary>
        internal static string CURRENT_PRESSURE {
            get {
                return ResourceManager.GetString("CURRENT_PRESSURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight.
        /// </summary>
        internal static string CURRENT_WEIGHT {
            get {
                return ResourceManager.GetString("CURRENT_WEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        internal static string CUSTOMER {
            get {
                return ResourceManager.GetString("CUSTOMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demoisturization ratio.
        /// </summary>
        internal static string DEMOISTURIZATION_RATIO {
            get {
                return ResourceManager.GetString("DEMOISTURIZATION_RATIO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demoisturizing time.
        /// </summary>
        internal static string DEMOISTURIZING_TIME {
            get {
                return ResourceManager.GetString("DEMOISTURIZING_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard.
        /// </summary>
        internal static string DISCARD_TEST {
            get {
                return ResourceManager.GetString("DISCARD_TEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edge dissolution.
        /// </summary>
        internal static string EDGE_DISSOLUTION {
            get {
                return ResourceManager.GetString("EDGE_DISSOLUTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string EDGE_DISSOLUTION_NO {
            get {
                return ResourceManager.GetString("EDGE_DISSOLUTION_NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string EDGE_DISSOLUTION_YES {
            get {
                return ResourceManager.GetString("EDGE_DISSOLUTION_YES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string ERROR_TITLE {
            get {
                return ResourceManager.GetString("ERROR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Evaluate test.
        /// </summary>
        internal static string EVALUATE_THIS {
            get {
                return ResourceManager.GetString("EVALUATE_THIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export as filter evaluation.
        /// </summary>
        internal static string EXPORT_AS_FILTER_EVALUATION {
            get {
                return ResourceManager.GetString("EXPORT_AS_FILTER_EVALUATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export as raw data.
        /// </summary>
        internal static string EXPORT_AS_RAW_DATA {
            get {
                return ResourceManager.GetString("EXPORT_AS_RAW_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export failed. You surely must quit the Excel program, don&apos;t you?.
        /// </summary>
        internal static string EXPORT_FAILED {
            get {
                return ResourceManager.GetString("EXPORT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported to.
        /// </summary>
        internal static string EXPORTED_TO {
            get {
                return ResourceManager.GetString("EXPORTED_TO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extra.
        /// </summary>
        internal static string EXTRA {
            get {
                return ResourceManager.GetString("EXTRA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter area.
        /// </summary>
        internal static string FILTER_AREA {
            get {
                return ResourceManager.GetString("FILTER_AREA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter cake consistency.
        /// </summary>
        internal static string FILTER_CAKE_CONSISTENCY {
            get {
                return ResourceManager.GetString("FILTER_CAKE_CONSISTENCY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter cake cracking.
        /// </summary>
        internal static string FILTER_CAKE_CRACKING {
            get {
                return ResourceManager.GetString("FILTER_CAKE_CRACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter cake data.
        /// </summary>
        internal static string FILTER_CAKE_DATA {
            get {
                return ResourceManager.GetString("FILTER_CAKE_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dry.
        /// </summary>
        internal static string FILTER_CAKE_DRY {
            get {
                return ResourceManager.GetString("FILTER_CAKE_DRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leathery.
        /// </summary>
        internal static string FILTER_CAKE_LEATHERY {
            get {
                return ResourceManager.GetString("FILTER_CAKE_LEATHERY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moist.
        /// </summary>
        internal static string FILTER_CAKE_MOIST {
            get {
                return ResourceManager.GetString("FILTER_CAKE_MOIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Muddy.
        /// </summary>
        internal static string FILTER_CAKE_MUDDY {
            get {
                return ResourceManager.GetString("FILTER_CAKE_MUDDY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter cloth.
        /// </summary>
        internal static string FILTER_CLOTH {
            get {
                return ResourceManager.GetString("FILTER_CLOTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtration report {0}-{1}.
        /// </summary>
        internal static string FILTER_REPORT_FILENAME {
            // This is a format string with two placeholders, joined by a hyphen.
            get {
                return ResourceManager.GetString("FILTER_REPORT_FILENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measured values.
        /// </summary>
        internal static string FILTRATION_DATA_LABEL {
            get {
                return ResourceManager.GetString("FILTRATION_DATA_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtration pressure difference.
        /// </summary>
        internal static string FILTRATION_PRESSURE_DIFFERENCE {
            get {
                return ResourceManager.GetString("FILTRATION_PRESSURE_DIFFERENCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas breakthrough time.
        /// </summary>
        internal static string GAS_BREAKTHROUGH_TIME {
            get {
                return ResourceManager.GetString("GAS_BREAKTHROUGH_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas flow.
        /// </summary>
        internal static string GAS_FLOW {
            get {
                return ResourceManager.GetString("GAS_FLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas integral during vaporization and demoisturizing.
        /// </summary>
        internal static string GAS_INTEGRAL_DURING_VAPORIZATION_AND_DEMOISTURIZING {
            get {
                return ResourceManager.GetString("GAS_INTEGRAL_DURING_VAPORIZATION_AND_DEMOISTURIZING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas temperature.
        /// </summary>
        internal static string GAS_TEMPERATURE {
            get {
                return ResourceManager.GetString("GAS_TEMPERATURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial suspension weight.
        /// </summary>
        internal static string INITIAL_SUSPENSION_WEIGHT {
            get {
                return ResourceManager.GetString("INITIAL_SUSPENSION_WEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intermediate demoisturizing time.
        /// </summary>
        internal static string INTERMEDIATE_DEMOISTURIZING_TIME {
            get {
                return ResourceManager.GetString("INTERMEDIATE_DEMOISTURIZING_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intermediate demoisturizing time 1.
        /// </summary>
        internal static string INTERMEDIATE_DEMOISTURIZING_TIME_1 {
            get {
                return ResourceManager.GetString("INTERMEDIATE_DEMOISTURIZING_TIME_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intermediate demoisturizing time 2.
        /// </summary>
        internal static string INTERMEDIATE_DEMOISTURIZING_TIME_2 {
            get {
                return ResourceManager.GetString("INTERMEDIATE_DEMOISTURIZING_TIME_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intermediate demoisturizing time 3.
        /// </summary>
        internal static string INTERMEDIATE_DEMOISTURIZING_TIME_3 {
            get {
                return ResourceManager.GetString("INTERMEDIATE_DEMOISTURIZING_TIME_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intermediate demoisturizing time 4.
        /// </summary>
        internal static string INTERMEDIATE_DEMOISTURIZING_TIME_4 {
            get {
                return ResourceManager.GetString("INTERMEDIATE_DEMOISTURIZING_TIME_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lab equipment.
        /// </summary>
        internal static string LAB_EQUIPMENT {
            get {
                return ResourceManager.GetString("LAB_EQUIPMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measured values.
        /// </summary>
        internal static string MEASURED_VALUES {
            get {
                return ResourceManager.GetString("MEASURED_VALUES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("NOT_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not measured.
        /// </summary>
        internal static string NOT_MEASURED_MARKER {
            get {
                return ResourceManager.GetString("NOT_MEASURED_MARKER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes.
        /// </summary>
        internal static string NOTES {
            get {
                return ResourceManager.GetString("NOTES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order number.
        /// </summary>
        internal static string ORDER_NUMBER {
            get {
                return ResourceManager.GetString("ORDER_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressing.
        /// </summary>
        internal static string PRESSING {
            get {
                return ResourceManager.GetString("PRESSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressing pressure.
        /// </summary>
        internal static string PRESSING_PRESSURE {
            get {
                return ResourceManager.GetString("PRESSING_PRESSURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressing time.
        /// </summary>
        internal static string PRESSING_TIME {
            get {
                return ResourceManager.GetString("PRESSING_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure.
        /// </summary>
        internal static string PRESSURE {
            get {
                return ResourceManager.GetString("PRESSURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process step.
        /// </summary>
        internal static string PROCESS_STEP {
            get {
                return ResourceManager.GetString("PROCESS_STEP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product data.
        /// </summary>
        internal static string PRODUCT_DATA {
            get {
                return ResourceManager.GetString("PRODUCT_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product name.
        /// </summary>
        internal static string PRODUCT_LABEL {
            get {
                return ResourceManager.GetString("PRODUCT_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product number.
        /// </summary>
        internal static string PRODUCT_NUMBER_LABEL {
            get {
                return ResourceManager.GetString("PRODUCT_NUMBER_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project number.
        /// </summary>
        internal static string PROJECT_NUMBER {
            get {
                return ResourceManager.GetString("PROJECT_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a number to view.
        /// </summary>
        internal static string PULL_DOWN_NOT_SELECTED {
            get {
                return ResourceManager.GetString("PULL_DOWN_NOT_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtration raw data {0}-{1}.
        /// </summary>
        internal static string RAW_REPORT_FILENAME {
            // This is a format string with two placeholders, joined by a hyphen.
            get {
                return ResourceManager.GetString("RAW_REPORT_FILENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording.
        /// </summary>
        internal static string RECORDING_ACTIVE {
            get {
                return ResourceManager.GetString("RECORDING_ACTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not recording.
        /// </summary>
        internal static string RECORDING_INACTIVE {
            get {
                return ResourceManager.GetString("RECORDING_INACTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording state.
        /// </summary>
        internal static string RECORDING_STATE {
            get {
                return ResourceManager.GetString("RECORDING_STATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Startup Failed: {0}.
        /// </summary>
        internal static string STARTUP_ERROR {
            // This is a format string. {0} receives the error message.
            get {
                return ResourceManager.GetString("STARTUP_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forming cake.
        /// </summary>
        internal static string STEP_DESCRIPTION_CAKE_FORMATION {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_CAKE_FORMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demoisturizing.
        /// </summary>
        internal static string STEP_DESCRIPTION_DEMOISTURIZING {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_DEMOISTURIZING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breaking through to gas.
        /// </summary>
        internal static string STEP_DESCRIPTION_GAS_BREAKTHROUGH {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_GAS_BREAKTHROUGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interim demoisturizing.
        /// </summary>
        internal static string STEP_DESCRIPTION_INTERIM_DEMOISTURIZING {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_INTERIM_DEMOISTURIZING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pause.
        /// </summary>
        internal static string STEP_DESCRIPTION_PAUSE {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_PAUSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressing cake.
        /// </summary>
        internal static string STEP_DESCRIPTION_PRESSING {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_PRESSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vaporizing.
        /// </summary>
        internal static string STEP_DESCRIPTION_VAPORIZATION {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_VAPORIZATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing cake.
        /// </summary>
        internal static string STEP_DESCRIPTION_WASHING {
            get {
                return ResourceManager.GetString("STEP_DESCRIPTION_WASHING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cake formation.
        /// </summary>
        internal static string STEP_SHORT_CAKE_FORMATION {
            get {
                return ResourceManager.GetString("STEP_SHORT_CAKE_FORMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demoisturizing.
        /// </summary>
        internal static string STEP_SHORT_DEMOISTURIZING {
            get {
                return ResourceManager.GetString("STEP_SHORT_DEMOISTURIZING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas breakthrough.
        /// </summary>
        internal static string STEP_SHORT_GAS_BREAKTHROUGH {
            get {
                return ResourceManager.GetString("STEP_SHORT_GAS_BREAKTHROUGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interim demoisturizing.
        /// </summary>
        internal static string STEP_SHORT_INTERIM_DEMOISTURIZING {
            get {
                return ResourceManager.GetString("STEP_SHORT_INTERIM_DEMOISTURIZING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pause.
        /// </summary>
        internal static string STEP_SHORT_PAUSE {
            get {
                return ResourceManager.GetString("STEP_SHORT_PAUSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressing cake.
        /// </summary>
        internal static string STEP_SHORT_PRESSING {
            get {
                return ResourceManager.GetString("STEP_SHORT_PRESSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vaporizing.
        /// </summary>
        internal static string STEP_SHORT_VAPORIZATION {
            get {
                return ResourceManager.GetString("STEP_SHORT_VAPORIZATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing cake.
        /// </summary>
        internal static string STEP_SHORT_WASHING {
            get {
                return ResourceManager.GetString("STEP_SHORT_WASHING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coagulant concentration.
        /// </summary>
        internal static string SUSPENSION_CONCENTRATION_LABEL {
            get {
                return ResourceManager.GetString("SUSPENSION_CONCENTRATION_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mineral suspension.
        /// </summary>
        internal static string SUSPENSION_LABEL {
            get {
                return ResourceManager.GetString("SUSPENSION_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coagulant temperature.
        /// </summary>
        internal static string SUSPENSION_TEMPERATURE_LABEL {
            get {
                return ResourceManager.GetString("SUSPENSION_TEMPERATURE_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tare.
        /// </summary>
        internal static string TARE {
            get {
                return ResourceManager.GetString("TARE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Testing finished.
        /// </summary>
        internal static string TEST_FINISHED {
            get {
                return ResourceManager.GetString("TEST_FINISHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished.
        /// </summary>
        internal static string TEST_FINISHED_TITLE {
            get {
                return ResourceManager.GetString("TEST_FINISHED_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test id.
        /// </summary>
        internal static string TEST_ID_TITLE {
            get {
                return ResourceManager.GetString("TEST_ID_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test running. Can&apos;t open new test.
        /// </summary>
        internal static string TEST_RUNNING {
            get {
                return ResourceManager.GetString("TEST_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transition error {0}.
        /// </summary>
        internal static string TRANSITION_ERROR {
            // This is a format string. {0} receives the transition that failed.
            get {
                return ResourceManager.GetString("TRANSITION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas breakthrough was used.
        /// </summary>
        internal static string USE_GAS_BREAKTHROUGH {
            get {
                return ResourceManager.GetString("USE_GAS_BREAKTHROUGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vaporizing.
        /// </summary>
        internal static string VAPORIZATION {
            get {
                return ResourceManager.GetString("VAPORIZATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vaporizing time.
        /// </summary>
        internal static string VAPORIZATION_TIME {
            get {
                return ResourceManager.GetString("VAPORIZATION_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing cake.
        /// </summary>
        internal static string WASHING {
            get {
                return ResourceManager.GetString("WASHING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing amount 1.
        /// </summary>
        internal static string WASHING_AMOUNT_1 {
            get {
                return ResourceManager.GetString("WASHING_AMOUNT_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing amount 2.
        /// </summary>
        internal static string WASHING_AMOUNT_2 {
            get {
                return ResourceManager.GetString("WASHING_AMOUNT_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing amount 3.
        /// </summary>
        internal static string WASHING_AMOUNT_3 {
            get {
                return ResourceManager.GetString("WASHING_AMOUNT_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of washing medium.
        /// </summary>
        internal static string WASHING_FLUID_AMOUNT {
            get {
                return ResourceManager.GetString("WASHING_FLUID_AMOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing medium temperature.
        /// </summary>
        internal static string WASHING_FLUID_TEMPERATURE {
            get {
                return ResourceManager.GetString("WASHING_FLUID_TEMPERATURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing fluid.
        /// </summary>
        internal static string WASHING_MEDIUM {
            get {
                return ResourceManager.GetString("WASHING_MEDIUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing passes.
        /// </summary>
        internal static string WASHING_PASS_COUNT {
            get {
                return ResourceManager.GetString("WASHING_PASS_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing time 1.
        /// </summary>
        internal static string WASHING_TIME_1 {
            get {
                return ResourceManager.GetString("WASHING_TIME_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing time 2.
        /// </summary>
        internal static string WASHING_TIME_2 {
            get {
                return ResourceManager.GetString("WASHING_TIME_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washing time 3.
        /// </summary>
        internal static string WASHING_TIME_3 {
            get {
                return ResourceManager.GetString("WASHING_TIME_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight.
        /// </summary>
        internal static string WEIGHT {
            get {
                return ResourceManager.GetString("WEIGHT", resourceCulture);
            }
        }
    }
}
