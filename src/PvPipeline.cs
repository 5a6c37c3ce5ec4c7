namespace SellaVo
{
    /// <summary>
    /// Sender type of the pipeline callbacks.
    /// </summary>
    public class PvPipeline
    {
    }
}
