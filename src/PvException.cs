/*
 * An exception that carries a PvResult, and its Message is rebuilt from that result on each read.
 * For example, the code NOT_FOUND with the description "x" gives "NOT_FOUND: x".
 */
using System;

namespace SellaVo;

public class PvException : Exception
{
    private PvResult mResult;

    public override string Message
    {
        get
        {
            string text = mResult.ToString();
            GC.KeepAlive(this);
            return text;
        }
    }

    public PvResult Result => mResult;

    public PvException(PvResultCode aCode, string aDescription)
    {
        mResult.Code = aCode;
        mResult.Description = aDescription;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Description stays null here, so Message is just the name of the code.
    /// </summary>
    public PvException(PvResultCode aCode)
    {
        mResult.Code = aCode;
        GC.KeepAlive(this);
    }

    public PvException(PvResult aResult)
    {
        mResult.Code = aResult.Code;
        mResult.Description = aResult.Description;
        GC.KeepAlive(this);
    }
}
