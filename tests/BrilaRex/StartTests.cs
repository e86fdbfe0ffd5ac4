/*
 * Starts the data model and devices from the shipped defaults file and checks the values they
 * begin with. It also builds the devices' part of the dependency-injection container, which
 * DeviceTests reuses. Configuration.PrepareAndLoad leaves a BrilaRex.ini in the working folder,
 * and each new DataModel reads the form, test number and stored values through that configuration.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BrilaRex.Domain;
using BrilaRex.Domain.Modules;
using BrilaRex.Utils;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Tests.BrilaRex
{
    public class StartTests : WorkingFolder
    {
        /// <summary>
        /// The devices' part of the program's container: the configuration, the gas controller's
        /// connection and the scoped gas and aux control factories.
        /// </summary>
        internal static ServiceProvider Container(Configuration config)
        {
            var services = new ServiceCollection();
            services.AddSingleton(config);
            // Scoped, so each scope gets its own gas controller connection, built from the
            // Voegtlin section, for the gas control factory to use.
            services.AddScoped(c => new VoegtlinDeviceModbusRtuConnection(c.GetRequiredService<Configuration>().Voegtlin()));
            services.AddScoped<IGasControlDevice>(HardwareFactory.GasControlDeviceFactory);
            services.AddScoped<IAuxControl>(HardwareFactory.AuxControlFactory);
            return services.BuildServiceProvider();
        }

        [Fact]
        public async Task TheShippedDefaultsStartTheDataModelAndEveryEmulatedDevice()
        {
            Copy("BrilaRex.defaults.ini");

            var config = Configuration.PrepareAndLoad();
            var dataModel = new DataModel(new EventBus(), config, "1.0.0");
            var hardware = new HardwareControlWithFailSafe(Container(config), config);
            var values = (await hardware.ReadAll(CancellationToken.None));

            Assert.True(File.Exists("BrilaRex.ini"));
            Assert.Equal(20.0, dataModel.Form.FilterArea);
            Assert.Equal("BR0000001", dataModel.TestNumber);
            Assert.Equal(50.0, dataModel.Store.GetHardwareSupervisorConfig().BypassValveOpening);
            // With every device emulated, all four values are expected, and GasControl and
            // AuxControl resolve to the emulated devices.
            Assert.True(values.Weight.HasValue && values.Flow.HasValue && values.Pressure.HasValue && values.ExtraValue.HasValue);
            Assert.IsType<EmulatedGasControlDevice>(hardware.GasControl);
            Assert.IsType<EmulatedAuxControl>(hardware.AuxControl);
            hardware.Dispose();
        }

        [Fact]
        public void TheFormStartsFromTheLastUsedValuesAndCanGoBackToTheConfiguredOnes()
        {
            Copy("BrilaRex.defaults.ini");
            var config = Configuration.PrepareAndLoad();
            var first = new DataModel(new EventBus(), config, "");
            first.Form.ProjectNumber = "P-7";
            first.Form.WashingPassCount = 3;

            // EndTest stores the form as the last used values and advances the test number, and
            // the next DataModel picks both up.
            first.Store.EndTest(first.Form);
            var next = new DataModel(new EventBus(), config, "");

            Assert.Equal("BR0000002", next.TestNumber);
            Assert.Equal("P-7", next.Form.ProjectNumber);
            Assert.Equal(3, next.Form.WashingPassCount);
            // LoadConfiguredDefaults replaces the remembered values with the configured ones: an
            // empty project number and one washing pass.
            next.LoadConfiguredDefaults();
            Assert.Equal("", next.Form.ProjectNumber);
            Assert.Equal(1, next.Form.WashingPassCount);
        }
    }
}
