/*
 * Counts the users of the shared Yoctopuce USB hub. The first Acquire registers the hub and loads
 * the device list, and the Release that brings the count back to 0 unregisters it. Each Acquire
 * must be matched by exactly one Release.
 */
using NLog;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Sensing capability class that initializes the ressources for the pressure sensor.
    /// </summary>
    internal class YoctopuceCapability
    {
        private static int referenceCount = 0;
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static void Acquire()
        {
            // If Start throws, the increment below is skipped. The count stays at 0, so the next
            // Acquire tries to start again.
            if (referenceCount == 0)
                Start();

            ++referenceCount;
            logger.Info("Incremented Yoctopuce users to {0}", referenceCount);
        }

        public static void Release()
        {
            --referenceCount;
            logger.Info("Decremented Yoctopuce users to {0}", referenceCount);

            // Only reaching exactly 0 stops the hub.
            if (referenceCount == 0)
                Stop();
        }

        private static void Start()
        {
            logger.Info("Starting Yoctopuce hub");
            string errormsg = "";

            if (YAPI.RegisterHub("usb", ref errormsg) != YAPI.SUCCESS)
                throw new HardwareException("Unable to initialize Yocto API: " + errormsg);

            if (YAPI.UpdateDeviceList(ref errormsg) != YAPI.SUCCESS)
                throw new HardwareException("Unable to get device list: " + errormsg);
        }

        private static void Stop()
        {
            YAPI.UnregisterHub("usb");
            logger.Info("Stopping Yoctopuce hub.");
        }
    }
}
