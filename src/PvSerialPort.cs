using System;

namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvSerialPort.
    /// </summary>
    public abstract class PvSerialPort : IDisposable
    {
        /// <summary>
        /// Null until a derived class calls SetThis, so every use through GetThis must cope with
        /// null.
        /// </summary>
        private unsafe global::PvSerialPort* mThis;

        /// <summary>
        /// PvSerialPort Constructor
        /// </summary>
        unsafe public PvSerialPort() 
        {
            // The base class allocates nothing; the concrete port type supplies the native object.
            mThis = null;
        }
        
        
    /// <summary>
    /// Configures the RxBufferSize (Max number of bytes in the RX buffer)
    /// </summary>
    public abstract uint RxBufferSize
    {
        get;
        // The setter changes the capacity of the receive buffer, measured in bytes.
        set;
    }

    /// <summary>
    /// Returns the number of bytes in the RX buffer ready to be read.
    /// </summary>
    public abstract uint RxBytesReady
    {
        // Only counts bytes already received; reading the value does not consume them.
        get;
    }

    /// <summary>
    /// Closes the serial port.
    /// </summary>
    public abstract void Close();

    /// <summary>
    /// Writes data through the serial port.
    /// </summary>
    /// <param name="aBuffer">Data to be written</param>
    /// <param name="aSize">Number of bytes to be written</param>
    /// <param name="aBytesWritten">Output parameter giving the number of bytes actually written</param>
    unsafe public abstract void Write(System.Byte* aBuffer, System.UInt32 aSize, ref System.UInt32 aBytesWritten);

    /// <summary>
    /// Loops for the serial port to receive the number of bytes requested
    /// </summary>
    /// <param name="aBuffer">Buffer in which to store the data received</param>
    /// <param name="aBufferSize">Number of bytes to read</param>
    /// <param name="aBytesRead">Output parameter giving the number of bytes actually read</param>
    /// <param name="aTimeout">Time in ms after which the read will end</param>
    unsafe public abstract void Read(System.Byte* aBuffer, System.UInt32 aBufferSize, ref System.UInt32 aBytesRead, System.UInt32 aTimeout);

    /// <summary>
    /// Reads data received by the serial port without an explicit timeout
    /// </summary>
    /// <param name="aBuffer">Buffer in which to store the data received</param>
    /// <param name="aBufferSize">Number of bytes to read</param>
    /// <param name="aBytesRead">Output parameter giving the number of bytes actually read</param>
    unsafe public abstract void Read(System.Byte* aBuffer, System.UInt32 aBufferSize, ref System.UInt32 aBytesRead);

    /// <summary>
    /// Flushes the RX buffer.
    /// </summary>
    public abstract void FlushRxBuffer();

        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        protected virtual void Dispose(bool cDisposing)
        {
        }
        
        /// <summary>
        /// Returns the underlying pointer to the unmanaged PvSerialPort
        /// </summary>
        /// <returns>The underlying pointer to the unmanaged PvSerialPort</returns>
        unsafe internal global::PvSerialPort* GetThis()
        {
              // Can be null if no derived constructor has called SetThis yet.
              return mThis;
        }
        
        /// <summary>
        /// Sets the underlying pointer to the unmanaged PvSerialPort
        /// </summary>
        unsafe internal void SetThis(global::PvSerialPort* aThis)
        {
              // Does not free any pointer it replaces, so the caller owns the lifetime of the
              // native object.
              mThis = aThis;
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            // The base Dispose(bool) is empty; subclasses override it to free their native port.
            Dispose(true);

            GC.SuppressFinalize(this);
        }
    }
}
