// Stand-in for the Yoctopuce sensor library (YAPI, YSensor), which the package registry here does
// not serve. It holds only the members the program calls and no device: registering the USB hub
// succeeds, and a sensor is found only once it is attached under its name through YSensor.Attach,
// which plays the device and is called by tests alone. With none attached, FindSensor finds none
// and the Yoctopuce measures fail to start as they do without the device. The real library takes
// its place where it can be had.

using System.Collections.Concurrent;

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
    private static readonly ConcurrentDictionary<string, double> attached = new ConcurrentDictionary<string, double>();

    private readonly string func;

    private YSensor(string func)
    {
        this.func = func;
    }

    /// <summary>
    /// Plays the device, for tests only: attaches a sensor under its name with its current value,
    /// or detaches it with null.
    /// </summary>
    public static void Attach(string func, double? currentValue)
    {
        if (currentValue.HasValue)
            attached[func] = currentValue.Value;
        else
            attached.TryRemove(func, out _);
    }

    /// <summary>
    /// Finds an attached sensor only.
    /// </summary>
    public static YSensor FindSensor(string func) => attached.ContainsKey(func) ? new YSensor(func) : null;

    /// <summary>
    /// A sensor detached after it was found fails to read, as an unplugged device does.
    /// </summary>
    public double get_currentValue() =>
        attached.TryGetValue(func, out var value) ? value : throw new System.InvalidOperationException("Yoctopuce sensor " + func + " is not attached");
}
