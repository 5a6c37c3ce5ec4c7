/*
 * A managed copy of a native result, holding a code, an internal code, an OS code and a
 * description. SetInternal reads all four values from a native result and converts the description
 * to a string. The public constructors set both extra codes to 0. ToString joins the code name and
 * the description.
 */
namespace SellaVo;

public partial struct PvResult
{
    private PvResultCode mCode;

    private uint mInternalCode;

    private uint mOSCode;

    private string mDescription;

    /// <summary>
    /// Copies every field at construction, so later changes to the native result do not reach this
    /// value.
    /// </summary>
    internal unsafe PvResult(global::PvResult* aResult)
    {
        SetInternal(aResult);
    }

    internal PvResult(PvResultCode aCode, uint aInternalCode, uint aOSCode, string aDescription)
    {
        mCode = aCode;
        mInternalCode = aInternalCode;
        mOSCode = aOSCode;
        mDescription = aDescription;
    }

    public PvResult(PvResultCode aCode, string aDescription)
    {
        mCode = aCode;
        mInternalCode = 0u;
        mOSCode = 0u;
        mDescription = aDescription;
    }

    public PvResult(PvResultCode aCode)
    {
        mCode = aCode;
        mInternalCode = 0u;
        mOSCode = 0u;
        mDescription = null;
    }

    public override string ToString()
    {
        string text = CodeString;
        // A null description and an empty one both give just the code name, with no trailing
        // colon.
        if (!string.IsNullOrEmpty(mDescription))
        {
            text = text + ": " + mDescription;
        }

        return text;
    }

    internal unsafe void SetInternal(global::PvResult* aResult)
    {
        mCode = (PvResultCode)Module1.PvResultGetCode(aResult);
        mInternalCode = Module1.PvResultGetInternalCode(aResult);
        mOSCode = Module1.PvResultGetOSCode(aResult);
        mDescription = Marshal.PvStringToString(Module1.PvResultGetDescription(aResult));
    }

    /// <summary>
    /// The name of the code, for example "NOT_FOUND".
    /// </summary>
    public string CodeString => mCode.ToString();

    public PvResultCode Code
    {
        get
        {
            return mCode;
        }
        // PvResult is a struct, so setting Code on a copy leaves the original unchanged.
        set
        {
            mCode = value;
        }
    }

    public string Description
    {
        get
        {
            return mDescription;
        }
        set
        {
            mDescription = value;
        }
    }

    public uint InternalCode => mInternalCode;

    public uint OSCode => mOSCode;
}
