/*
 * Produces the raw report. WriteCommon fills the template of the config's Raw() export section,
 * which is saved under the RAW_REPORT_FILENAME pattern with the test number as tag.
 */
using filtratest.Domain;
using filtratest.Utils;

namespace filtratest.Export
{
    class RawExcelExport : BasicExcelExport
    {
        public RawExcelExport(DataModel dataModel)
            : base(dataModel, new ConfiguredExporter(dataModel.Config.Raw(), dataModel.TestNumber))
        {
        }

        public override string Run()
        {
            WriteCommon();
            return exporter.Write(new TranslationKey("RAW_REPORT_FILENAME"));
        }
    }
}
