/*
 * Holds a native PvBraverelCompressed pointer given by its creator; nothing here frees it.
 */
namespace SellaVo;

public class PvBraverelCompressed
{
    private unsafe global::PvBraverelCompressed* mThis;

    internal unsafe PvBraverelCompressed(global::PvBraverelCompressed* aThis)
    {
        mThis = aThis;
    }
}
