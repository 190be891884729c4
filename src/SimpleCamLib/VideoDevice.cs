/*
 * Keeps a capture device's port number and name in a small binary file at storagePath and drives a
 * native streaming graph built for that device. The constructor loads saved settings first and
 * only then creates the GraphHandle, so the graph opens whichever name Load left in
 * videoDeviceName. Streaming and settings calls pass the handle's native graph pointer to Native
 * functions. Save writes the fields back in the same order Load reads them.
 */
using System;
using System.IO;

namespace SimpleCamLib
{
    public class VideoDevice : IDisposable
    {
        #region Member Variables

        private string storagePath = null;
        private string videoDeviceName;
        private ushort portNumber;
        private IntPtr previewWindow = IntPtr.Zero;
        private readonly GraphHandle videoGraph;

        private int offsetX = 0;
        private int offsetY = 0;
        #endregion

        #region Constructors
        public VideoDevice(string deviceName, string storagePath)
        {
            this.videoDeviceName = deviceName;
            this.storagePath = storagePath;
            // Load must run before the graph is built: a name read from the file replaces
            // deviceName. If the file is missing, the constructor values and a zero port remain.
            Load();
            videoGraph = new GraphHandle(videoDeviceName);
        }
        #endregion

        #region Public Methods
        public void Save()
        {
            BinaryWriter writer = null;
            FileStream fileStream = null;

            try
            {
                // FileMode.Create truncates any existing file; an I/O error reaches the caller.
                fileStream = File.Open(storagePath, FileMode.Create);
                writer = new BinaryWriter(fileStream);

                // Layout is a two-byte port followed by a length-prefixed string. Load reads them
                // in exactly this order, so both methods must change together.
                writer.Write(portNumber);
                writer.Write(videoDeviceName);
            }
            finally
            {
                // Cleanup
                if (writer != null) writer.Close();
                if (fileStream != null) fileStream.Close();
            }
        }

        public unsafe void StartStreaming()
        {
            // A negative return from the native call is treated as failure; zero and positive
            // values count as success.
            if (Native.StartStreaming(videoGraph.Pointer, portNumber) < 0)
                throw (new Exception("Unable to start streaming."));
        }

        public unsafe void StopStreaming()
        {
            Native.StopStreaming(videoGraph.Pointer);
        }

        public void ShowDeviceSettings(IntPtr parentWindow)
        {
            unsafe
            {
                Native.ShowDeviceConfigurationDialog((VideoCaptureGraph*)videoGraph.Pointer, parentWindow.ToPointer());
            }
        }

        /// <summary>
        /// Gets the name of the video device.
        /// </summary>
        /// <value>The name of the device.</value>
        public string DeviceName
        {
            get 
            { 
                return videoDeviceName; 
            }
        }

        /// <summary>
        /// Gets or sets the port number on which to capture.
        /// </summary>
        public ushort PortNumber
        {
            get
            { 
                return portNumber;
            }
            set
            {
                portNumber = value;
            }
        }

        /// <summary>
        /// Gets the streaming state.
        /// </summary>
        /// <value>The streaming state.</value>
        public unsafe bool IsStreaming
        {
            // Reads the flag straight from the native graph memory, so it reflects whatever the
            // Native calls last set.
            get { return videoGraph.Pointer->IsStreaming; }
        }

        public void ResetState()
        {
            // Only streaming is stopped; the port number and device name are left as they are.
            StopStreaming();
        }
        #endregion

        #region Private Methods

        private void Load()
        {
            BinaryReader reader = null;
            FileStream fileStream = null;

            try
            {
                // Any exception from opening or reading is swallowed below. If the name read fails
                // after the port was read, the new port is kept with the constructor's name.
                fileStream = File.Open(storagePath, FileMode.Open);
                reader = new BinaryReader(fileStream);

                portNumber = reader.ReadUInt16();
                videoDeviceName = reader.ReadString();
            }
            catch (Exception)
            {
            }
            
            // Cleanup
            if (reader != null) reader.Close();
            if (fileStream != null) fileStream.Close();
        }

        #endregion
        #region IDisposable Members

        /// <summary>
        /// When disposing is false nothing is released here; GraphHandle's own finalizer frees the
        /// native graph.
        /// </summary>
        protected virtual void Dispose(bool disposing) 
        {
            if (disposing) 
            {
               videoGraph.Dispose();
            }
        }
        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
