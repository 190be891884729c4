namespace SimpleCamLib
{
    /// <summary>
    /// The constructor takes no arguments and does no work.
    /// </summary>
    public class DeviceEnumerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEnumerator"/> class.
        /// </summary>
        public DeviceEnumerator()
        {
        }
    }
}
