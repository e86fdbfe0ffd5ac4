using NLog;
using filtratest.Utils;

namespace filtratest.Domain
{    
    // This is merely here to give remarks in the logging file. Just some
    // quality, good to have, logs for diagnostics purpose.

    class TestLogging  
    {
        /// <summary>
        /// The logger is looked up again on every access rather than cached.
        /// </summary>
        public static Logger Logger => LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Call this once per bus. Each call adds another set of subscribers, and every event is
        /// then logged more than once.
        /// </summary>
        public static void Setup(EventBus bus)
        {
            bus.Subscribe<TestStarted>(message => Logger.Info("Test started..."));
            bus.Subscribe<NewValues>(message => Logger.Info("Measured..."));
            bus.Subscribe<TestFinished>(message => Logger.Info("Test finished..."));
            bus.Subscribe<StepChanged>(message => Logger.Info("Test step changed..."));
        }
    }
}
