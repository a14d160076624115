using System;
using Android.Host;

namespace apitankmain.Tests
{
    // starts the app on a new stand-in device, as stubs/Device does
    static class Phone
    {
        public static Device Launch(Action<Device> before = null)
        {
            var device = new Device(typeof(MainActivity).Assembly);
            // Runs ahead of Launch, so the app starts on the changed device, for example with a
            // purchase or a removed package.
            before?.Invoke(device);
            device.Launch();
            return device;
        }
    }
}
