/*
 * Declares a device protocol class whose only member is an empty public constructor.
 */
namespace SellaVo
{
    public unsafe class PvDeviceBraverelProtocol
    {
        #region Constructors

        public PvDeviceBraverelProtocol()
        {
        }

        #endregion

    }
}
