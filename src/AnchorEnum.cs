namespace SellaVo
{
    /// <summary>
    /// The part of the region of interest that a mouse press has caught.
    /// </summary>
    internal enum AnchorEnum
    {
        NONE = 0,

        /// <summary>The corner of a new region that follows the mouse, opposite the press.</summary>
        CORNER
    }
}
