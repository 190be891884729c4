using System;
using SimpleCamLib;

namespace Example
{
    /// <summary>
    /// Opens a device with its settings file, saves a given port, shows its settings and streams until Enter.
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            using (VideoDevice device = new VideoDevice(args[0], args[1]))
            {
                if (args.Length > 2)
                {
                    device.PortNumber = ushort.Parse(args[2]);
                    device.Save();
                }
                device.ShowDeviceSettings(IntPtr.Zero);
                device.StartStreaming();
                Console.WriteLine("Streaming " + device.DeviceName + " on port " + device.PortNumber);
                Console.ReadLine();
                device.StopStreaming();
            }
        }
    }
}
