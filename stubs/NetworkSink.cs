// Stand-in for the Windows Media network sink: a listener on loopback at the port that sends the
// device's next frame to each client that connects, until the sink is closed.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

internal class NetworkSink
{
    private readonly TcpListener listener;

    public NetworkSink(CaptureDevice device, ushort port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread thread = new Thread(delegate()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamWriter writer = new StreamWriter(client.GetStream()))
                    {
                        writer.WriteLine(device.NextFrame());
                    }
                }
            }
            catch (Exception)
            {
            }
        });
        thread.IsBackground = true;
        thread.Start();
    }

    public void Close()
    {
        listener.Stop();
    }
}
