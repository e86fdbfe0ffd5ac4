/*
 * Bundles the state shared during a test: the measurement protocol, the input forms,
 * configuration, store and version. It listens on the event bus for TestFinished, then clears the
 * after-test form and keeps the step timings that came with the message. GasIntegralForArea
 * divides the protocol's gas integral by the filter area from the form. TestNumber joins a
 * configured prefix with a counter kept in the store.
 */
using System;
using filtratest.Utils;
using Optional;
using Optional.Unsafe;

namespace filtratest.Domain
{
    public class DataModel
    {
        public DataModel(EventBus eventBus, Configuration config, string version)
        {
            MeasurementProtocol = new MeasurementProtocol(eventBus);
            Form = new Form();
            Config = config;
            Store = new Store();
            AfterTestForm = new AfterTestForm();
            Version = version;

            // The handler is registered only after every member is assigned, so it always finds
            // AfterTestForm set.
            eventBus.Subscribe<TestFinished>(message =>
            {
                AfterTestForm.Reset();
                Timings = Optional.Option.Some(message.Timings);
            });
        }

        public MeasurementProtocol MeasurementProtocol { get; }
        public Form Form { get; }
        internal Configuration Config { get; }
        internal Store Store { get; }
        public AfterTestForm AfterTestForm { get; }
        public string Version { get; }
        
        
        /// <summary>
        /// Stays at its default until a TestFinished message arrives.
        /// </summary>
        public Optional.Option<TestTimings> Timings { get; private set; }

        public Optional.Option<double> GasIntegralForArea
        {
            get
            {
                // A zero or negative area is refused. Before a test has finished no integral
                // exists. Both cases give None.
                if (Form.FilterArea <= 0 || !MeasurementProtocol.GasIntegral.HasValue)
                {
                    return Optional.Option.None<double>();
                }

                // The integral is scaled by 10 before dividing: an integral of 0.5 with an area of
                // 25 gives 5 / 25 = 0.2.
                var integralInMl =
                    10 * MeasurementProtocol.GasIntegral.ValueOrFailure();
                return (integralInMl / Form.FilterArea).Some();
            }
        }

        /// <summary>
        /// The counter is padded to seven digits, so a counter of 42 gives the prefix followed by
        /// 0000042.
        /// </summary>
        public string TestNumber =>
            $"{Config.TestNumberPrefix()}{Store.GetTestNumberCounter():0000000.}";
    }
}
