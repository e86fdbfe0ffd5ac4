/*
 * Fills named cells of a spreadsheet export from one test's data model. Subclasses supply the
 * fields and implement Run; WriteCommon writes what every export shares. It writes the form, the
 * after-test form, the timings if present and the gas integral if present, each as a dotted key
 * passed to exporter.Set. It then writes the measurement protocol as columns of values through
 * exporter.SetBelow.
 */
using filtratest.Domain;
using Optional.Collections;
using System;
using System.Linq;

namespace filtratest.Export
{
    /// <summary>
    /// Both fields are set once by the constructor, and subclasses read them when they write their
    /// own keys.
    /// </summary>
    abstract class BasicExcelExport : IExcelExport
    {
        public readonly DataModel dataModel;
        public readonly ConfiguredExporter exporter;

        public abstract string Run();

        public BasicExcelExport(DataModel dataModel, ConfiguredExporter exporter)
        {
            this.dataModel = dataModel;
            this.exporter = exporter;
        }

        /// <summary>
        /// Writes scalar fields first, then the optional timing and gas values, then the series
        /// columns built from every protocol entry.
        /// </summary>
        public void WriteCommon()
        {
            var form = dataModel.Form;
            var afterTestForm = dataModel.AfterTestForm;
            exporter.Set("test.number", dataModel.TestNumber);
            exporter.Set("date.time", form.Date);
            exporter.Set("project.number", form.ProjectNumber);
            exporter.Set("purchase.order.number", form.PurchaseOrderNumber);
            exporter.Set("client", form.Client);
            exporter.Set("test.operator", form.TestOperator);
            exporter.Set("lab.equipment", form.LabEquipment);
            exporter.Set("valid.for.analysis", afterTestForm.ValidForAnalysis);
            exporter.Set("remarks", afterTestForm.Notes);
            exporter.Set("product", form.Product);
            exporter.Set("product.number", form.ProductNumber);
            exporter.Set("suspension.concentration", form.SuspensionConcentration);
            exporter.Set("suspension.temperature", form.SuspensionTemperature);
            exporter.Set("flocculant.type", form.FlocculantType);
            exporter.Set("flocculant.concentration", form.FlocculantConcentration);
            exporter.Set("flocculant.amount", form.FlocculantAmount);
            exporter.Set("washing.medium", form.WashingMedium);
            exporter.Set("washing.fluid.temperature", form.WashingFluidTemperature);
            // ElementAtOrNone returns an empty option when a pass is missing. With two washing
            // passes, washing.amount.3 is given none instead of throwing.
            exporter.Set("washing.amount.1", form.WashingPassFluidAmount.ElementAtOrNone(0));
            exporter.Set("washing.amount.2", form.WashingPassFluidAmount.ElementAtOrNone(1));
            exporter.Set("washing.amount.3", form.WashingPassFluidAmount.ElementAtOrNone(2));
            exporter.Set("gas.temperature", form.GasTemperature);
            exporter.Set("filter.cloth", form.FilterCloth);
            exporter.Set("filter.area", form.FilterArea);
            exporter.Set("filtration.pressure.difference", form.FilterPressureDifference);
            exporter.Set("demoisturization.ratio", form.DemoisturizationRatio);
            exporter.Set("press.pressure", form.PressPressure);
            exporter.Set("cake.consistency", afterTestForm.CakeConsistency);
            exporter.Set("cake.cracking", afterTestForm.CakeCracking);
            exporter.Set("edge.dissolution", afterTestForm.EdgeDissolution);
            exporter.Set("cake.height", afterTestForm.CakeHeight);
            exporter.Set("cake.weight.moist.tare", afterTestForm.CakeWeight);
            exporter.Set("tare", afterTestForm.Tare);
            exporter.Set("initial.suspension.weight", afterTestForm.InitialSuspensionWeight);

            // When the data model has no timings, none of the timing keys below is written.
            dataModel.Timings.MatchSome(
                timings =>
                {
                    exporter.Set("cake.formation.time", timings.CakeFormationTime);
                    // Keys are numbered from 1 and there is one per list entry. Two intermediate
                    // demoisturizing times give intermediate.demoisturization.time.1 and .2.
                    foreach (var i in Enumerable.Range(0, timings.IntermediateDemoisturizing.Count))
                    {
                        exporter.Set($"intermediate.demoisturization.time.{i + 1}", timings.IntermediateDemoisturizing[i]);
                    }
                    foreach (var i in Enumerable.Range(0, timings.CakeWash.Count))
                    {
                        exporter.Set($"wash.time.{i + 1}", timings.CakeWash[i]);
                    }
                    // These three times are optional. Each key is written only when its value is
                    // present.
                    timings.Press.MatchSome(time => exporter.Set("press.time", time));
                    timings.Vaporization.MatchSome(time => exporter.Set("vaporization.time", time));
                    timings.GasBreakthrough.MatchSome(time => exporter.Set("gas.breakthrough.time", time));
                    exporter.Set("demoisturization.time", timings.Demoisturizing);
                }
            );

            dataModel.GasIntegralForArea.MatchSome(gasIntegral => exporter.Set("gas.integral", gasIntegral));

            // Each projection takes one field from every protocol entry in the same order.
            // Position n in every series therefore belongs to the same entry.
            var protocol = dataModel.MeasurementProtocol.All;
            var steps = protocol.Select(e => e.Step);
            var times = protocol.Select(e => e.RelativeRunningTime);
            var weights = protocol.Select(e => e.Values.Weight);
            var flows = protocol.Select(e => e.Values.Flow);
            var pressures = protocol.Select(e => e.Values.Pressure);
            var extras = protocol.Select(e => e.Values.ExtraValue);

            // Each callback turns one element into a cell value: the step's denomination, the time
            // in seconds (a running time of 1.5 minutes gives 90), or a measurement's Value.
            exporter.SetBelow("series.step", steps, (step, cell) => cell.SetCellValue(step.Denomination));
            exporter.SetBelow("series.time", times, (time, cell) => cell.SetCellValue(time.TotalSeconds));
            exporter.SetBelow("series.weight", weights, (weight, cell) => cell.SetCellValue(weight.Value));
            exporter.SetBelow("series.flow", flows, (flow, cell) => cell.SetCellValue(flow.Value));
            exporter.SetBelow("series.pressure", pressures, (pressure, cell) => cell.SetCellValue(pressure.Value));
            exporter.SetBelow("series.extra", extras, (extra, cell) => cell.SetCellValue(extra.Value));
        }
    }
}
