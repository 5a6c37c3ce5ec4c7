namespace SellaVo
{
    /// <summary>
    /// Sender type of the display thread callbacks.
    /// </summary>
    public class PvDisplayThread
    {
    }
}
