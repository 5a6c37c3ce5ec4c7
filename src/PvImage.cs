namespace SellaVo;

/// <summary>
/// Holds a raw native pointer without owning it and never frees it; the native image must outlive
/// this wrapper.
/// </summary>
public class PvImage
{
    private unsafe global::PvImage* mThis;

    internal unsafe PvImage(global::PvImage* aThis)
    {
        mThis = aThis;
    }

    internal unsafe global::PvImage* GetThis()
    {
        return mThis;
    }
}
