/*
 * Runs a scripted test through the EventBus and checks what DataModel builds from it. This covers
 * the tared protocol entries, running times without the pause, the gas integral, the end screen's
 * texts and the Excel filter report. It then checks that ending the test advances the test number.
 * RunTest creates DataModel before its first Publish so that it receives every message, in the
 * order a test publishes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrilaRex.Domain;
using BrilaRex.Export;
using BrilaRex.UI;
using BrilaRex.Utils;
using NPOI.SS.UserModel;
using Optional;
using Optional.Unsafe;
using Xunit;

namespace Tests.BrilaRex
{
    public class ProtocolTests : WorkingFolder
    {
        private static readonly DateTime Start = new DateTime(2026, 1, 1, 10, 0, 0);

        private static MeasuredValues Weighing(double grams) =>
            new MeasuredValues { Weight = Option.Some(Gram.From(grams)), Flow = Option.Some(new LiterPerHour(1)) };

        /// <summary>
        /// The messages TestProcess publishes for a test with a pause between cake formation and
        /// washing, and 3 l of gas from the gas controller.
        /// </summary>
        private static DataModel RunTest(EventBus bus)
        {
            var dataModel = new DataModel(bus, Configuration.PrepareAndLoad(), "");
            var cakeFormation = new StepDescription(StepType.CakeFormation);
            // Washing index 0 is the first wash, which the report shows as "Washing cake 1".
            var washing = new StepDescription(StepType.Washing, 0);
            var pause = new TestStep(new StepDescription(StepType.Pause), Option.None<Pressure>(), (t, d) => { });
            var timings = new TestTimings { CakeFormationTime = TimeSpan.FromSeconds(12.345) };
            timings.CakeWash.Add(TimeSpan.FromSeconds(5));

            bus.Publish(new TestStarted(Start, new MeasuredValues(), 1));
            bus.Publish(new NewValues(cakeFormation, Start, Weighing(100)));
            bus.Publish(new NewValues(cakeFormation, Start.AddSeconds(10), Weighing(130)));
            bus.Publish(new StepChanged(pause, new List<TestStep> { pause }));
            bus.Publish(new NewValues(pause.Description, Start.AddSeconds(20), Weighing(140)));
            bus.Publish(new NewValues(washing, Start.AddSeconds(40), Weighing(150)));
            bus.Publish(new NewValues(washing, Start.AddSeconds(45), Weighing(155)));
            bus.Publish(new TestFinished(timings, new List<TestStep>(), 3f, false));
            return dataModel;
        }

        [Fact]
        public void TheProtocolTaresTheWeightLeavesPausesOutOfTheRunningTimeAndTakesTheGasIntegral()
        {
            Copy("BrilaRex.defaults.ini");
            var bus = new EventBus();
            var live = new List<double>();
            bus.Subscribe<NewValuesWithTare>(message => live.Add(message.Values.Weight.ValueOrFailure().Value));

            var dataModel = RunTest(bus);

            var entries = dataModel.MeasurementProtocol.All.ToList();
            // The first weight, 100 g, is the tare, so 130, 150 and 155 g become 30, 50 and 55 g.
            // The 140 g read during the pause is left out of the protocol, but the live
            // NewValuesWithTare messages still carry it as 40.
            Assert.Equal(new[] { 0.0, 30, 50, 55 }, entries.Select(e => e.Values.Weight.ValueOrFailure().Value));
            // The pause runs from 10 s to 40 s, so its 30 s are taken off later times: 40 s
            // becomes 10 and 45 s becomes 15.
            Assert.Equal(new[] { 0.0, 10, 10, 15 }, entries.Select(e => e.RelativeRunningTime.TotalSeconds));
            Assert.Equal(new[] { 0.0, 30, 40, 50, 55 }, live);
            Assert.Equal(1, dataModel.MeasurementProtocol.CalibrationCurveIndex);
            Assert.Equal(1.5, dataModel.GasIntegralForArea.ValueOrFailure(), 9);

            var endModel = new EndModel(dataModel);
            // Times show with two decimals, so 12.345 s becomes "12.35"; times never recorded read
            // "Not measured".
            Assert.Equal("12.35", endModel.CakeFormationTime);
            Assert.Equal("5.00", endModel.WashingTime1);
            Assert.Equal("Not measured", endModel.WashingTime2);
            Assert.Equal("Not measured", endModel.PressingTime);
            Assert.Equal("1.50", endModel.GasIntegralForArea);
        }

        [Fact]
        public void TheFilterReportHoldsTheTestAndEndingTheTestCountsUp()
        {
            Copy("BrilaRex.defaults.ini");
            Copy("templates/brilarex.xlsx");
            var dataModel = RunTest(new EventBus());
            dataModel.Form.ProjectNumber = "P-9";

            var file = new FilterExcelExport(dataModel).Run();
            ISheet sheet;
            using (var stream = File.OpenRead(System.IO.Path.Combine("exports", file)))
                sheet = WorkbookFactory.Create(stream).GetSheetAt(0);

            Assert.StartsWith("Filtration report BR0000001-", file);
            Assert.Equal("BR0000001", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("P-9", sheet.GetRow(2).GetCell(1).StringCellValue);
            // CalibrationCurveIndex 1 is shown one-based as "Calibration curve 2". The report
            // keeps the cake formation time at full precision, 12.345, unlike the end screen.
            Assert.Equal("Calibration curve 2", sheet.GetRow(37).GetCell(1).StringCellValue);
            Assert.Equal(12.345, sheet.GetRow(38).GetCell(1).NumericCellValue, 9);
            Assert.Equal(1.5, sheet.GetRow(50).GetCell(1).NumericCellValue, 9);
            Assert.Equal("Washing cake 1", sheet.GetRow(4).GetCell(3).StringCellValue);
            Assert.Equal(55.0, sheet.GetRow(4).GetCell(5).NumericCellValue);

            // EndTest stores the finished test, so a new DataModel on the same configuration gets
            // the next number.
            dataModel.Store.EndTest(dataModel.Form);
            Assert.Equal("BR0000002", new DataModel(new EventBus(), dataModel.Config, "").TestNumber);
        }
    }
}
