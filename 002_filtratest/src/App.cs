/*
 * Starts the WPF application from its startup handler. BootApplication starts logging, reads the
 * version, loads the configuration, builds the event bus and the data model around it, and wires
 * the beeper and test logging to the same bus. It then sets the UI language and shows the main
 * window. An exception in any of these steps is shown in a translated message box, and the
 * application shuts down.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;
using NLog;
namespace filtratest
{
    ///<summary>
    /// Interaction logic for App.xaml
    ///</summary>
    public partial class App : Application
    {
        /// <summary>
        /// Reads version.config from the working directory; a missing or unreadable file gives an
        /// empty string, so the version is only logged as "" and startup carries on.
        /// </summary>
        public static string ReadVersion() {
            try {
                return File.ReadAllText("version.config").Trim();
            } catch (Exception) {
                return "";
            }
        }

        public void BootApplication(object sender, StartupEventArgs eventArgs)
        {
	        try {
                // Logging comes first so that the later steps, including a failing configuration
                // load, can write to the log.
                var logger = StartLogging();
                var version = ReadVersion();
                logger.Info("Application version is \"{0}\"", version);
                var config = Utils.Configuration.PrepareAndLoad();
		        var eventBus = new Utils.EventBus();
                var dataModel = new Domain.DataModel(eventBus, config, version);
		        new UI.Beeper(eventBus);
		        Domain.TestLogging.Setup(eventBus);
		        // OverrideMetadata sets the default Language of every framework element, so bound
		        // numbers and dates follow the current culture instead of WPF's en-US default. It
		        // must run before the window is built, and it can only be called once per process.
		        SetupCurrentCultureForFrameworkElements();
		        var app = new UI.MainWindow(eventBus, dataModel);
		        app.Show();
	        } catch (Exception e) {
		        MessageBox.Show(Utils.Translated.FromKey("STARTUP_ERROR", e.Message),
                                Utils.Translated.FromKey("ERROR_TITLE"));
		        Current.Shutdown();
	        }
        }
	        
        private static void SetupCurrentCultureForFrameworkElements ()
        {
	        FrameworkElement.LanguageProperty.OverrideMetadata(
		        typeof(FrameworkElement),
		        new FrameworkPropertyMetadata(
			        XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)
		        )
	        );
        }

        private static Logger StartLogging ()
        {
            Utils.Logging.Configure();
            var logger = LogManager.GetCurrentClassLogger();
            logger.Info("Starting Filtratest application");
            return logger;
        }
    }
}
