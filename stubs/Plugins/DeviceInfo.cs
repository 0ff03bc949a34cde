// Stand-in for the Xam.Plugin.DeviceInfo package, which NuGet does not serve here.
using System;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfo Current { get; } = new DeviceInfo();
    }

    public class DeviceInfo
    {
        // This machine's name stands for the phone's model.
        public string Model
        {
            get { return Environment.MachineName; }
        }
    }
}
