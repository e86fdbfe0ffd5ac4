/*
 * Named constants for the mode words emulated, real and none. ExtraMeasureConfiguration.Enabled
 * compares against the same "none" text.
 */
namespace filtratest.Utils
{
    class ModuleMode
    {
        public const string EMULATED = "emulated";
        public const string REAL = "real";
        public const string NONE = "none";
    }
}
