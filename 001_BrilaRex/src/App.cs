/*
 * Boots the WPF application. It configures logging, logs the entry assembly version and builds a
 * dependency-injection container. It then forces a few singletons to be created, sets the default
 * UI language from the current culture and shows the main window. Any exception in this sequence
 * is shown in a translated message box, after which the application shuts down.
 */
using Microsoft.Extensions.DependencyInjection;
using BrilaRex.UI;
using BrilaRex.Domain;
using BrilaRex.Utils;
using NLog;
using NLog.Config;
using System;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;
using static BrilaRex.Utils.Translated;
using static BrilaRex.Utils.Configuration;
using static BrilaRex.Domain.DataModel;
using System.Reflection;

namespace BrilaRex
{
    public partial class App : Application
    {
        /// <summary>
        /// Startup event handler. Catching here turns any exception thrown anywhere in StartUI,
        /// including container construction and window creation, into a message box followed by
        /// Current.Shutdown.
        /// </summary>
        public void BootApplication(object sender, StartupEventArgs eventArgs)
        {
            try
            {
                StartUI();
            }
            catch (Exception e)
            {
                MessageBox.Show(FromKey("STARTUP_ERROR", e.Message), FromKey("ERROR_TITLE"));
                Current.Shutdown();
            }
        }

        private static void StartUI()
        {
            // Logging is configured first so that the version line and everything logged while
            // services are built is captured.
            var logger = StartLogging();
            var version = Assembly.GetEntryAssembly().GetName().Version;
            logger.Info("Application version is \"{0}\"", version);

            var provider = ConfigureServices(version.ToString(3)).BuildServiceProvider();
            var bus = provider.GetRequiredService<EventBus>();

            // We need to force these, so that they instantiate.
            provider.GetRequiredService<Beeper>();

            // We need to force these, so that they instantiate.
            provider.GetRequiredService<DataModel>();

            // TestLogging gets the same EventBus singleton that the container passes into
            // DataModel.
            TestLogging.Setup(bus);

            // This must run before MainWindow is created and shown, so its elements pick up the
            // overridden default language.
            SetupCurrentCultureForFrameworkElements();
            provider.GetRequiredService<MainWindow>().Show();
        }

        private static IServiceCollection ConfigureServices(string version)
        {
            var services = new ServiceCollection();

            services.AddSingleton<EventBus>();
            // Configuration is loaded eagerly because the registration receives an instance, so
            // load failures surface inside BootApplication's catch.
            services.AddSingleton<Configuration>(PrepareAndLoad());
            services.AddSingleton<StartPage>();
            services.AddSingleton<RunningPage>();
            services.AddSingleton<EndPage>();
            services.AddSingleton<MainWindow>();
            services.AddSingleton<Domain.IHardwareControl, HardwareControlWithFailSafe>();
            // A factory is needed because the version string is not a registered service the
            // container could inject.
            services.AddSingleton<DataModel>(x => new(x.GetRequiredService<EventBus>(), x.GetRequiredService<Configuration>(), version));
            services.AddSingleton<Beeper>();
            services.AddSingleton<Domain.Modules.HardwareSupervisor>();

            services.AddScoped(c => new Domain.Modules.VoegtlinDeviceModbusRtuConnection(c.GetRequiredService<Configuration>().Voegtlin()));
            // HardwareFactory methods receive the service provider and decide which concrete
            // device to build.
            services.AddScoped<Domain.Modules.IGasControlDevice>(Domain.Modules.HardwareFactory.GasControlDeviceFactory);
            services.AddScoped<Domain.Modules.IAuxControl>(Domain.Modules.HardwareFactory.AuxControlFactory);
            

            return services;
        }

        /// <summary>
        /// WPF formats bindings with en-US unless Language is set. Overriding the default metadata
        /// makes every FrameworkElement use the current culture. OverrideMetadata may be called
        /// only once per type, and a second call throws.
        /// </summary>
        private static void SetupCurrentCultureForFrameworkElements()
        {
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }

        private static Logger StartLogging()
        {
            Logging.Configure();

            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Info("Starting BrilaRex application");
            return logger;
        }
    }
}
