/*
 * Tests VideoDevice end to end: saving and reloading its settings file, streaming on a loopback
 * port, and opening its settings dialog. The capture device and network sink behind it are the
 * stub classes, so frames arrive as text lines and the dialog is a console line.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SimpleCamLib;
using Xunit;

public class VideoDeviceTests
{
    [Fact]
    public void SavedSettingsComeBack()
    {
        string path = Path.GetTempFileName();
        using (VideoDevice device = new VideoDevice("Cam A", path))
        {
            device.PortNumber = 8123;
            device.Save();
        }
        // The constructor's name is ignored here: the name saved in the file is expected to win.
        using (VideoDevice device = new VideoDevice("Other", path))
        {
            Assert.Equal("Cam A", device.DeviceName);
            Assert.Equal(8123, device.PortNumber);
        }
        // A path beneath a regular file cannot exist, so the given name is expected to stand and
        // Save to fail.
        using (VideoDevice device = new VideoDevice("Cam B", Path.Combine(path, "missing")))
        {
            Assert.Equal("Cam B", device.DeviceName);
            Assert.ThrowsAny<IOException>(delegate() { device.Save(); });
        }
    }

    [Fact]
    public void StreamsOnThePort()
    {
        // Binding port 0 lets the system pick a free port, which is then released for the devices.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        ushort port = (ushort)((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string path = Path.GetTempFileName();
        // Not in a using block, because it is disposed partway through the test.
        VideoDevice first = new VideoDevice("Cam A", path);
        using (VideoDevice second = new VideoDevice("Cam B", path))
        {
            first.PortNumber = port;
            second.PortNumber = port;
            first.StartStreaming();
            Assert.True(first.IsStreaming);
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                Assert.StartsWith("Cam A frame ", new StreamReader(client.GetStream()).ReadLine());
            }
            // The first device's sink still holds the port, so the same port must fail.
            Exception error = Assert.Throws<Exception>(delegate() { second.StartStreaming(); });
            Assert.Equal("Unable to start streaming.", error.Message);
            Assert.False(second.IsStreaming);
            first.StopStreaming();
            Assert.False(first.IsStreaming);
            second.StartStreaming();
            second.ResetState();
            Assert.False(second.IsStreaming);
            // Dispose is expected to release the first device's port so the second device can bind
            // it again.
            first.StartStreaming();
            first.Dispose();
            second.StartStreaming();
        }
    }

    [Fact]
    public void SettingsDialogIsOwnedByTheWindow()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // The stub writes to the console, so the output is captured to check the owner handle.
        Console.SetOut(output);
        using (VideoDevice device = new VideoDevice("Cam A", Path.GetTempFileName()))
        {
            device.ShowDeviceSettings(new IntPtr(42));
        }
        Console.SetOut(console);
        Assert.Equal("Cam A property pages, owner window 42", output.ToString().Trim());
    }
}
