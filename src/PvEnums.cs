/*
 * Declares managed enums that choose a timestamp source and an IP engine serial port.
 */
namespace SellaVo
{
  /// <summary>
  /// Timestamp source enum for PvStream/PvTransmitterRaw
  /// </summary>
  public enum PvTimestampSource
  {
    Hardware = 0,
    Software = 1
  };
}
namespace SellaVo
{
  /// <summary>
  /// PvSerialPortIPEngine.IsSupported casts these values straight to the native enum, so each
  /// number must stay as written.
  /// </summary>
  public enum PvIPEngineSerial
  {
    Bulk7 = 9,
    Bulk6 = 8,
    Bulk5 = 7,
    Bulk4 = 6,
    Bulk3 = 5,
    Bulk2 = 4,
    Bulk1 = 3,
    Bulk0 = 2,
    Serial1 = 1,
    Serial0 = 0,
    Invalid = -1
  };
}
