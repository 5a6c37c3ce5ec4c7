/*
 * Releases a native action command pointer through FreeResources, whether Dispose is called
 * explicitly or the finalizer reaches Dispose(false); both paths of Dispose(bool) do the same
 * work.
 */
namespace SellaVo
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class PvActionCommand : IDisposable
    {
        unsafe private global::PvActionCommand* mThis;

        ~PvActionCommand()
        {
            this.Dispose(false);
        }

        private void OnDispose()
        {
            this.FreeResources();
        }

        private void OnFinalize()
        {
            this.FreeResources();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.FreeResources();
            }
            else
            {
                this.FreeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize keeps the finalizer from calling Dispose(false) again after this
            // explicit release.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
