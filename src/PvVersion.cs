using System.Runtime.CompilerServices;
using System.Runtime;

namespace SellaVo
{
    /// <summary>
    /// Fixed version and vendor details exposed as static fields; most strings end in a NUL
    /// character.
    /// </summary>
    public struct PvVersion
    {
        // COMPANY_NAME variable.
        public static string COMPANY_NAME = "Braverel Technologies Inc." + '\0';
        // LICENSING_STRING variable.
        public static string LICENSING_STRING = "Braverel Technologies Inc." + '\0';
        // PRODUCT variable.
        public static string PRODUCT = "eBUS SDK";
        // COPYRIGHT variable.
        public static string COPYRIGHT = "Copyright (c) 2002-2026" + '\0';
        // TRADEMARK variable.
        public static string TRADEMARK = "" + '\0';
        // COMMENT variable.
        public static string COMMENT = "" + '\0';
        // VERSION variable.
        public static string VERSION = "7, 0, 1, 7536" + '\0';
        // MAJOR variable.
        public static uint MAJOR = 7u;
        // MINOR variable.
        public static uint MINOR = 0u;
        // SUB variable.
        public static uint SUB = 1u;
        // BUILD variable.
        public static uint BUILD = 7536u;
    }
}
