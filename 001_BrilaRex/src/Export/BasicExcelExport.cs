/*
 * Fills a configured spreadsheet template from the data model. WriteCommon writes the test number
 * and the form and after-test-form fields to named cells. It then writes phase timings and the gas
 * integral only when they are present. Last, it writes the measurement protocol as columns below
 * named header cells. Both fields are public and set once in the constructor, and subclasses
 * provide Run, which returns a string.
 */
using BrilaRex.Domain;
using Optional;
using Optional.Collections;
using System;
using System.Linq;
using System.Resources;
using static BrilaRex.Utils.Translated;

namespace BrilaRex.Export
{
    abstract class BasicExcelExport : IExcelExport
    {
        /// <summary>
        /// Every column is projected from the same entries sequence, so row n of each column
        /// belongs to the same protocol entry. The Select queries are deferred and are enumerated
        /// inside SetBelow.
        /// </summary>
        private void WriteSeriesPlotCells()
        {
            var entries = dataModel.MeasurementProtocol.All;

            var steps = entries.Select(e => e.Step);
            var time = entries.Select(e => e.RelativeRunningTime);
            var weights = entries.Select(e => e.Values.Weight);
            var flows  = entries.Select(e => e.Values.Flow);
            var pressures = entries.Select(e => e.Values.Pressure);
            var extra = entries.Select(e => e.Values.ExtraValue);

            exporter.SetBelow("series.step", steps,
                (step, cell) => cell.SetCellValue(step.Denomination));

            // Running time is written as seconds, so 1 min 30 s becomes 90.
            exporter.SetBelow("series.time", time, 
                (time, cell) => cell.SetCellValue(time.TotalSeconds));

            exporter.SetBelow("series.weight", weights,
                (weight, cell) => cell.SetCellValue(weight.Value));

            exporter.SetBelow("series.flow", flows,
                (flow, cell) => cell.SetCellValue(flow.Value));

            exporter.SetBelow("series.pressure", pressures,
                (pressure, cell) => cell.SetCellValue(pressure.Value));

            exporter.SetBelow("series.extra", extra,
                (extra, cell) => cell.SetCellValue(extra.Value));
        }

        public readonly DataModel dataModel;
        public readonly ConfiguredExporter exporter;

        public BasicExcelExport(DataModel dataModel, ConfiguredExporter exporter)
        {
            this.dataModel = dataModel;
            this.exporter = exporter;
        }

        /// <summary>
        /// Maps the protocol's calibration curve index to a translated label: 0 gives setting 1,
        /// and 1 gives setting 2. Any other index throws ArgumentException. Because WriteCommon
        /// calls this before writing timings and series, a bad index stops the export partway.
        /// </summary>
        public string CalibrationCurveTextFor(int index) 
        {
            switch (index)
            {
                case 0:
                    return FromKey("CALIBRATION_CURVE_SETTING_1");

                case 1:
                    return FromKey("CALIBRATION_CURVE_SETTING_2");

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Order of writing: scalar form fields, then the calibration curve, optional timings, the
        /// gas integral and finally the series columns.
        /// </summary>
        public void WriteCommon()
        {
            var form = dataModel.Form;
            var afterForm = dataModel.AfterTestForm;

            exporter.Set("test.number", dataModel.TestNumber);
            exporter.Set("date.time", form.Date);
            exporter.Set("project.number", form.ProjectNumber);
            exporter.Set("purchase.order.number", form.PurchaseOrderNumber);
            exporter.Set("client", form.Client);
            exporter.Set("test.operator", form.TestOperator);
            exporter.Set("lab.equipment", form.LabEquipment);
            exporter.Set("valid.for.analysis", afterForm.ValidForAnalysis);
            exporter.Set("remarks", afterForm.Notes);
            exporter.Set("product", form.Product);
            exporter.Set("product.number", form.ProductNumber);
            exporter.Set("solid.density", form.SolidDensity);
            exporter.Set("liquid.density", form.LiquidDensity);
            exporter.Set("dyn.viscosity", form.DynamicViscosity);
            exporter.Set("suspension.concentration", form.SuspensionConcentration);
            exporter.Set("suspension.temperature", form.SuspensionTemperature);
            exporter.Set("flocculant.type", form.FlocculantType);
            exporter.Set("flocculant.concentration", form.FlocculantConcentration);
            exporter.Set("flocculant.amount", form.FlocculantAmount);
            exporter.Set("washing.medium", form.WashingMedium);
            exporter.Set("washing.fluid.temperature", form.WashingFluidTemperature);
            // At most three washing amounts are written. ElementAtOrNone yields None when the list
            // is shorter, so missing passes are handed to Set as None instead of throwing.
            exporter.Set("washing.amount.1", form.WashingPassFluidAmount.ElementAtOrNone(0));
            exporter.Set("washing.amount.2", form.WashingPassFluidAmount.ElementAtOrNone(1));
            exporter.Set("washing.amount.3", form.WashingPassFluidAmount.ElementAtOrNone(2));
            exporter.Set("gas.temperature", form.GasTemperature);
            exporter.Set("filter.cloth", form.FilterCloth);
            exporter.Set("filter.area", form.FilterArea);
            exporter.Set("filtration.pressure.difference", form.CakeFormationPressure);
            exporter.Set("demoisturization.ratio", form.DemoisturizationRatio);
            exporter.Set("press.pressure", form.PressPressure);
            exporter.Set("cake.consistency", afterForm.CakeConsistency);
            exporter.Set("cake.cracking", afterForm.CakeCracking);
            exporter.Set("edge.dissolution", afterForm.EdgeDissolution);
            exporter.Set("cake.height", afterForm.CakeHeight);
            exporter.Set("cake.weight.moist.tare", afterForm.CakeWeight);
            exporter.Set("tare", afterForm.Tare);
            exporter.Set("initial.suspension.weight", afterForm.InitialSuspensionWeight);
            exporter.Set("calibration.curve", CalibrationCurveTextFor(dataModel.MeasurementProtocol.CalibrationCurveIndex));

            // If no timings are present, none of the timing cells below are set.
            dataModel.Timings.MatchSome(timings =>
            {
                exporter.Set("cake.formation.time", timings.CakeFormationTime);

                // Cell keys are numbered from 1. With two intermediate demoisturizing times, the
                // keys "intermediate.demoisturization.time.1" and ".2" are written.
                for (var i = 0; i < timings.IntermediateDemoisturizing.Count; ++i)
                {
                    exporter.Set($"intermediate.demoisturization.time.{i + 1}", timings.IntermediateDemoisturizing[i]);
                }

                for (var i = 0; i < timings.CakeWash.Count; ++i)
                {
                    exporter.Set($"wash.time.{i + 1}", timings.CakeWash[i]);
                }

                // Optional phase times are set only when present, so absent ones leave their cells
                // unwritten.
                timings.Press.MatchSome(time => exporter.Set("press.time", time));
                timings.Extra.MatchSome(time => exporter.Set("extra.time", time));
                timings.GasBreakthrough.MatchSome(time => exporter.Set("gas.breakthrough.time", time));
                exporter.Set("demoisturization.time", timings.Demoisturizing);
            });

            // The gas integral cell is set only when the data model holds a value.
            dataModel.GasIntegralForArea.MatchSome(gasIntegral => exporter.Set("gas.integral", gasIntegral));

            WriteSeriesPlotCells();
        }

        /// <summary>
        /// Each concrete export implements Run, which returns a string.
        /// </summary>
        public abstract string Run();
    }
}
