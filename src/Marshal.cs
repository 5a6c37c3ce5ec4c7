/*
 * Turns native text into managed strings: PvString values go through the character pointer that
 * Module1.GetStringChars returns, and raw null-terminated char pointers are copied as they are.
 */
namespace SellaVo;

internal class Marshal
{
    public static unsafe string PvStringToString(PvString* aSrc)
    {
        return new string(Module1.GetStringChars(aSrc));
    }

    public static unsafe string ConvertPvStringPointer(PvString* aSrc)
    {
        return new string(Module1.GetStringChars(aSrc));
    }

    public static unsafe string PointerToString(char* aSrc)
    {
        return new string(aSrc);
    }
}
