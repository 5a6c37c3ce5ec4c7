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
        private unsafe NativePvDeviceEventSink* mSink;
        private unsafe global::PvDevice* mThis;
        private List<PvGenParameter> mEventGenICamList;
        public event OnLinkDisconnectedHandler OnLinkDisconnected;
        public event OnLinkReconnectedHandler OnLinkReconnected;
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

        public static PvDevice CreateAndConnect(string aInfo)
        {
            // Split keeps empty parts, so a string like "a..b." also has four parts and goes down
            // the GigE path.
            if (aInfo.Split(new[] { '.' }).Length == 4)
                try
                {
                    var pvDeviceGEV = new PvDeviceGEV();
                    pvDeviceGEV.Connect(aInfo);
                    return pvDeviceGEV;
                }
                catch (PvException nativeException)
                {
                    // Only the result code is kept, so the new exception loses the original stack
                    // trace.
                    throw new PvException(nativeException.Result);
                }

            if (aInfo.Split(new[] { ':' }).Length == 6)
                try
                {
                    var pvDeviceGEV2 = new PvDeviceGEV();
                    pvDeviceGEV2.Connect(aInfo);
                    return pvDeviceGEV2;
                }
                catch (PvException nativeException4)
                {
                    throw new PvException(nativeException4.Result);
                }

            if (aInfo.Split(new[] { '-' }).Length == 4)
            {
                PvDeviceU3V pvDeviceU3V2;
                try
                {
                    pvDeviceU3V2 = new PvDeviceU3V();
                    pvDeviceU3V2.Connect(aInfo);
                }
                catch (PvException nativeException3)
                {
                    throw new PvException(nativeException3.Result);
                }

                return pvDeviceU3V2;
            }

            // Any other string tries GigE first and then USB3. If both fail, only the USB3 failure
            // is reported.
            try
            {
                var pvDeviceGEV3 = new PvDeviceGEV();
                pvDeviceGEV3.Connect(aInfo);
                return pvDeviceGEV3;
            }
            catch (PvException)
            {
                try
                {
                    var pvDeviceU3V = new PvDeviceU3V();
                    pvDeviceU3V.Connect(aInfo);
                    return pvDeviceU3V;
                }
                catch (PvException nativeException2)
                {
                    throw new PvException(nativeException2.Result);
                }
            }
        }

        /// <summary>
        /// Each raise method copies the event into a local first, so a handler removed on another
        /// thread cannot leave a null delegate to be called.
        /// </summary>
        protected void raise_OnLinkDisconnected(PvDevice value0)
        {
            OnLinkDisconnectedHandler onLinkDisconnected = OnLinkDisconnected;
            if (onLinkDisconnected != null) onLinkDisconnected(value0);
        }

        protected void raise_OnLinkReconnected(PvDevice value0)
        {
            OnLinkReconnectedHandler onLinkReconnected = OnLinkReconnected;
            if (onLinkReconnected != null) onLinkReconnected(value0);
        }

        protected unsafe void raise_OnEvent(PvDevice value0, ushort value1, ushort value2, ulong value3,
            ulong value4, byte* value5, uint value6)
        {
            OnEvent onEvent = OnEvent;
            if (onEvent != null) onEvent(value0, value1, value2, value3, value4, value5, value6);
        }

        protected void raise_OnEventSafe(PvDevice value0, ushort value1, ushort value2, ulong value3,
            ulong value4, byte[] value5)
        {
            OnEventSafe onEventSafe = OnEventSafe;
            if (onEventSafe != null) onEventSafe(value0, value1, value2, value3, value4, value5);
        }

        protected void raise_OnEventGenICam(PvDevice value0, ushort value1, ushort value2,
            ulong value3, ulong value4, List<PvGenParameter> value5)
        {
            OnEventGenICam onEventGenICam = OnEventGenICam;
            if (onEventGenICam != null) onEventGenICam(value0, value1, value2, value3, value4, value5);
        }

        protected unsafe void raise_OnCmdLinkRead(PvDevice value0, byte* value1, long value2,
            long value3)
        {
            OnCmdLinkRead onCmdLinkRead = OnCmdLinkRead;
            if (onCmdLinkRead != null) onCmdLinkRead(value0, value1, value2, value3);
        }

        protected void raise_OnCmdLinkReadSafe(PvDevice value0, byte[] value1, long value2)
        {
            OnCmdLinkReadSafe onCmdLinkReadSafe = OnCmdLinkReadSafe;
            if (onCmdLinkReadSafe != null) onCmdLinkReadSafe(value0, value1, value2);
        }

        protected unsafe void raise_OnCmdLinkWrite(PvDevice value0, byte* value1, long value2,
            long value3)
        {
            OnCmdLinkWrite onCmdLinkWrite = OnCmdLinkWrite;
            if (onCmdLinkWrite != null) onCmdLinkWrite(value0, value1, value2, value3);
        }

        protected void raise_OnCmdLinkWriteSafe(PvDevice value0, byte[] value1, long value2)
        {
            OnCmdLinkWriteSafe onCmdLinkWriteSafe = OnCmdLinkWriteSafe;
            if (onCmdLinkWriteSafe != null) onCmdLinkWriteSafe(value0, value1, value2);
        }

        /// <summary>
        /// The native device's parameters: the same array, and so the same wrappers, on each read.
        /// </summary>
        public unsafe PvGenParameterArray Parameters
        {
            get
            {
                if (mParameters == null) mParameters = new PvGenParameterArray(Module1.PvDeviceGetParameters(mThis));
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
            if (mParameters != null)
            {
                mParameters.Dispose();
                mParameters = null;
            }

            if (mThis != null)
            {
                Module1.PvDeviceDisconnect(mThis);
                Module1.DestroyDevice(mThis);
                Module1.delete(mThis, 40UL);
                mThis = null;
            }

            if (mSink != null)
            {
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
            if (mThis == null)
            {
                mThis = Module1.PvDeviceConstruct((global::PvDevice*)Module1.@new(40UL), aType);
                Module1.PvDeviceRegisterEventSink(mThis, mSink);
            }

            global::PvResult result;
            PvString info;
            fixed (char* chars = aInfo) Module1.PvStringConstruct(&info, chars);
            var ret = new PvResult(Module1.PvDeviceConnect(mThis, &result, &info));
            PvString.DestroyString(&info);
            GC.KeepAlive(this);
            if (ret.Code != PvResultCode.OK) throw new PvException(ret);
        }

        /// <summary>
        /// The Safe events get copies, which stay valid after the native buffer is gone.
        /// </summary>
        internal unsafe void OnEventLink(ushort aEventID, ushort aChannel, ulong aBlockID, ulong aTimestamp, byte* aData, uint aDataLength)
        {
            raise_OnEvent(this, aEventID, aChannel, aBlockID, aTimestamp, aData, aDataLength);
            raise_OnEventSafe(this, aEventID, aChannel, aBlockID, aTimestamp, ToArray(aData, aDataLength));
        }

        internal unsafe void OnCmdLinkReadLink(byte* aBuffer, long aAddress, long aLength)
        {
            raise_OnCmdLinkRead(this, aBuffer, aAddress, aLength);
            raise_OnCmdLinkReadSafe(this, ToArray(aBuffer, aLength), aAddress);
        }

        internal unsafe void OnCmdLinkWriteLink(byte* aBuffer, long aAddress, long aLength)
        {
            raise_OnCmdLinkWrite(this, aBuffer, aAddress, aLength);
            raise_OnCmdLinkWriteSafe(this, ToArray(aBuffer, aLength), aAddress);
        }

        private static unsafe byte[] ToArray(byte* aData, long aLength)
        {
            var data = new byte[aLength];
            for (long i = 0; i < aLength; i++) data[i] = aData[i];
            return data;
        }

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
        /// The event list is reused on every call and cleared first. A handler that keeps the list
        /// will see it overwritten by the next event.
        /// </summary>
        internal unsafe void OnEventGenICamLink(ushort aEventID, ushort aChannel, ulong aBlockID,
            ulong aTimestamp, void* aData)
        {
            // A null or empty parameter list still raises the event, but with a null list, so
            // handlers must check for null.
            if (aData != null && Module1.PvGenParameterListGetSize((PvGenParameterList*)aData) != 0U)
            {
                if (mEventGenICamList == null)
                {
                    mEventGenICamList = new List<PvGenParameter>();
                }

                var localList = mEventGenICamList;
                localList.Clear();
                var firstParameter = Module1.PvGenParameterListGetFirst((PvGenParameterList*)aData);

                if (firstParameter != null)
                    do
                    {
                        // Every native parameter is mapped to its cached wrapper through
                        // Parameters, so the same native parameter always gives back the same
                        // object.
                        localList.Add(Parameters.GetParameterWrapper(firstParameter));
                        firstParameter = Module1.PvGenParameterListGetNext((PvGenParameterList*)aData);
                    } while (firstParameter != null);

                var eventGenICam = OnEventGenICam;
                if (eventGenICam != null) eventGenICam(this, aEventID, aChannel, aBlockID, aTimestamp, localList);

                return;
            }

            var eventGenICam2 = OnEventGenICam;
            if (eventGenICam2 != null) eventGenICam2(this, aEventID, aChannel, aBlockID, aTimestamp, null);
        }

        /// <summary>
        /// The constructor allocates a 104-byte native block and builds the event sink in it,
        /// handing over the callbacks that forward native events to this object.
        /// </summary>
        protected unsafe PvDevice()
        {
            mPvDeviceFree = false;
            mParameters = null;
            mGenLink = null;
            mThis = null;
            mEventGenICamList = null;
            var rawVector = (NativePvDeviceEventSink*)Module1.@new(104UL);
            NativePvDeviceEventSink* sink;
            var num = 0;

            try
            {
                if (rawVector != null)
                {
                    sink = Module1.NativePvDeviceEventSinkConstruct(rawVector, OnLinkDisconnectedLink, OnLinkReconnectedLink,
                        OnEventLink, OnEventGenICamLink, OnCmdLinkReadLink, OnCmdLinkWriteLink);
                    num = 1;
                }
                else
                {
                    sink = null;
                    num = 1;
                }
            }
            finally
            {
                // The block is deleted only if construction throws, which leaves num at 0. Once
                // the sink is built, it belongs to mSink.
                if (num == 0) Module1.delete(rawVector, 104UL);
            }

            mSink = sink;
            // KeepAlive holds this object until the sink is stored, so it cannot be collected
            // while the native side still points at its callbacks.
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Both the dispose path and the finalizer path end in FreeResources.
        /// </summary>
        protected virtual void Dispose(bool dispose)
        {
            if (dispose)
                dtor();
            else
                finalizer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
