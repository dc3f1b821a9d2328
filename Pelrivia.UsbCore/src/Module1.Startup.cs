using System;
using System.Runtime.InteropServices;

/// <summary>
/// The fields and functions of the C++ module start-up that Module1 calls. Nothing starts them:
/// Initialize (Module1.ItemsAndInitialize.cs) is the entry a host would call. Two exit tables hold
/// function pointers: the first (domainExitStart, domainExitNext, domainExitCapacity) runs when
/// this domain goes, the second (processExitStart, processExitNext, processExitCapacity) when the
/// last domain goes.
/// </summary>
internal partial class Module1
{
    internal static uint primaryState = uint.MaxValue;
    internal static uint secondaryState = uint.MaxValue;
    internal static bool defaultDomainInitialized;
    internal static bool otherDomainInitialized;
    internal static bool nativeStarted;
    internal static bool mixedFlag;
    internal static bool initializersRan;
    internal static int moduleLoaded;
    internal static int exitStarted;
    internal static int domainCount;
    internal static Registry.RegistryMode firstMode;
    internal static Registry.RegistryMode secondMode;
    internal static Registry.RegistryMode thirdMode;
    internal static Registry.RegistryMode fourthMode;
    internal static Phase startupPhase;
    internal static unsafe void* domainExitStart;
    internal static unsafe void* domainExitNext;
    internal static uint domainExitCapacity;
    internal static unsafe void* processExitStart;
    internal static unsafe void* processExitNext;
    internal static uint processExitCapacity;
    internal static byte nextBucketId;
    internal static int oqp;
    internal static int oqr;
    internal static bool oqm;
    internal static bool oql;

