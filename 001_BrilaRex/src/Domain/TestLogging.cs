/*
 * Attaches log output to test lifecycle events on the bus. Start, step change and finish each
 * write one info line, while NewValues gets an empty handler. Setup must run before events are
 * published for them to be logged.
 */
using System;
using BrilaRex.Utils;
using NLog;

namespace BrilaRex.Domain
{
  class TestLogging
  {
    static readonly Logger LOGGER = LogManager.GetCurrentClassLogger();

    public static void Setup(EventBus bus)
    {
      bus.Subscribe<TestStarted>((TestStarted message) =>
      {
        LOGGER.Info("Test started...");
      });

      bus.Subscribe<NewValues>(message => { });

      bus.Subscribe<TestFinished>(message =>
      {
        LOGGER.Info("Test finished...");
      });

      bus.Subscribe<StepChanged>(message =>
      {
        LOGGER.Info("Test step changed...");
      });
    }
  }
}
