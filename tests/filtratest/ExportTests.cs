/*
 * Runs a full emulated test and exports it with the raw and filter Excel exports into copies of
 * the shipped template. It reads the first sheet back to check cells. It then checks that the
 * stored counter gives the next test number to a fresh DataModel.
 */
using System.IO;
using System.Linq;
using filtratest.Domain;
using filtratest.Export;
using filtratest.Utils;
using NPOI.SS.UserModel;
using Xunit;

namespace Tests.filtratest
{
    public class ExportTests : WorkingFolder
    {
        private static ISheet Open(string file)
        {
            // Run returns a name relative to the exports folder.
            using (var stream = File.OpenRead(System.IO.Path.Combine("exports", file)))
                return WorkbookFactory.Create(stream).GetSheetAt(0);
        }

        [Fact]
        public void RawAndFilterExportsWriteTheRunIntoTheTemplateAndTheTestNumberCountsUp()
        {
            Copy("filtratest.defaults.ini");
            Copy("templates/filtratest.xlsx");
            var bus = new EventBus();
            var dataModel = RunTests.SetUp(bus);
            dataModel.Form.ProjectNumber = "P-42";
            RunTests.RunTest(bus, dataModel);
            // This is set after the run, and the raw sheet shows it on row 27, so the export reads
            // the after-test form when it runs.
            dataModel.AfterTestForm.CakeConsistency = FilterCakeConsistency.Moist;
            var entries = dataModel.MeasurementProtocol.All.ToList();

            var raw = Open(new RawExcelExport(dataModel).Run());
            Assert.Equal("Raw data", raw.SheetName);
            Assert.Equal("FT0000001", raw.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("P-42", raw.GetRow(2).GetCell(1).StringCellValue);
            Assert.Equal("Moist", raw.GetRow(27).GetCell(1).StringCellValue);
            // With n entries, the last one lands on row n. Column 3 holds its step name and column
            // 4 its running time in seconds.
            Assert.Equal(entries.Last().Step.Denomination, raw.GetRow(entries.Count).GetCell(3).StringCellValue);
            Assert.Equal(entries.Last().RelativeRunningTime.TotalSeconds, raw.GetRow(entries.Count).GetCell(4).NumericCellValue, 9);

            var filter = Open(new FilterExcelExport(dataModel).Run());
            Assert.Equal("Filter report", filter.SheetName);
            Assert.Equal("FT0000001", filter.GetRow(0).GetCell(1).StringCellValue);

            dataModel.Store.IncrementTestNumberCounter();
            // The counter is kept in the store, so a new DataModel on the same configuration reads
            // the incremented number.
            Assert.Equal("FT0000002", new DataModel(bus, dataModel.Config, "").TestNumber);
        }
    }
}
