/*
 * Starts and stops the module and links native objects to managed ones. Each handler slot holds a
 * GCHandle stored as a 64-bit integer: Alloc creates an empty handle, Set swaps its target, Get
 * reads the target back, and Free releases the handle and zeroes the slot. Loading runs from the
 * static constructor through LoadCppModule to InitializeModuleCore, and each phase first writes
 * its failure message into the LanguageSupport slot, so a ModuleLoadException names that phase.
 * Unloading runs the per-domain at-exit list, and the last reference in the default domain also
 * runs the process-wide list. Both lists share one lock object, and a depth counter frees that
 * object once the last list is gone.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Rebuilds the GCHandle from the 64-bit value in the slot and frees it, then zeroes the slot
    /// so that it no longer holds the freed handle's value.
    /// </summary>
    internal static unsafe void ReleaseHandleSlot(HandleSlot* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        handle.Free();
        *(long*)pSlot = 0L;
    }

    /// <summary>
    /// Stores a new normal GCHandle with a null target in the slot, and returns the slot so the
    /// call can be chained. The handle stays allocated until ReleaseHandleSlot frees it.
    /// </summary>
    internal static unsafe HandleSlot* AllocHandleSlot(HandleSlot* pSlot)
    {
        *(long*)pSlot = (long)(IntPtr)GCHandle.Alloc(null);
        return pSlot;
    }

    /// <summary>
    /// Casts the handle's target back to the delegate type. A slot filled by SetEventHandler yields
    /// that delegate, and a slot that was only allocated yields null.
    /// </summary>
    internal static unsafe SellaVo.OnEventManaged GetEventHandler(EventHandlerHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        return (SellaVo.OnEventManaged)handle.Target;
    }

    /// <summary>
    /// Changes only the target, so the handle and the value stored in the slot stay the same, and
    /// later GetEventHandler calls return the new delegate.
    /// </summary>
    internal static unsafe EventHandlerHandle* SetEventHandler(EventHandlerHandle* pDest, SellaVo.OnEventManaged pSrc)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pDest);
        handle.Target = pSrc;
        return pDest;
    }

    internal static unsafe void FreeEventHandler(EventHandlerHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        handle.Free();
        *(long*)pSlot = 0L;
    }

    internal static unsafe EventHandlerHandle* AllocEventHandler(EventHandlerHandle* pSlot)
    {
        *(long*)pSlot = (long)(IntPtr)GCHandle.Alloc(null);
        return pSlot;
    }

    /// <summary>
    /// Uses the same Alloc, Set, Get and Free slot pattern as the event handler, here for
    /// OnLinkReconnectedManaged delegates.
    /// </summary>
    internal static unsafe SellaVo.OnLinkReconnectedManaged GetLinkReconnectedHandler(LinkReconnectedHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        return (SellaVo.OnLinkReconnectedManaged)handle.Target;
    }

    internal static unsafe LinkReconnectedHandle* SetLinkReconnectedHandler(LinkReconnectedHandle* pDest, SellaVo.OnLinkReconnectedManaged pSrc)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pDest);
        handle.Target = pSrc;
        return pDest;
    }

    internal static unsafe void FreeLinkReconnectedHandler(LinkReconnectedHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        handle.Free();
        *(long*)pSlot = 0L;
    }

    internal static unsafe LinkReconnectedHandle* AllocLinkReconnectedHandler(LinkReconnectedHandle* pSlot)
    {
        *(long*)pSlot = (long)(IntPtr)GCHandle.Alloc(null);
        return pSlot;
    }

    /// <summary>
    /// Uses the same slot pattern for OnLinkDisconnectedManaged delegates.
    /// FreeLinkDisconnectedHandler must run once for each AllocLinkDisconnectedHandler call.
    /// </summary>
    internal static unsafe SellaVo.OnLinkDisconnectedManaged GetLinkDisconnectedHandler(LinkDisconnectedHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        return (SellaVo.OnLinkDisconnectedManaged)handle.Target;
    }

    internal static unsafe LinkDisconnectedHandle* SetLinkDisconnectedHandler(LinkDisconnectedHandle* pDest, SellaVo.OnLinkDisconnectedManaged pSrc)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pDest);
        handle.Target = pSrc;
        return pDest;
    }

    internal static unsafe void FreeLinkDisconnectedHandler(LinkDisconnectedHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        handle.Free();
        *(long*)pSlot = 0L;
    }

    internal static unsafe LinkDisconnectedHandle* AllocLinkDisconnectedHandler(LinkDisconnectedHandle* pSlot)
    {
        *(long*)pSlot = (long)(IntPtr)GCHandle.Alloc(null);
        return pSlot;
    }

    /// <summary>
    /// Returns _Where unchanged. The caller supplies the memory, and the tag parameter only selects
    /// this overload.
    /// </summary>
    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagOne.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagTwo.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagThree.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    /// <summary>
    /// Uses the same slot pattern for OnDeviceFoundManaged delegates. A slot that was allocated but
    /// never set yields null.
    /// </summary>
    internal static unsafe SellaVo.OnDeviceFoundManaged GetDeviceFoundHandler(DeviceFoundHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        return (SellaVo.OnDeviceFoundManaged)handle.Target;
    }

    internal static unsafe DeviceFoundHandle* SetDeviceFoundHandler(DeviceFoundHandle* pDest, SellaVo.OnDeviceFoundManaged pSrc)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pDest);
        handle.Target = pSrc;
        return pDest;
    }

    internal static unsafe void FreeDeviceFoundHandler(DeviceFoundHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        handle.Free();
        *(long*)pSlot = 0L;
    }

    internal static unsafe DeviceFoundHandle* AllocDeviceFoundHandler(DeviceFoundHandle* pSlot)
    {
        *(long*)pSlot = (long)(IntPtr)GCHandle.Alloc(null);
        return pSlot;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagFour.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    /// <summary>
    /// Runs the destructor, then frees the memory only when bit 0 of __flags is set. The same
    /// routine therefore serves both destruction in place and full deletion, and it returns the
    /// pointer in either case.
    /// </summary>
    internal static unsafe void* DeleteStringList(PvStringList* pThis, uint __flags)
    {
        DestroyStringList(pThis);
        if ((__flags & 1) != 0)
        {
            delete(pThis, 8uL);
        }
        return pThis;
    }

    /// <summary>
    /// Follows the same pattern as DeleteStringList: the reader is destroyed first, and bit 0 of
    /// __flags decides whether its memory is freed.
    /// </summary>
    internal static unsafe void* DeleteConfigurationReader(PvConfigurationReader* pThis, uint __flags)
    {
        DestroyConfigurationReader(pThis);
        if ((__flags & 1) != 0)
        {
            delete(pThis, 48uL);
        }
        return pThis;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagFive.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    /// <summary>
    /// Placement delete frees nothing, because the memory belongs to whoever supplied it to
    /// PlacementNew.
    /// </summary>
    internal static unsafe void delete(void* _Ptr, void* _Where, NativeNewTagFive.__clr_placement_new_t _Rebind)
    {
    }

    internal static unsafe void* DeleteConfigurationWriter(PvConfigurationWriter* pThis, uint __flags)
    {
        DestroyConfigurationWriter(pThis);
        if ((__flags & 1) != 0)
        {
            delete(pThis, 48uL);
        }
        return pThis;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagSix.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagSeven.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    /// <summary>
    /// Destroys the bridge, then frees its memory only if bit 0 of __flags is set.
    /// </summary>
    internal static unsafe void* DeleteSerialBridge(PvSerialBridge* pThis, uint __flags)
    {
        DestroySerialBridge(pThis);
        if ((__flags & 1) != 0)
        {
            delete(pThis, 8uL);
        }
        return pThis;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagEight.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    internal static unsafe void* DeleteSerialPortConfiguration(PvSerialPortConfiguration* pThis, uint __flags)
    {
        DestroySerialPortConfiguration(pThis);
        if ((__flags & 1) != 0)
        {
            delete(pThis, 16uL);
        }
        return pThis;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagNine.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagTen.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    /// <summary>
    /// Forwards all arguments unchanged to DrawTextW, the wide-character form, so lpchText must
    /// hold UTF-16 text.
    /// </summary>
    internal static unsafe int DrawText(HDC__* hdc, char* lpchText, int cchText, tagRECT* lprc, uint format)
    {
        return DrawTextW(hdc, lpchText, cchText, lprc, format);
    }

    /// <summary>
    /// Math.Abs throws OverflowException for int.MinValue, because that value has no positive
    /// counterpart in int.
    /// </summary>
    internal static int abs(int _X)
    {
        return Math.Abs(_X);
    }

    /// <summary>
    /// Doubles cannot overflow here: -0.0 gives 0.0, and NaN stays NaN.
    /// </summary>
    internal static double abs(double _Xx)
    {
        return Math.Abs(_Xx);
    }

    internal unsafe static void* PlacementNew(ulong initializer, void* _Where, NativeNewTagEleven.__clr_placement_new_t _Rebind)
    {
        return _Where;
    }

    /// <summary>
    /// Destroys the manager, then frees its memory only if bit 0 of __flags is set.
    /// </summary>
    internal static unsafe void* DeleteAcquisitionStateManager(PvAcquisitionStateManager* pThis, uint __flags)
    {
        DestroyAcquisitionStateManager(pThis);
        if ((__flags & 1) != 0)
        {
            delete(pThis, 8uL);
        }
        return pThis;
    }

    /// <summary>
    /// Uses the same slot pattern for OnAcquisitionStateChangedManaged delegates.
    /// </summary>
    internal static unsafe SellaVo.OnAcquisitionStateChangedManaged GetAcquisitionStateHandler(AcquisitionStateHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        return (SellaVo.OnAcquisitionStateChangedManaged)handle.Target;
    }

    internal static unsafe AcquisitionStateHandle* SetAcquisitionStateHandler(AcquisitionStateHandle* pDest, SellaVo.OnAcquisitionStateChangedManaged pSrc)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pDest);
        handle.Target = pSrc;
        return pDest;
    }

    internal static unsafe void FreeAcquisitionStateHandler(AcquisitionStateHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        handle.Free();
        *(long*)pSlot = 0L;
    }

    internal static unsafe AcquisitionStateHandle* AllocAcquisitionStateHandler(AcquisitionStateHandle* pSlot)
    {
        *(long*)pSlot = (long)(IntPtr)GCHandle.Alloc(null);
        return pSlot;
    }

    /// <summary>
    /// Used when the cleanup after a failed load also throws. The resulting exception carries both
    /// the original cause and the exception raised during cleanup.
    /// </summary>
    internal static void ThrowNestedLoadFailure(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowLoadFailure(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowLoadFailureWithCause(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // Returns false only while the DllMain reason is 0 or 1. With the field's starting value
        // of uint.MaxValue it returns true.
        switch (__scrt_native_dllmain_reason)
        {
        default:
            return true;
        case 0u:
        case 1u:
            return false;
        }
    }

    internal unsafe static int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunExitCallbacks()
    {
        int result;
        // Because && binds tighter than ||, this is true in two cases. The first is the default
        // domain once s_defaultDomainActive is false. The second is when this module owns native
        // startup and RunExitCallbacks has cleared s_nativeStartupActive and reset the state to
        // uninitialized.
        if (IsDefaultDomain() && !s_defaultDomainActive || IsNativeStartupOwner() && !s_nativeStartupActive && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        return s_initialized;
    }

    /// <summary>
    /// Each Reset method puts one field back to its starting value. For example, ResetUnloadGuard
    /// lets OnModuleUnloading pass its guard one more time.
    /// </summary>
    internal static void ResetAppDomainFlag()
    {
        s_appDomainFlag = 0;
    }

    internal static void ResetUnloadGuard()
    {
        s_unloadGuard = 0;
    }

    internal static void ClearPendingFlag()
    {
        s_pendingFlag = false;
    }

    internal static void ResetStartupProgress()
    {
        s_startupProgress = CrtImplementationDetails.Progress.NotAttempted;
    }

    internal static void ResetShutdownProgress()
    {
        s_shutdownProgress = CrtImplementationDetails.Progress.NotAttempted;
    }

    internal static void ResetRegistrationProgress()
    {
        s_registrationProgress = CrtImplementationDetails.Progress.NotAttempted;
    }

    internal static void ResetInitProgress()
    {
        s_initProgress = CrtImplementationDetails.Progress.NotAttempted;
    }

    internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* cleanupData)
    {
        // The message is stored before the work so that, if InitializeDefaultDomainCore throws,
        // LoadCppModule reports the text for this phase.
        SetErrorMessage((ErrorMessageHandle*)cleanupData, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomainCore();
    }

    internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* cleanupData)
    {
        // Any failure while registering OnModuleUnloading is reported under this phase's message.
        SetErrorMessage((ErrorMessageHandle*)cleanupData, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUnloadHandler(OnModuleUnloading);
    }

    internal unsafe static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the process-wide at-exit list, then clears the flags that InitializeDefaultDomainCore
    /// set. _cexit and the state reset happen only if the native side was started here, so a second
    /// call finds s_nativeCrtInitialized false and skips them.
    /// </summary>
    internal unsafe static int RunExitCallbacks(void* cookie)
    {
        _exit_callback();
        s_defaultDomainActive = false;
        if (s_nativeCrtInitialized)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            s_nativeCrtInitialized = false;
        }
        s_nativeStartupActive = false;
        return 0;
    }

    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnModuleUnloading(object sender, EventArgs e)
    {
        // Does anything only after InitializeModuleCore has set s_appDomainFlag. The
        // Interlocked.Exchange on s_unloadGuard then lets only the first caller through.
        if (s_appDomainFlag != 0 && Interlocked.Exchange(ref s_unloadGuard, 1) == 0)
        {
            // The reference is dropped before the domain's list runs. If this was the last
            // reference, FinishModuleUnload also runs the process list in the default domain.
            bool lastReference = Interlocked.Decrement(ref s_moduleRefCount) == 0;
            RunAppExitCallback();
            if (lastReference)
            {
                FinishModuleUnload();
            }
        }
    }

    /// <summary>
    /// Undoes the increment made by LoadCppModule, in the same order as OnModuleUnloading. An
    /// exception raised here is wrapped together with the load failure, so the load failure is not
    /// hidden.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void CleanupAfterLoadFailure(CrtImplementationDetails.LanguageSupport* cleanupData, Exception innerException)
    {
        try
        {
            bool lastReference = Interlocked.Decrement(ref s_moduleRefCount) == 0;
            RunAppExitCallback();
            if (lastReference)
            {
                FinishModuleUnload();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedLoadFailure(innerException, nestedException);
        }
    }

    /// <summary>
    /// Here the LanguageSupport value serves as the slot for a GCHandle to the current error
    /// message. Each call must be paired with ReleaseLanguageSupport, as the static constructor
    /// does in its finally block.
    /// </summary>
    internal unsafe static CrtImplementationDetails.LanguageSupport* InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* pDest)
    {
        AllocErrorMessage((ErrorMessageHandle*)pDest);
        return pDest;
    }

    internal unsafe static void ReleaseLanguageSupport(CrtImplementationDetails.LanguageSupport* pThis)
    {
        FreeErrorMessage((ErrorMessageHandle*)pThis);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void LoadCppModule(CrtImplementationDetails.LanguageSupport* cleanupData)
    {
        // Records whether the reference count was raised, so that a failure before the increment
        // does not lower the count below its true value.
        bool incremented = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((ErrorMessageHandle*)cleanupData, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally block of an empty try, which is not interrupted by
            // thread aborts, so the increment and the incremented flag happen together.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref s_moduleRefCount);
                incremented = true;
            }
            InitializeModuleCore(cleanupData);
        }
        catch (Exception innerException)
        {
            if (incremented)
            {
                CleanupAfterLoadFailure(cleanupData, innerException);
            }
            // Rethrows as a ModuleLoadException carrying the message of the phase that was running
            // when the exception occurred.
            ThrowLoadFailureWithCause(GetErrorMessage((ErrorMessageHandle*)cleanupData), innerException);
        }
    }

    /// <summary>
    /// The error message uses the same slot pattern with a string target. Each load phase
    /// overwrites it, so this returns the message set most recently.
    /// </summary>
    internal unsafe static string GetErrorMessage(ErrorMessageHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        return (string)handle.Target;
    }

    internal unsafe static ErrorMessageHandle* SetErrorMessage(ErrorMessageHandle* pDest, string pSrc)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pDest);
        handle.Target = pSrc;
        return pDest;
    }

    internal unsafe static void FreeErrorMessage(ErrorMessageHandle* pSlot)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)pSlot);
        handle.Free();
        *(long*)pSlot = 0L;
    }

    internal unsafe static ErrorMessageHandle* AllocErrorMessage(ErrorMessageHandle* pSlot)
    {
        *(long*)pSlot = (long)(IntPtr)GCHandle.Alloc(null);
        return pSlot;
    }

    /// <summary>
    /// The int count is cast to ulong, so callers must pass a count of zero or more.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
    {
        __ehvec_dtor(ptr, size, (ulong)count, destructor);
    }

    /// <summary>
    /// Returns the GCHandle rebuilt from s_storedHandle, boxed, or null when nothing is stored.
    /// GetLockObject unboxes it to reach the target.
    /// </summary>
    internal unsafe static ValueType GetStoredValue()
    {
        if (s_storedHandle != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(s_storedHandle));
        }
        return null;
    }

    /// <summary>
    /// Clears the pointer, then stores a new handle to value. In the code shown it is reached only
    /// when HasLockObject is false.
    /// </summary>
    internal unsafe static void SetStoredValue(object value)
    {
        s_storedHandle = null;
        SetStoredValueCore(value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLockObject()
    {
        int result;
        if (GetLockObject() != null)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    /// <summary>
    /// The first caller creates the shared lock object and starts the depth at 0. Each at-exit list
    /// that is set up adds one, so with both lists the depth is 2.
    /// </summary>
    internal static void IncrementLockDepth()
    {
        if (!HasLockObject())
        {
            SetStoredValue(new object());
            s_lockDepth = 0;
        }
        s_lockDepth++;
    }

    /// <summary>
    /// When the depth reaches 0 the lock object's handle is freed, so the next IncrementLockDepth
    /// starts over. For example, the depth goes from 2 to 1 after the domain list runs, then to 0
    /// after the process list runs.
    /// </summary>
    internal static void DecrementLockDepth()
    {
        s_lockDepth--;
        if (s_lockDepth == 0)
        {
            ClearLockObject();
        }
    }

    internal static void EnterLock()
    {
        // Monitor.Enter throws ArgumentNullException on a null object. TryEnterLock checks
        // HasLockObject first and returns false instead.
        Monitor.Enter(GetLockObject());
    }

    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (HasLockObject())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (HasLockObject())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Reports whether the lock object exists after the increment. Because the increment creates
    /// the object when it is missing, this is true whenever the increment succeeded.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IncrementAndCheckLock()
    {
        IncrementLockDepth();
        return HasLockObject();
    }

    internal static void ReleaseLockDepth()
    {
        DecrementLockDepth();
    }

    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (IncrementAndCheckLock())
        {
            // Allocates 256 bytes of unmanaged memory, which holds 32 eight-byte pointers, hence
            // the size of 32. Begin and end start equal, which means the list is empty, and both
            // are kept encoded.
            s_onExitBegin = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            s_onExitEnd = s_onExitBegin;
            s_exitListSize = 32uL;
            result = 1;
        }
        return result;
    }

    internal unsafe static int _initatexit_app_domain()
    {
        if (IncrementAndCheckLock())
        {
            // Sets up the per-domain list in its own fields the same way. This method returns 1
            // whether or not the list was set up.
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        return 1;
    }

    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer's value as a metadata method token, resolves it in this module, and
    /// returns the entry point of the method it names.
    /// </summary>
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        RuntimeMethodHandle runtimeMethodHandle = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken);
        return (delegate*<void*>)runtimeMethodHandle.GetFunctionPointer().ToPointer();
    }

    /// <summary>
    /// Counts the at-exit lists that hold the shared lock object. DecrementLockDepth frees the
    /// object when this reaches 0.
    /// </summary>
    internal static ushort s_lockDepth;
    /// <summary>
    /// Holds the IntPtr value of the GCHandle to the lock object, or null when no lock object
    /// exists.
    /// </summary>
    internal unsafe static void* s_storedHandle;
    /// <summary>
    /// Raised by LoadCppModule and lowered by OnModuleUnloading or CleanupAfterLoadFailure. When it
    /// reaches 0, the process list may run.
    /// </summary>
    internal static int s_moduleRefCount;
    /// <summary>
    /// Set to 1 only at the end of InitializeModuleCore. OnModuleUnloading does nothing while it is
    /// 0.
    /// </summary>
    internal static int s_appDomainFlag;
    internal static int s_unloadGuard;
    internal static bool s_pendingFlag;
    internal static CrtImplementationDetails.Progress s_startupProgress;
    internal static CrtImplementationDetails.Progress s_shutdownProgress;
    internal static CrtImplementationDetails.Progress s_registrationProgress;
    internal static CrtImplementationDetails.Progress s_initProgress;
    internal static bool s_initialized;
    /// <summary>
    /// These three flags are set in InitializeDefaultDomainCore and cleared in RunExitCallbacks.
    /// ShouldRunExitCallbacks reads the first two.
    /// </summary>
    internal static bool s_defaultDomainActive;
    internal static bool s_nativeStartupActive;
    internal static bool s_nativeCrtInitialized;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    // No native DllMain runs before this module, so the reason stays at its "none" value.
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
    // The at-exit lists hold function pointers, but are typed void*: Mono cannot load a type that
    // points at a function pointer.
    internal unsafe static void* s_onExitBegin;
    /// <summary>
    /// End points one past the last used entry, and the size is the capacity in entries. A size of
    /// 0 marks a list that was never set up or has already run.
    /// </summary>
    internal unsafe static void* s_onExitEnd;
    internal static ulong s_exitListSize;
    /// <summary>
    /// These are the per-domain counterparts of the three fields above. _app_exit_callback runs
    /// this list on unload.
    /// </summary>
    internal unsafe static void* __onexitbegin_app_domain;
    internal unsafe static void* __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Loads the module the first time any of its members is used, as a module initializer does.
    /// </summary>
    unsafe static Module1()
    {
        // Exists only for the duration of the load, and its slot holds the error message handle.
        CrtImplementationDetails.LanguageSupport languageSupport;
        InitializeLanguageSupport(&languageSupport);
        try
        {
            LoadCppModule(&languageSupport);
        }
        finally
        {
            // Frees the message handle whether or not loading threw, so a failed load does not
            // keep the handle.
            ReleaseLanguageSupport(&languageSupport);
        }
    }

    internal unsafe static object GetLockObject()
    {
        ValueType stored = GetStoredValue();
        return stored != null ? ((GCHandle)stored).Target : null;
    }

    internal unsafe static void SetStoredValueCore(object value)
    {
        // A normal handle keeps value reachable until ClearLockObject frees the handle.
        s_storedHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal unsafe static void ClearLockObject()
    {
        // Because of the null check, a second call does nothing.
        if (s_storedHandle != null)
        {
            GCHandle.FromIntPtr(new IntPtr(s_storedHandle)).Free();
            s_storedHandle = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDefaultDomain()
    {
        return AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    /// <summary>
    /// True when no native DllMain started the native side, so this module starts it itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeStartupOwner()
    {
        return __scrt_native_dllmain_reason == uint.MaxValue;
    }

    /// <summary>
    /// The order matters. The native side and the process list come first, then the domain list,
    /// then s_appDomainFlag, so OnModuleUnloading runs only once the list it runs exists.
    /// s_initialized is set only if every step before it returned without throwing.
    /// </summary>
    internal unsafe static void InitializeModuleCore(CrtImplementationDetails.LanguageSupport* cleanupData)
    {
        InitializeDefaultAppDomain(cleanupData);
        SetErrorMessage((ErrorMessageHandle*)cleanupData, "The C++ module failed to load during appdomain initialization.\n");
        _initatexit_app_domain();
        s_appDomainFlag = 1;
        RegisterUnloadEvents(cleanupData);
        s_initialized = true;
    }

    /// <summary>
    /// Starts the native side once: its at-exit list, then the state that RunExitCallbacks undoes.
    /// </summary>
    internal unsafe static void InitializeDefaultDomainCore()
    {
        s_defaultDomainActive = IsDefaultDomain();
        // Only a load with no native DllMain in front of it, and with the state still
        // uninitialized, starts the native side. The intermediate initializing state marks a start
        // that is in progress.
        if (IsNativeStartupOwner() && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
        {
            __scrt_current_native_startup_state = __scrt_native_startup_state.initializing;
            _initatexit_m();
            __scrt_current_native_startup_state = __scrt_native_startup_state.initialized;
            s_nativeCrtInitialized = true;
            s_nativeStartupActive = true;
        }
    }

    internal unsafe static void FinishModuleUnload()
    {
        // The process-wide list runs only from the default domain.
        if (IsDefaultDomain())
        {
            RunExitCallbacks(null);
        }
    }

    internal unsafe static void _exit_callback()
    {
        RunAtExitList(ref s_onExitBegin, ref s_onExitEnd, ref s_exitListSize);
    }

    internal unsafe static void _app_exit_callback()
    {
        RunAtExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
    }

    /// <summary>
    /// Runs the list's entries newest first, then frees it and gives back its lock reference.
    /// </summary>
    internal unsafe static void RunAtExitList(ref void* begin, ref void* end, ref ulong size)
    {
        // A size of 0 means the list was never set up or has already run. A second call therefore
        // returns before touching the lock depth.
        if (size == 0)
        {
            return;
        }
        // Begin and end are stored encoded and must be decoded before they are dereferenced.
        void** first = (void**)DecodePointer(begin);
        void** last = (void**)DecodePointer(end);
        // Walks back from end to begin, so entries run in reverse order of registration and null
        // entries are skipped. For example, entries A, B, C run as C, B, A.
        while (last > first)
        {
            last--;
            if (*last != null)
            {
                ((delegate*<void>)*last)();
            }
        }
        // The fields are cleared after the memory is freed, so the size check above stops any
        // later run.
        Marshal.FreeHGlobal(new IntPtr(first));
        begin = null;
        end = null;
        size = 0;
        ReleaseLockDepth();
    }

    /// <summary>
    /// Calls the destructor on each of count elements of the given size, last first.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
    {
        // Starts one element past the end. With size 16 and count 3, element starts at ptr+48, and
        // the destructor receives ptr+32, ptr+16 and then ptr.
        byte* element = (byte*)ptr + size * count;
        while (count > 0)
        {
            count--;
            element -= size;
            destructor(element);
        }
    }
}
