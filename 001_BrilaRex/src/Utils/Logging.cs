/*
 * Sets NLog to send Info and higher messages from every logger to a daily file under the
 * application's Logs folder and to a colored console, both using the same layout.
 */
using NLog;
using NLog.Config;
using NLog.Targets;

namespace BrilaRex.Utils
{
    class Logging
    {
        public static void Configure()
        {
            var config = new LoggingConfiguration();

            var logfile = new FileTarget();
            config.AddTarget("application-log-file", logfile);
            // ${shortdate} in the name starts a new file each day.
            logfile.FileName = "${basedir}/Logs/application-log-${shortdate}.log";
            logfile.Layout = "${longdate} ${uppercase:${level}} ${message} ${exception:format=tostring}";

            var logconsole = new ColoredConsoleTarget() { Layout = logfile.Layout };
            config.AddTarget("developer-console", logconsole);

            var rule = new LoggingRule("*", LogLevel.Info, logfile);
            rule.Targets.Add(logconsole);
            config.LoggingRules.Add(rule);

            LogManager.Configuration = config;
        }
    }
}
