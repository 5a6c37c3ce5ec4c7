namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvSerialPortIPEngine.
    /// </summary>
    public partial class PvSerialPortIPEngine : PvSerialPort
    {
    /// <summary>
    /// Create a serial port from an IP Engine device
    /// </summary>
    /// <param name="aDevice">The device for which to build a serial port</param>
    /// <param name="aPort">The serial port to build, Serial0 for GEV cameras and Bulk0-1 for U3V cameras</param>
    /// <returns>Whether this device can support the port specified</returns>
    unsafe public static bool IsSupported(PvDevice aDevice, PvIPEngineSerial aPort)
    {
      // The enum is cast by value to the native type, so the managed and native numbering must
      // match.
      return NativeMethods.IsSerialPortIPEngineSupported(aDevice.GetThis(), (global::PvIPEngineSerial)aPort);
    }

        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool cDisposing)
        {
            // The disposing flag decides whether native Cleanup runs; the base class is always
            // called on both paths.
            if (cDisposing)
            {
                try
                {
                    // HandleProcessCorruptedStateExceptions lets a corrupted-state exception from
                    // native code reach this try/finally instead of bypassing it.
                    Cleanup();
                }
                finally
                {
                    // Runs even when Cleanup throws, so base disposal still happens.
                    base.Dispose(true);
                }
            }
            else
            {
                // On the finalizer path the native object is not freed here.
                base.Dispose(false);
            }
        }
    }
}
