using System;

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

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
