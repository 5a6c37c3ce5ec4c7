/*
 * Holds a native PvChunkData pointer given by its creator; nothing here frees it.
 */
namespace SellaVo;

public class PvChunkData
{
    private unsafe global::PvChunkData* mThis;

    internal unsafe PvChunkData(global::PvChunkData* aThis)
    {
        mThis = aThis;
    }
}
