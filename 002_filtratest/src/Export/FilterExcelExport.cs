/*
 * Produces the filter report. The shared content from WriteCommon goes into the template of the
 * config's Filter() export section, which is saved under the FILTER_REPORT_FILENAME pattern with
 * the test number as tag.
 */
using filtratest.Domain;
using filtratest.Utils;

namespace filtratest.Export
{
    class FilterExcelExport : BasicExcelExport
    {
        public FilterExcelExport(DataModel dataModel)
            : base(dataModel, new ConfiguredExporter(dataModel.Config.Filter(), dataModel.TestNumber))
        {
        }

        public override string Run()
        {
            WriteCommon();
            return exporter.Write(new TranslationKey("FILTER_REPORT_FILENAME"));
        }
    }
}
