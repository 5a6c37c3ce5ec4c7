/*
 * Wraps one native device and the native event sink that calls back into it. The constructor
 * builds the sink over the methods ending in Link. Connect creates the native device once,
 * registers the sink with it and connects, while CreateAndConnect picks the GEV or U3V subclass
 * from the shape of the connection string. Sink callbacks raise the public events, passing copied
 * arrays to the Safe variants and wrappers from Parameters to GenICam events. Both dispose paths
 * end in FreeResources.
 */
using System;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class PvDevice : IDisposable
    {
        internal bool mPvDeviceFree;
        internal PvDeviceInfo mDeviceInfo;
        private PvGenParameterArray mParameters;
        private PvGenParameterArray mGenLink;
        /// <summary>
        /// Allocated in the constructor, and null if that allocation returned null; freed last in
        /// FreeResources.
        /// </summary>
        private unsafe NativePvDeviceEventSink* mSink;
        /// <summary>
        /// Null until the first Connect and again after FreeResources.
        /// </summary>
        private unsafe global::PvDevice* mThis;
        /// <summary>
        /// One list, reused for every GenICam event that carries parameters.
        /// </summary>
        private List<PvGenParameter> mEventGenICamList;
        public event OnLinkDisconnectedHandler OnLinkDisconnected;
        public event OnLinkReconnectedHandler OnLinkReconnected;
        /// <summary>
        /// OnEvent, OnCmdLinkRead and OnCmdLinkWrite pass the native pointer itself; each Safe twin
        /// is raised right after with a copied array.
        /// </summary>
        public event OnEvent OnEvent;
        public event OnEventSafe OnEventSafe;
        public event OnEventGenICam OnEventGenICam;
        public event OnCmdLinkRead OnCmdLinkRead;
        public event OnCmdLinkReadSafe OnCmdLinkReadSafe;
        public event OnCmdLinkWrite OnCmdLinkWrite;
        public event OnCmdLinkWriteSafe OnCmdLinkWriteSafe;

        private void dtor()
        {
            FreeResources();
        }

        private void finalizer()
        {
            FreeResources();
        }

        /// <summary>
        /// Chooses by how aInfo splits, checked in this order: four parts on dots, as in "a.b.c.d",
        /// or six parts on colons go to GEV; four parts on dashes go to U3V; anything else tries
        /// GEV and then U3V. The first three branches throw on failure without trying the other
        /// type. A null aInfo throws NullReferenceException at the first Split.
        /// </summary>
        public static PvDevice CreateAndConnect(string aInfo)
        {
            if (aInfo.Split(new[] { '.' }).Length == 4)
                try
                {
                    var pvDeviceGEV = new PvDeviceGEV();
                    pvDeviceGEV.Connect(aInfo);
                    return pvDeviceGEV;
                }
                catch (PvException nativeException)
                {
                    // Rethrows as a new PvException that carries only the failed connect's result.
                    throw new PvException(nativeException.Result);
                }

            if (aInfo.Split(new[] { ':' }).Length == 6)
                try
                {
                    var pvDeviceGEV = new PvDeviceGEV();
                    pvDeviceGEV.Connect(aInfo);
                    return pvDeviceGEV;
                }
                catch (PvException nativeException)
                {
                    throw new PvException(nativeException.Result);
                }

            if (aInfo.Split(new[] { '-' }).Length == 4)
            {
                PvDeviceU3V pvDeviceU3V;
                try
                {
                    pvDeviceU3V = new PvDeviceU3V();
                    pvDeviceU3V.Connect(aInfo);
                }
                catch (PvException nativeException)
                {
                    throw new PvException(nativeException.Result);
                }

                return pvDeviceU3V;
            }

            try
            {
                var pvDeviceGEV = new PvDeviceGEV();
                pvDeviceGEV.Connect(aInfo);
                return pvDeviceGEV;
            }
            catch (PvException)
            {
                // Only a PvException from the GEV attempt moves on to U3V; if that also fails, the
                // exception thrown carries the U3V result.
                try
                {
                    var pvDeviceU3V = new PvDeviceU3V();
                    pvDeviceU3V.Connect(aInfo);
                    return pvDeviceU3V;
                }
                catch (PvException nativeException)
                {
                    throw new PvException(nativeException.Result);
                }
            }
        }

        /// <summary>
        /// Each raise_ method copies its event into a local before the null test, so a handler
        /// removed on another thread between the test and the call cannot leave a null delegate to
        /// invoke.
        /// </summary>
        protected void raise_OnLinkDisconnected(PvDevice aDevice)
        {
            OnLinkDisconnectedHandler onLinkDisconnected = OnLinkDisconnected;
            if (onLinkDisconnected != null) onLinkDisconnected(aDevice);
        }

        protected void raise_OnLinkReconnected(PvDevice aDevice)
        {
            OnLinkReconnectedHandler onLinkReconnected = OnLinkReconnected;
            if (onLinkReconnected != null) onLinkReconnected(aDevice);
        }

        protected unsafe void raise_OnEvent(PvDevice aDevice, ushort aEventID, ushort aChannel, ulong aBlockID,
            ulong aTimestamp, byte* aData, uint aDataLength)
        {
            OnEvent onEvent = OnEvent;
            if (onEvent != null) onEvent(aDevice, aEventID, aChannel, aBlockID, aTimestamp, aData, aDataLength);
        }

        protected void raise_OnEventSafe(PvDevice aDevice, ushort aEventID, ushort aChannel, ulong aBlockID,
            ulong aTimestamp, byte[] aData)
        {
            OnEventSafe onEventSafe = OnEventSafe;
            if (onEventSafe != null) onEventSafe(aDevice, aEventID, aChannel, aBlockID, aTimestamp, aData);
        }

        protected void raise_OnEventGenICam(PvDevice aDevice, ushort aEventID, ushort aChannel,
            ulong aBlockID, ulong aTimestamp, List<PvGenParameter> aData)
        {
            OnEventGenICam onEventGenICam = OnEventGenICam;
            if (onEventGenICam != null) onEventGenICam(aDevice, aEventID, aChannel, aBlockID, aTimestamp, aData);
        }

        protected unsafe void raise_OnCmdLinkRead(PvDevice aDevice, byte* aBuffer, long aAddress,
            long aLength)
        {
            OnCmdLinkRead onCmdLinkRead = OnCmdLinkRead;
            if (onCmdLinkRead != null) onCmdLinkRead(aDevice, aBuffer, aAddress, aLength);
        }

        protected void raise_OnCmdLinkReadSafe(PvDevice aDevice, byte[] aBuffer, long aAddress)
        {
            OnCmdLinkReadSafe onCmdLinkReadSafe = OnCmdLinkReadSafe;
            if (onCmdLinkReadSafe != null) onCmdLinkReadSafe(aDevice, aBuffer, aAddress);
        }

        protected unsafe void raise_OnCmdLinkWrite(PvDevice aDevice, byte* aBuffer, long aAddress,
            long aLength)
        {
            OnCmdLinkWrite onCmdLinkWrite = OnCmdLinkWrite;
            if (onCmdLinkWrite != null) onCmdLinkWrite(aDevice, aBuffer, aAddress, aLength);
        }

        protected void raise_OnCmdLinkWriteSafe(PvDevice aDevice, byte[] aBuffer, long aAddress)
        {
            OnCmdLinkWriteSafe onCmdLinkWriteSafe = OnCmdLinkWriteSafe;
            if (onCmdLinkWriteSafe != null) onCmdLinkWriteSafe(aDevice, aBuffer, aAddress);
        }

        /// <summary>
        /// The native device's parameters: the same array, and so the same wrappers, on each read.
        /// </summary>
        public unsafe PvGenParameterArray Parameters
        {
            get
            {
                // Built on the first read; after FreeResources clears the field, the next read
                // builds a new array.
                if (mParameters == null) mParameters = new PvGenParameterArray(Module1.PvDeviceGetParameters(mThis));
                // KeepAlive keeps this object from being collected until after the native call has
                // used mThis.
                GC.KeepAlive(this);
                return mParameters;
            }
        }

        /// <summary>
        /// Releases the parameters, disconnects and frees the native device, then the sink; a
        /// second call finds them all gone.
        /// </summary>
        internal unsafe void FreeResources()
        {
            // Parameters go first, while the native device they were read from still exists.
            if (mParameters != null)
            {
                mParameters.Dispose();
                mParameters = null;
            }

            if (mThis != null)
            {
                // Disconnects before destroying; delete gets the same 40-byte size that Connect
                // allocated.
                Module1.PvDeviceDisconnect(mThis);
                Module1.DestroyDevice(mThis);
                Module1.delete(mThis, 40UL);
                mThis = null;
            }

            if (mSink != null)
            {
                // The sink goes after the device it was registered with, and is deleted with the
                // 104 bytes the constructor allocated.
                Module1.DestroyNativePvDeviceEventSink(mSink);
                Module1.delete(mSink, 104UL);
                mSink = null;
            }
        }

        /// <summary>
        /// Makes the native device of the given type on first use and hands it the sink, then
        /// connects it to the device that aInfo names.
        /// </summary>
        internal unsafe void Connect(PvDeviceType aType, string aInfo)
        {
            // Only the first call constructs the device, so aType counts only then; later calls
            // reconnect the same native device whatever type they pass.
            if (mThis == null)
            {
                mThis = Module1.PvDeviceConstruct((global::PvDevice*)Module1.@new(40UL), aType);
                Module1.PvDeviceRegisterEventSink(mThis, mSink);
            }

            global::PvResult result;
            PvString info;
            // The string is pinned only while the native PvString is built from its characters.
            fixed (char* chars = aInfo) Module1.PvStringConstruct(&info, chars);
            var ret = new PvResult(Module1.PvDeviceConnect(mThis, &result, &info));
            // Destroyed before the result is checked, so the native string is released on failure
            // too.
            PvString.DestroyString(&info);
            GC.KeepAlive(this);
            if (ret.Code != PvResultCode.OK) throw new PvException(ret);
        }

        /// <summary>
        /// The Safe events get copies, which stay valid after the native buffer is gone.
        /// </summary>
        internal unsafe void OnEventLink(ushort aEventID, ushort aChannel, ulong aBlockID, ulong aTimestamp, byte* aData, uint aDataLength)
        {
            // Pointer handlers run first; the copy for the Safe handlers is made even when none is
            // attached.
            raise_OnEvent(this, aEventID, aChannel, aBlockID, aTimestamp, aData, aDataLength);
            raise_OnEventSafe(this, aEventID, aChannel, aBlockID, aTimestamp, ToArray(aData, aDataLength));
        }

        internal unsafe void OnCmdLinkReadLink(byte* aBuffer, long aAddress, long aLength)
        {
            raise_OnCmdLinkRead(this, aBuffer, aAddress, aLength);
            // The Safe read and write events get no length argument; the array length carries it.
            raise_OnCmdLinkReadSafe(this, ToArray(aBuffer, aLength), aAddress);
        }

        internal unsafe void OnCmdLinkWriteLink(byte* aBuffer, long aAddress, long aLength)
        {
            raise_OnCmdLinkWrite(this, aBuffer, aAddress, aLength);
            raise_OnCmdLinkWriteSafe(this, ToArray(aBuffer, aLength), aAddress);
        }

        /// <summary>
        /// Copies aLength bytes one at a time into a new array; a length of zero gives an empty
        /// array.
        /// </summary>
        private static unsafe byte[] ToArray(byte* aData, long aLength)
        {
            var data = new byte[aLength];
            for (long i = 0; i < aLength; i++) data[i] = aData[i];
            return data;
        }

        /// <summary>
        /// Null before the first Connect and after FreeResources.
        /// </summary>
        internal unsafe global::PvDevice* GetThis()
        {
            return mThis;
        }

        internal void OnLinkDisconnectedLink()
        {
            OnLinkDisconnectedHandler onLinkDisconnected = OnLinkDisconnected;
            if (onLinkDisconnected != null) onLinkDisconnected(this);
        }

        internal void OnLinkReconnectedLink()
        {
            OnLinkReconnectedHandler onLinkReconnected = OnLinkReconnected;
            if (onLinkReconnected != null) onLinkReconnected(this);
        }

        /// <summary>
        /// A null or empty native list reaches handlers as null, not as an empty list.
        /// </summary>
        internal unsafe void OnEventGenICamLink(ushort aEventID, ushort aChannel, ulong aBlockID,
            ulong aTimestamp, void* aData)
        {
            if (aData != null && Module1.PvGenParameterListGetSize((PvGenParameterList*)aData) != 0U)
            {
                if (mEventGenICamList == null)
                {
                    mEventGenICamList = new List<PvGenParameter>();
                }

                var localList = mEventGenICamList;
                // Handlers get this same list object each time, so a handler that keeps it sees
                // its contents replaced by the next event.
                localList.Clear();
                var parameter = Module1.PvGenParameterListGetFirst((PvGenParameterList*)aData);

                if (parameter != null)
                    do
                    {
                        // Wrappers come from Parameters, so they are the same objects Parameters
                        // hands out; a parameter of a type GetParameterWrapper does not know adds
                        // a null entry.
                        localList.Add(Parameters.GetParameterWrapper(parameter));
                        parameter = Module1.PvGenParameterListGetNext((PvGenParameterList*)aData);
                    } while (parameter != null);

                var eventGenICam = OnEventGenICam;
                if (eventGenICam != null) eventGenICam(this, aEventID, aChannel, aBlockID, aTimestamp, localList);

                return;
            }

            var eventGenICam2 = OnEventGenICam;
            if (eventGenICam2 != null) eventGenICam2(this, aEventID, aChannel, aBlockID, aTimestamp, null);
        }

        /// <summary>
        /// Builds the native sink before any device exists, over delegates to the six Link methods;
        /// Connect registers it later.
        /// </summary>
        protected unsafe PvDevice()
        {
            mPvDeviceFree = false;
            mParameters = null;
            mGenLink = null;
            mThis = null;
            mEventGenICamList = null;
            var sinkMemory = (NativePvDeviceEventSink*)Module1.@new(104UL);
            NativePvDeviceEventSink* sink;
            var constructed = 0;

            try
            {
                // A null allocation leaves the sink null yet marks it constructed, so the finally
                // deletes nothing.
                if (sinkMemory != null)
                {
                    sink = Module1.NativePvDeviceEventSinkConstruct(sinkMemory, OnLinkDisconnectedLink, OnLinkReconnectedLink,
                        OnEventLink, OnEventGenICamLink, OnCmdLinkReadLink, OnCmdLinkWriteLink);
                    constructed = 1;
                }
                else
                {
                    sink = null;
                    constructed = 1;
                }
            }
            finally
            {
                // The block is deleted only if construction throws, which leaves constructed at 0. Once
                // the sink is built, it belongs to mSink.
                if (constructed == 0) Module1.delete(sinkMemory, 104UL);
            }

            mSink = sink;
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Both paths do the same work: dtor and finalizer each just call FreeResources.
        /// </summary>
        protected virtual void Dispose(bool dispose)
        {
            if (dispose)
                dtor();
            else
                finalizer();
        }

        /// <summary>
        /// Frees native resources now and tells the garbage collector not to finalize this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
