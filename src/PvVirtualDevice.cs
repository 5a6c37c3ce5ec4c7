using System;

namespace SellaVo
{
    /// <summary>
    /// Class to wrap unmanaged PvVirtualDevice.
    /// </summary>
    unsafe public partial class PvVirtualDevice : IDisposable
    {
        private global::PvVirtualDevice* mThis;

        /// <summary>
        /// PvVirtualDevice Constructor
        /// </summary>
        unsafe public PvVirtualDevice() 
        {
            mThis = null;

            // Allocates 8 bytes of raw native memory; construction then takes place inside that
            // block.
            global::PvVirtualDevice* lMemory = (global::PvVirtualDevice*)NativeMethods.New(8ul);
            // Set only after construction returns, so an exception leaves it false and the finally
            // block frees the memory.
            bool lConstructed = false;
            global::PvVirtualDevice* lThis;
            try
            {
                if (lMemory != null)
                {
                    // The returned pointer becomes the object's native handle.
                    lThis = NativeMethods.ConstructVirtualDevice(lMemory);
                }
                else
                {
                    // When allocation fails, the object is left with a null native pointer and no
                    // exception is thrown.
                    lThis = null;
                }
                lConstructed = true;
            }
            finally
            {
                if (!lConstructed)
                {
                    // Freed only when construction threw, so a successfully built object is never
                    // deleted here.
                    NativeMethods.Delete((void*)lMemory);
                }
            }

            // Assigned after the try block, so mThis never points at a half-built or already freed
            // object.
            this.mThis = lThis;
        }
        
        /// <summary>
        /// Returns the underlying pointer to the unmanaged PvVirtualDevice
        /// </summary>
        /// <returns>The underlying pointer to the unmanaged PvVirtualDevice</returns>
        unsafe internal global::PvVirtualDevice* GetThis()
        {
              return mThis;
        }

        /// <summary>
        /// Cleans up unmanaged code
        /// </summary>
        /// <param name="cDisposing">Should be true when calling directly (even from Dispose()), and false when calling from a destructor (Finalize())</param>
        protected virtual void Dispose(bool cDisposing)
        {
            if (cDisposing)
            {
                // Only an explicit Dispose frees the native device.
                Cleanup();
            }
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
    }
}
