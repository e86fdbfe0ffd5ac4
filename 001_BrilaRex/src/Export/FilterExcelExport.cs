/*
 * Produces the filter report: the base class fills in the common fields, then the template is
 * saved under the filter report filename and that name is returned.
 */
using BrilaRex.Domain;
using BrilaRex.Utils;

namespace BrilaRex.Export
{
    class FilterExcelExport : BasicExcelExport
    {
        public FilterExcelExport(DataModel dataModel) : base(dataModel,
                new ConfiguredExporter(dataModel.Config.Filter(), dataModel.TestNumber))
        {
        }

        public override string Run()
        {
            WriteCommon();
            return this.exporter.Write(new TranslationKey("FILTER_REPORT_FILENAME"));
        }
    }
}
