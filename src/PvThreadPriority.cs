/*
 * Thread priorities, numbered from Lowest 0 to Highest 4.
 */
namespace SellaVo
{
    public enum PvThreadPriority { Lowest = 0, BelowNormal = 1, Normal = 2, AboveNormal = 3, Highest = 4 }
}
