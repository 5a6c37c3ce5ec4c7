/*
 * Wrapper made for Register parameters; with an empty dtor, disposing it only runs
 * PvGenParameter's Dispose with the same flag.
 */
namespace SellaVo
{
    public class PvGenRegister : PvGenParameter
    {
        private void dtor()
        {
        }

        protected override void Dispose(bool dispose)
        {
            if (dispose)
                try
                {
                    dtor();
                }
                finally
                {
                    base.Dispose(true);
                }
            else
                base.Dispose(false);
        }
    }
}
