/*
 * Sends NLog output at Info level and above, from every logger, to a daily log file and to a
 * colored console.
 */
using NLog.Config;
using NLog.Targets;

namespace filtratest.Utils
{
    class Logging
    {
        public static void Configure()
        {
            var config = new LoggingConfiguration();
            var logfile = new FileTarget();
            config.AddTarget("application-log-file", logfile);
            // ${basedir} places the Logs folder under the application directory, and ${shortdate}
            // starts a new file each day.
            logfile.FileName = "${basedir}/Logs/application-log-${shortdate}.log";
            logfile.Layout =
                "${longdate} ${uppercase:${level}} ${message} ${exception:format=tostring}";
            var console = new ColoredConsoleTarget
            {
                Layout = logfile.Layout
            };
            config.AddTarget("developer-console", console);
            // The minimum level is Info, so Debug and Trace messages are dropped.
            var rule = new LoggingRule("*", NLog.LogLevel.Info, logfile);
            rule.Targets.Add(console);
            config.LoggingRules.Add(rule);
            // Assigning the configuration replaces any configuration that was active before.
            NLog.LogManager.Configuration = config;
        }
    }
}
