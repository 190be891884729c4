// Stand-in for a capture device of Windows' capture framework, which these machines lack: each
// frame is a line of text with the device's name and the frame's number.
using System;

internal class CaptureDevice
{
    private readonly string name;
    private int frameNumber;

    public CaptureDevice(string name)
    {
        this.name = name;
    }

    public string NextFrame()
    {
        frameNumber++;
        return name + " frame " + frameNumber;
    }

    public void ShowPropertyPages(IntPtr owner)
    {
        Console.WriteLine(name + " property pages, owner window " + owner);
    }
}
