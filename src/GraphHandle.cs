using System;
using System.Runtime.InteropServices;

internal partial class GraphHandle : IDisposable
{
    /// <summary>
    /// The handle owns this native graph and releases it when disposed, so callers must not free
    /// the pointer themselves.
    /// </summary>
    private unsafe WindowsMediaStreamingGraph* graph;

    /// <summary>
    /// Gets the native graph this handle owns.
    /// </summary>
    public unsafe WindowsMediaStreamingGraph* Pointer
    {
        get { return graph; }
    }

    /// <summary>
    /// Allocates the graph in unmanaged memory and opens the named device into it.
    /// </summary>
    public unsafe GraphHandle(string deviceName)
    {
        graph = (WindowsMediaStreamingGraph*)Marshal.AllocHGlobal(sizeof(WindowsMediaStreamingGraph));
        *graph = new WindowsMediaStreamingGraph();
        graph->Capture.Device = GCHandle.ToIntPtr(GCHandle.Alloc(new CaptureDevice(deviceName)));
    }

    ~GraphHandle()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if (graph == null) return;
        Native.StopStreaming(graph);
        GCHandle.FromIntPtr(graph->Capture.Device).Free();
        Marshal.FreeHGlobal((IntPtr)graph);
        graph = null;
    }
}
