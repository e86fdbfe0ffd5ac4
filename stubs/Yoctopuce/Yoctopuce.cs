// Stand-in for the Yoctopuce sensor library (YAPI, YSensor), which the package registry here does
// not serve. It holds only the members the program calls and no device: registering the USB hub
// succeeds, but no sensor is attached, so FindSensor finds none and the Yoctopuce measures fail to
// start as they do without the device. The real library takes its place where it can be had.

public static class YAPI
{
    public const int SUCCESS = 0;

    public static int RegisterHub(string url, ref string errmsg) => SUCCESS;

    public static int UpdateDeviceList(ref string errmsg) => SUCCESS;

    public static void UnregisterHub(string url)
    {
    }
}

public class YSensor
{
    private YSensor()
    {
    }

    /// <summary>
    /// No sensor is attached, so none is found under any name.
    /// </summary>
    public static YSensor FindSensor(string func) => null;

    public double get_currentValue() => throw new System.InvalidOperationException("No Yoctopuce sensor is attached");
}
