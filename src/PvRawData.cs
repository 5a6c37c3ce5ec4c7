/*
 * Holds a native PvRawData pointer given by its creator; nothing here frees it.
 */
namespace SellaVo;

public class PvRawData
{
    private unsafe global::PvRawData* mThis;

    internal unsafe PvRawData(global::PvRawData* aThis)
    {
        mThis = aThis;
    }
}
