/*
 * Drives filtratest test runs on emulated devices and checks what the data model records from the
 * event bus. RunTest builds the steps from the form, polls the process and marks each step to
 * continue, so a run ends without user input. SetUp loads the configuration from the copied
 * defaults and shortens acquisition to 10 ms. The gas integral test publishes hand-made events
 * instead, to check the arithmetic without devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using filtratest;
using filtratest.Domain;
using filtratest.Utils;
using Optional.Unsafe;
using Xunit;

namespace Tests.filtratest
{
    public class RunTests : WorkingFolder
    {
        /// <summary>
        /// Runs a test as the running page does: steps from the form, the process polled, any key
        /// advancing a step.
        /// </summary>
        internal static void RunTest(EventBus bus, DataModel dataModel)
        {
            var steps = TestStepList.Build(new TestSpecificationAdaptor(dataModel.Form));
            var process = new TestProcess(bus, steps, dataModel.Form.AcquisitionInterval,
                new HardwareControlWithFailSafe(dataModel.Config));
            // Poll returns false when the run ends. Marking continue after every poll advances any
            // step waiting for a key, and the 30 ms sleep allows several 10 ms acquisitions per
            // poll.
            while (process.Poll())
            {
                Thread.Sleep(30);
                process.MarkForContinue();
            }
        }

        internal static DataModel SetUp(EventBus bus)
        {
            // PrepareAndLoad needs filtratest.defaults.ini in the working folder, so each caller
            // copies it first.
            var dataModel = new DataModel(bus, Configuration.PrepareAndLoad(), "");
            dataModel.Form.SetupNew(dataModel.Config.Defaults());
            dataModel.Form.AcquisitionInterval = TimeSpan.FromMilliseconds(10);
            // Washing must be on for the step order asserted in the first test.
            dataModel.Form.WashingEnabled = true;
            return dataModel;
        }

        [Fact]
        public void ATestRunsWithTheEmulatedDevicesAndRecordsTaredValues()
        {
            Copy("filtratest.defaults.ini");
            var bus = new EventBus();
            var dataModel = SetUp(bus);
            var stepsSeen = new List<StepType>();
            var raw = new List<MeasuredValues>();
            bus.Subscribe<StepChanged>(message => stepsSeen.Add(message.Step.Description.Type));
            // Clearing on TestStarted keeps only the values of this run.
            bus.Subscribe<TestStarted>(message => raw.Clear());
            // Only values from recording steps are kept. Without this filter, raw and protocol
            // entries would not line up index by index.
            bus.Subscribe<NewValues>(message => { if (message.Step.IsRecording) raw.Add(message.Values); });

            RunTest(bus, dataModel);

            Assert.Equal(string.Join(",", new[] { StepType.Pause, StepType.CakeFormation, StepType.IntermediateDemoisturizing,
                StepType.Pause, StepType.Washing, StepType.Demoisturizing }), string.Join(",", stepsSeen));
            var timings = dataModel.Timings.ValueOrFailure();
            Assert.Single(timings.CakeWash);
            Assert.Single(timings.IntermediateDemoisturizing);
            Assert.True(timings.Demoisturizing > TimeSpan.Zero);

            var entries = dataModel.MeasurementProtocol.All.ToList();
            Assert.Equal(raw.Count, entries.Count);
            // The first recorded weight is the tare. Each protocol weight equals the raw weight
            // minus it, so the first entry is 0.
            var tare = raw[0].Weight.ValueOrFailure().Value;
            for (int i = 0; i < entries.Count; i++)
                Assert.Equal(raw[i].Weight.ValueOrFailure().Value - tare, entries[i].Values.Weight.ValueOrFailure().Value);
            Assert.Equal(0.0, entries[0].Values.Weight.ValueOrFailure().Value);
            // Area 20 comes from the defaults, so the value is 10 × integral / 20; an integral of
            // 0.75 gives 0.375.
            Assert.Equal(10 * dataModel.MeasurementProtocol.GasIntegral.ValueOrFailure() / 20.0,
                dataModel.GasIntegralForArea.ValueOrFailure(), 9);
        }

        [Fact]
        public void TheGasIntegralCountsOnlyDemoisturizingAndVaporizationIntervalsPerArea()
        {
            Copy("filtratest.defaults.ini");
            var bus = new EventBus();
            var dataModel = SetUp(bus);
            var start = new DateTime(2026, 1, 1);
            MeasuredValues Flow(double litersPerHour) => new MeasuredValues(Optional.Option.None<Gram>(),
                Optional.Option.Some(new LiterPerHour(litersPerHour)), Optional.Option.None<Pressure>(), Optional.Option.None<ExtraValue>());

            bus.Publish(new TestStarted(start, MeasuredValues.CreateEmpty()));
            // This reading lies before vaporization, so its 500 L/h is not counted.
            bus.Publish(new NewValues(new StepDescription(StepType.CakeFormation), start, Flow(500)));
            bus.Publish(new NewValues(new StepDescription(StepType.Vaporization), start.AddSeconds(36), Flow(100)));
            bus.Publish(new NewValues(new StepDescription(StepType.Demoisturizing), start.AddSeconds(72), Flow(50)));
            // This reading has no flow, so the interval from 72 s to 108 s adds nothing.
            bus.Publish(new NewValues(new StepDescription(StepType.Demoisturizing), start.AddSeconds(108), MeasuredValues.CreateEmpty()));
            bus.Publish(new TestFinished(new TestTimings(), new List<TestStep>()));

            // Only vaporization to demoisturizing counts: (100 + 50) / 2 L/h for 0.01 h.
            Assert.Equal(0.75, dataModel.MeasurementProtocol.GasIntegral.ValueOrFailure(), 9);
            // 36 s is 0.01 h, so 75 L/h × 0.01 h = 0.75 L, and per area 10 × 0.75 / 20 = 0.375.
            Assert.Equal(10 * 0.75 / 20, dataModel.GasIntegralForArea.ValueOrFailure(), 9);
            dataModel.Form.FilterArea = 0;
            // With a filter area of zero, no value is given instead of dividing by zero.
            Assert.False(dataModel.GasIntegralForArea.HasValue);
        }
    }
}
