namespace SellaVo
{
    /// <summary>
    /// Result codes; the native result carries the same numbers.
    /// </summary>
    public enum PvResultCode
    {
        OK = 0,
        GENERIC_ERROR = 1,
        NOT_FOUND = 2,
        INVALID_PARAMETER = 3,
        INVALID_DATA_FORMAT = 4
    }
}
