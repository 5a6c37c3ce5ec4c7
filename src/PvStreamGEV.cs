/*
 * Releases this class's own native resources through FreeResources, then hands the rest of
 * disposal to PvStream.
 */
namespace SellaVo
{
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class PvStreamGEV : PvStream
    {
        private void OnDispose()
        {
            this.FreeResources();
        }

        private void OnFinalize()
        {
            this.FreeResources();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                // The finally makes base.Dispose run even if freeing this class's resources
                // throws, so the base still releases its part; the disposing branch below keeps
                // the same order.
                try
                {
                    this.OnFinalize();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
            else
            {
                try
                {
                    this.OnDispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
        }
    }
}
