/*
 * Declares the callback signatures and enumerations shared across the namespace, plus one
 * interface for buffer filters. Most callbacks come in pairs: a public delegate whose first
 * parameter is the object raising it (device, pipeline, display thread or interface) and an
 * internal Managed delegate that drops that sender and, in many cases, carries raw pointers
 * instead of wrapped objects. Some device callbacks also have a Safe variant taking a byte array
 * instead of a pointer and length. The enums give explicit numeric values, so members are not
 * declared in numeric order.
 */
using System;
using System.Collections.Generic;

namespace SellaVo {
    /// <summary>
    /// Filter contract: Execute takes an input buffer and an output buffer, and the two settable
    /// properties configure how many threads run it and at what priority.
    /// </summary>
    public interface IPvFilter {
        void Execute(PvBuffer aIn, PvBuffer aOut);
        UInt32 ThreadCount { get; set; }
        PvThreadPriority ThreadsPriority { get; set; }
    }
    /// <summary>
    /// The public form adds the device and stream to the source and state that the internal form
    /// carries, so a single handler can tell apart callbacks from several devices.
    /// </summary>
    public delegate void OnAcquisitionStateChanged(PvDevice aDevice, PvStream aStream, UInt32 aSource, PvAcquisitionState aState);
    internal delegate void OnAcquisitionStateChangedManaged(UInt32 aSource, PvAcquisitionState aState);
    public delegate void OnBufferCreated(PvPipeline aPipeline, PvBuffer aBuffer);
    /// <summary>
    /// Here the buffer arrives only as an untyped pointer, unlike the PvBuffer in the public
    /// OnBufferCreated, and the pipeline parameter is absent.
    /// </summary>
    internal unsafe delegate void OnBufferCreatedManaged(void* aBuffer);
    public delegate void OnBufferDeleted(PvPipeline aPipeline, PvBuffer aBuffer);
    internal unsafe delegate void OnBufferDeletedManaged(void* aBuffer);
    public delegate void OnBufferDisplay(PvDisplayThread aDisplayThread, PvBuffer aBuffer);
    internal unsafe delegate void OnBufferDisplayManaged(void* aBuffer);
    public delegate void OnBufferDone(PvDisplayThread aDisplayThread, PvBuffer aBuffer);
    internal unsafe delegate void OnBufferDoneManaged(void* aBuffer);
    public delegate void OnBufferLog(PvDisplayThread aDisplayThread, string aLog);
    internal unsafe delegate void OnBufferLogManaged(void* aLog);
    public delegate void OnBufferRetrieved(PvDisplayThread aDisplayThread, PvBuffer aBuffer);
    internal unsafe delegate void OnBufferRetrievedManaged(void* aBuffer);
    public delegate void OnBufferTextOverlay(PvDisplayThread aDisplayThread, string aText);
    internal unsafe delegate void OnBufferTextOverlayManaged(void* aText);
    /// <summary>
    /// Both flags are passed by ref, so a handler reports its decision by assigning them, and the
    /// internal form keeps the same ref pair without the pipeline.
    /// </summary>
    public delegate void OnBufferTooSmall(PvPipeline aPipeline, ref bool aReallocAll, ref bool aResetStats);
    internal delegate void OnBufferTooSmallManaged(ref bool aReallocAll, ref bool aResetStats);
    /// <summary>
    /// Read and write link callbacks hand over a raw pointer plus address and length, so a handler
    /// must stay within aLength bytes.
    /// </summary>
    public unsafe delegate void OnCmdLinkRead(PvDevice aDevice, byte* aBuffer, long aAddress, long aLength);
    internal unsafe delegate void OnCmdLinkReadManaged(byte* aBuffer, long aAddress, long aLength);
    /// <summary>
    /// Safe variants take a byte array in place of the pointer, and there is no length parameter
    /// because the array carries its own length.
    /// </summary>
    public delegate void OnCmdLinkReadSafe(PvDevice aDevice, byte[] aBuffer, long aAddress);
    public unsafe delegate void OnCmdLinkWrite(PvDevice aDevice, byte* aBuffer, long aAddress, long aLength);
    internal unsafe delegate void OnCmdLinkWriteManaged(byte* aBuffer, long aAddress, long aLength);
    public delegate void OnCmdLinkWriteSafe(PvDevice aDevice, byte[] aBuffer, long aAddress);
    /// <summary>
    /// aIgnore is ref in the public form but a bool pointer in the internal form, so the handler's
    /// choice is written back through either one.
    /// </summary>
    public delegate void OnDeviceFoundHandler(PvInterface aInterface, PvDeviceInfo aDeviceInfo, ref bool aIgnore);
    internal unsafe delegate void OnDeviceFoundManaged(void* aInterface, void* aDeviceInfo, bool* aIgnore);
    /// <summary>
    /// Event data comes in three shapes: raw pointer with length here, a byte array in OnEventSafe,
    /// and a list of PvGenParameter in OnEventGenICam.
    /// </summary>
    public unsafe delegate void OnEvent(PvDevice aDevice, UInt16 aEventID, UInt16 aChannel, UInt64 aBlockID, UInt64 aTimestamp, byte* aData, UInt32 aDataLength);
    public delegate void OnEventGenICam(PvDevice aDevice, UInt16 aEventID, UInt16 aChannel, UInt64 aBlockID, UInt64 aTimestamp, List<PvGenParameter> aData);
    internal unsafe delegate void OnEventGenICamManaged(UInt16 aEventID, UInt16 aChannel, UInt64 aBlockID, UInt64 aTimestamp, void* aData);
    internal unsafe delegate void OnEventManaged(UInt16 aEventID, UInt16 aChannel, UInt64 aBlockID, UInt64 aTimestamp, byte* aData, UInt32 aDataLength);
    public delegate void OnEventSafe(PvDevice aDevice, UInt16 aEventID, UInt16 aChannel, UInt64 aBlockID, UInt64 aTimestamp, byte[] aData);
    public delegate void OnLinkDisconnectedHandler(PvDevice aDevice);
    internal delegate void OnLinkDisconnectedManaged();
    public delegate void OnLinkReconnectedHandler(PvDevice aDevice);
    internal delegate void OnLinkReconnectedManaged();
    public delegate void OnParameterUpdateHandler(PvGenParameter aParameter);
    internal delegate void OnParameterUpdateManaged();
    public delegate void OnReset(PvPipeline aPipeline);
    internal delegate void OnResetManaged();
    public delegate void OnStart(PvPipeline aPipeline);
    internal delegate void OnStartManaged();
    public delegate void OnStop(PvPipeline aPipeline);
    internal delegate void OnStopManaged();
    /// <summary>
    /// Exclusive is 3, the bitwise OR of Open (1) and Control (2), while ReadOnly uses the separate
    /// value 4; the enum has no Flags attribute.
    /// </summary>
    public enum PvAccessType {
        Unknown = 0,
        Open = 1,
        Control = 2,
        ReadOnly = 4,
        Exclusive = 3
    }
    /// <summary>
    /// Unknown is -1, so a cast from a raw integer of -1 maps to it and not to Unlocked (0).
    /// </summary>
    public enum PvAcquisitionState { Locked = 1, Unknown = -1, Unlocked = 0 }
    public enum PvActionAckStatus { Late = 1, NoRefTime = 3, OK = 0, Overflow = 2 }
    public enum PvBayerFilterType { Filter3X3 = 2, FilterSimple = 1 }
    public enum PvBiColorFilterType { Filter1X2 = 1, Filter1X3 = 2 }
    public enum PvBufferFormatType { BMP = 0, PNG = 3, Raw = 1, TIFF = 2 }
    public enum PvCameraBridgeType { CLP = 1, GenCP = 2, PCF = 0, Unknown = -1 }
    public enum PvDeinterlacingType { Blending = 3, Disabled = 0, LineDoubling = 4, WeavingFull = 2, WeavingHalf = 1 }
    public enum PvDeviceClass { Peripheral = 4, Receiver = 2, Transceiver = 3, Transmitter = 1, Unknown = 0 }
    public enum PvDeviceInfoType { GEV = 0, BraverelProtocol = 1, U3V = 3, USB = 2 }
    /// <summary>
    /// BulkN has value N + 2, for example Bulk0 = 2 and Bulk7 = 9, directly after Serial0 = 0 and
    /// Serial1 = 1, and Invalid is -1.
    /// </summary>
    public enum PvDeviceSerial { Bulk0 = 2, Bulk1 = 3, Bulk2 = 4, Bulk3 = 5, Bulk4 = 6, Bulk5 = 7, Bulk6 = 8, Bulk7 = 9, Invalid = -1, Serial0 = 0, Serial1 = 1 }
    public enum PvDeviceType { DeviceGEV = 0, DeviceU3V = 1, Unknown = -1 }
    public enum PvEncoding { PTC1 = 0, Unknown = -1 }
    /// <summary>
    /// The PvGen enums use 999 for Undefined, in contrast to the -1 Unknown or Invalid values used
    /// by the other enums here.
    /// </summary>
    public enum PvGenAccessMode { NotAvailable = 4, NotImplemented = 3, ReadOnly = 0, ReadWrite = 1, Undefined = 999, WriteOnly = 2 }
    public enum PvGenNameSpace { Custom = 1, Standard = 0, Undefined = 999 }
    public enum PvGenOpenMode { Read = 1, Undefined = 999, Write = 0 }
    public enum PvGenRepresentation { Boolean = 2, HexNumber = 4, IPV4Address = 5, Linear = 0, Logarithmic = 1, MACAddress = 6, PureNumber = 3, Undefined = 999 }
    public enum PvGenType { Boolean = 2, Command = 4, Enum = 1, Float = 5, Integer = 0, Register = 6, String = 3, Undefined = 999 }
    public enum PvGenVisibility { Beginner = 0, Expert = 1, Guru = 2, Invisible = 3, Undefined = 999 }
    public enum PvInterfaceType { NetworkAdapter = 1, USBHostController = 0 }
    public enum PvParity { Even = 1, Invalid = -1, None = 0, Odd = 2 }
    /// <summary>
    /// DeviceSpecificBase (32768) marks where device-specific payload types begin; BraverelCompressed
    /// (32999) falls in that range.
    /// </summary>
    public enum PvPayloadType { ChunkData = 4, DeviceSpecificBase = 32768, ExtendedChunkData = 5, File = 3, H264 = 8, Image = 1, JPEG = 6, JPEG2000 = 7, MultiZoneImage = 9, BraverelCompressed = 32999, RawData = 2, Undefined = -1 }
}