    /// <summary>The first check: this is the process's default domain.</summary>
    internal static bool IsDefaultDomain()
    {
        return AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    /// <summary>The second check: this is another domain.</summary>
    internal static bool IsOtherDomain()
    {
        return !AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    /// <summary>Loads the module in this domain: initializes it when due, then registers for unload.</summary>
    internal static unsafe void LoadModule(Host* host)
    {
        if (ShouldInitialize())
        {
            if (IsDefaultDomain())
            {
                InitializeDefaultDomain(host);
            }
            else
            {
                RunInitializersOnce();
                otherDomainInitialized = true;
            }
        }
        RegisterUnloadEvents(host);
        moduleLoaded = 1;
    }

    /// <summary>Initializes the default domain.</summary>
    internal static void InitializeDefaultDomainCore()
    {
        RunInitializersOnce();
        defaultDomainInitialized = true;
    }

    /// <summary>Runs the module's initializers once; GetInitFlag tells whether they ran.</summary>
    internal static void RunInitializersOnce()
    {
        if (!initializersRan)
        {
            RunInitializers();
            initializersRan = true;
        }
    }

    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        AppDomain.CurrentDomain.DomainUnload += handler;
        AppDomain.CurrentDomain.ProcessExit += handler;
    }

    /// <summary>The cleanup after a failed load failed too: both causes are raised together.</summary>
    internal static void ThrowCleanupFailure(Exception failure, Exception cleanupFailure)
    {
        throw new AggregateException(failure, cleanupFailure);
    }

    /// <summary>The module failed to load: the message of the failed stage with its cause.</summary>
    internal static void ThrowLoadFailure(string message, Exception cause)
    {
        throw new InvalidOperationException(message, cause);
    }

    private static unsafe void RunExitTable(void* start, void** next)
    {
        if (start == null)
        {
            return;
        }
        while (*next != start)
        {
            *next = (void**)*next - 1;
            void* function = *(void**)*next;
            *(void**)*next = null;
            if (function != null)
            {
                ((delegate*<void>)function)();
            }
        }
    }

    private static unsafe void AddExit(void** start, void** next, uint* capacity, void* function)
    {
        uint used = (uint)((void**)*next - (void**)*start);
        if (used == *capacity)
        {
            uint grown = *capacity == 0 ? 32u : *capacity * 2;
            IntPtr size = (IntPtr)(grown * sizeof(void*));
            IntPtr block = *start == null ? Marshal.AllocHGlobal(size) : Marshal.ReAllocHGlobal((IntPtr)(*start), size);
            *start = EncodePointer(block.ToPointer());
            *next = (void**)*start + used;
            *capacity = grown;
        }
        *(void**)*next = function;
        *next = (void**)*next + 1;
    }

    /// <summary>Registers a function to run when this domain goes.</summary>
    internal static unsafe void RegisterDomainExit(void* function)
    {
        if (domainExitStart == null)
        {
            InitFirstExitTable();
        }
        void* start = domainExitStart, next = domainExitNext;
        uint capacity = domainExitCapacity;
        AddExit(&start, &next, &capacity, function);
        domainExitStart = start;
        domainExitNext = next;
        domainExitCapacity = capacity;
    }

    /// <summary>Registers a function to run when the last domain goes.</summary>
    internal static unsafe void RegisterProcessExit(void* function)
    {
        if (processExitStart == null)
        {
            InitSecondExitTable();
        }
        void* start = processExitStart, next = processExitNext;
        uint capacity = processExitCapacity;
        AddExit(&start, &next, &capacity, function);
        processExitStart = start;
        processExitNext = next;
        processExitCapacity = capacity;
    }

    /// <summary>The domain cleanup: the first table, last registered first.</summary>
    internal static unsafe void RunDomainExits()
    {
        void* next = domainExitNext;
        RunExitTable(domainExitStart, &next);
        domainExitNext = next;
    }

    /// <summary>The default domain's cleanup: the second table, last registered first.</summary>
    internal static unsafe void RunProcessExits()
    {
        void* next = processExitNext;
        RunExitTable(processExitStart, &next);
        processExitNext = next;
    }

    /// <summary>The exit handler: runs what waits for the last domain.</summary>
    internal static void ExitHandler()
    {
        RunProcessExits();
    }

    /// <summary>The process-wide step of the last domain to go.</summary>
    internal static unsafe void UninitializeLastDomain()
    {
        UninitializeDefaultDomain(null);
    }

    /// <summary>Whether the native part is started.</summary>
    internal static bool IsNativeStarted()
    {
        return nativeStarted;
    }

    /// <summary>Starts the native part.</summary>
    internal static void StartNative()
    {
        nativeStarted = true;
    }

    /// <summary>Stops the native part: both exit tables are freed.</summary>
    internal static unsafe void StopNative()
    {
        Marshal.FreeHGlobal((IntPtr)domainExitStart);
        Marshal.FreeHGlobal((IntPtr)processExitStart);
        domainExitStart = domainExitNext = processExitStart = processExitNext = null;
        domainExitCapacity = processExitCapacity = 0;
    }

    // ---- the module's global holders, built by the initializers, released by the cleanups ----

    private static unsafe GlobalHolder1* globalHolder1;
    private static unsafe GlobalHolder2* globalHolder2;
    private static unsafe GlobalHolder3* globalHolder3;
    private static unsafe GlobalHolder4* globalHolder4;
    private static unsafe GlobalHolder5* globalHolder5;
    private static unsafe GlobalHolder6* globalHolder6;
    private static unsafe GlobalHolder7* globalHolder7;

    /// <summary>A holder is a word and an empty slot at 4.</summary>
    private static unsafe void* NewHolder()
    {
        return NativeRuntime.Alloc(12);
    }

    internal static unsafe void InitGlobalHolders1()
    {
        globalHolder1 = (GlobalHolder1*)NewHolder();
        RegisterCleanup1();
        globalHolder2 = (GlobalHolder2*)NewHolder();
        RegisterCleanup2();
    }

    internal static unsafe void InitGlobalHolders2()
    {
        globalHolder3 = (GlobalHolder3*)NewHolder();
        RegisterCleanup3();
        globalHolder4 = (GlobalHolder4*)NewHolder();
        RegisterCleanup4();
    }

    internal static unsafe void InitGlobalHolders3()
    {
        globalHolder5 = (GlobalHolder5*)NewHolder();
        RegisterCleanup5();
        globalHolder6 = (GlobalHolder6*)NewHolder();
        RegisterCleanup6();
    }

    internal static unsafe void InitGlobalHolders4()
    {
        globalHolder7 = (GlobalHolder7*)NewHolder();
        RegisterCleanup7();
    }

    internal static unsafe void Cleanup1()
    {
        ReleaseHolder(globalHolder1);
        NativeRuntime.Free(globalHolder1);
        globalHolder1 = null;
    }

    internal static unsafe void Cleanup2()
    {
        ReleaseHolder(globalHolder2);
        NativeRuntime.Free(globalHolder2);
        globalHolder2 = null;
    }

    internal static unsafe void Cleanup3()
    {
        ReleaseHolder(globalHolder3);
        NativeRuntime.Free(globalHolder3);
        globalHolder3 = null;
    }

    internal static unsafe void Cleanup4()
    {
        ReleaseHolder(globalHolder4);
        NativeRuntime.Free(globalHolder4);
        globalHolder4 = null;
    }

    internal static unsafe void Cleanup5()
    {
        ReleaseHolder(globalHolder5);
        NativeRuntime.Free(globalHolder5);
        globalHolder5 = null;
    }

    internal static unsafe void Cleanup6()
    {
        ReleaseHolder(globalHolder6);
        NativeRuntime.Free(globalHolder6);
        globalHolder6 = null;
    }

    internal static unsafe void Cleanup7()
    {
        ReleaseHolder(globalHolder7);
        NativeRuntime.Free(globalHolder7);
        globalHolder7 = null;
    }

    /// <summary>Keeps a handle to the object in the box's word.</summary>
    internal static unsafe void SetBoxHandle(Box* box, object value)
    {
        *(int*)box = (int)GCHandle.ToIntPtr(GCHandle.Alloc(value));
    }
}
