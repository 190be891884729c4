using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

/// <summary>
/// The capture half of the graph; it holds the capture device.
/// </summary>
internal struct VideoCaptureGraph
{
    public IntPtr Device;
}

/// <summary>
/// The capture graph, which must stay first, then the network sink that streams it.
/// </summary>
internal struct WindowsMediaStreamingGraph
{
    public VideoCaptureGraph Capture;
    public IntPtr Sink;
    public bool IsStreaming;
}

internal static unsafe class Native
{
    /// <summary>
    /// Opens the network sink on the port, fed by the graph's device; returns a negative value when it cannot.
    /// </summary>
    public static int StartStreaming(WindowsMediaStreamingGraph* graph, ushort port)
    {
        try
        {
            NetworkSink sink = new NetworkSink((CaptureDevice)GCHandle.FromIntPtr(graph->Capture.Device).Target, port);
            graph->Sink = GCHandle.ToIntPtr(GCHandle.Alloc(sink));
        }
        catch (SocketException)
        {
            return -1;
        }
        graph->IsStreaming = true;
        return 0;
    }

    public static void StopStreaming(WindowsMediaStreamingGraph* graph)
    {
        if (!graph->IsStreaming) return;
        GCHandle sink = GCHandle.FromIntPtr(graph->Sink);
        ((NetworkSink)sink.Target).Close();
        sink.Free();
        graph->IsStreaming = false;
    }

    public static void ShowDeviceConfigurationDialog(VideoCaptureGraph* graph, void* parentWindow)
    {
        ((CaptureDevice)GCHandle.FromIntPtr(graph->Device).Target).ShowPropertyPages(new IntPtr(parentWindow));
    }
}
