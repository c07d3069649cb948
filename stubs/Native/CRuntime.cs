// Stand-in: the C runtime and C++ standard-library calls the module makes. Memory and copies go
// to the machine's libc; the MSVC-only pieces (the invalid-parameter handler, exit lists, the
// CryptoAPI, which cannot be had here) take their plainest honest form, and a C++ container's
// block keeps its managed collection through a GCHandle in its first 8 bytes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    [DllImport("libc", EntryPoint = "malloc")]
    internal static extern void* @new(ulong size);

    [DllImport("libc", EntryPoint = "memmove")]
    internal static extern void* memmove(void* destination, void* source, ulong count);

    [DllImport("libc", EntryPoint = "__errno_location")]
    internal static extern int* _errno();

    /// <summary>The host configures the CRT's invalid-parameter handler to return to the caller.</summary>
    internal static void _invalid_parameter_noinfo()
    {
    }

    /// <summary>Large requests: libc's allocator already aligns them.</summary>
    internal static void* AllocateAlignedBytes(ulong size)
    {
        return @new(size);
    }

    /// <summary>operator delete(void*, size): the size is not needed by libc.</summary>
    internal static void NativeDelete(void* p, ulong size)
    {
        delete(p);
    }

    /// <summary>The host heap is the C runtime's heap.</summary>
    internal static void acHeapFree(long heap, void* p)
    {
        delete(p);
    }

    internal static void ThrowLengthError()
    {
        throw new ArgumentOutOfRangeException("_Capacity", "string too long");
    }

    /// <summary>memcpy_s: the same checks and error codes as the layer's CopyBytesChecked.</summary>
    internal static int bra(void* d, ulong ds, void* s, ulong ss) => CopyBytesChecked(d, ds, s, ss);
    internal static int bvq(void* d, ulong ds, void* s, ulong ss) => CopyBytesChecked(d, ds, s, ss);
    internal static int CopyDistinctMemory(void* d, ulong ds, void* s, ulong ss) => CopyBytesChecked(d, ds, s, ss);
    internal static int CopyDistinctMemoryBytes(void* d, ulong ds, void* s, ulong ss) => CopyBytesChecked(d, ds, s, ss);
    internal static int CopyDistinctMemoryCounted(void* d, ulong ds, void* s, ulong ss) => CopyBytesChecked(d, ds, s, ss);

    /// <summary>Set while the loader runs DllMain; managed code never runs under it here.</summary>
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;

    internal static HINSTANCE__* hThisDll;

    internal static HINSTANCE__* GetMyModuleHandle()
    {
        return (HINSTANCE__*)Marshal.GetHINSTANCE(typeof(Module1).Module).ToPointer();
    }

    /// <summary>
    /// The module's exit list is kept by the module uninitializer, which runs it once when the
    /// process exits, last registered first.
    /// </summary>
    internal static void _atexit_m(delegate*<void> callback)
    {
        AddModuleUninitializer((sender, e) => callback());
    }

    // The CryptoAPI is not on this machine: every call fails the way the API reports failure,
    // so no signature ever verifies.
    private const uint ERROR_NOT_SUPPORTED = 50;
    private const uint ERROR_INVALID_HANDLE = 6;

    [ThreadStatic]
    private static uint s_lastError;

    internal static uint GetLastError() => s_lastError;

    private static int Fail(uint error)
    {
        s_lastError = error;
        return 0;
    }

    internal static int CryptAcquireContextW(ulong* provider, char* container, char* providerName, uint providerType, uint flags) => Fail(ERROR_NOT_SUPPORTED);
    internal static int CryptReleaseContext(ulong provider, uint flags) => Fail(ERROR_INVALID_HANDLE);
    internal static int CryptCreateHash(ulong provider, uint algorithm, ulong key, uint flags, ulong* hash) => Fail(ERROR_INVALID_HANDLE);
    internal static int CryptDestroyHash(ulong hash) => Fail(ERROR_INVALID_HANDLE);
    internal static int CryptDestroyKey(ulong key) => Fail(ERROR_INVALID_HANDLE);
    internal static int CryptImportKey(ulong provider, byte* data, uint length, ulong publicKey, uint flags, ulong* key) => Fail(ERROR_INVALID_HANDLE);
    internal static int CryptVerifySignatureW(ulong hash, byte* signature, uint length, ulong publicKey, char* description, uint flags) => Fail(ERROR_INVALID_HANDLE);
    internal static int CloseHandle(ulong handle) => Fail(ERROR_INVALID_HANDLE);

    internal static int AddHashText(ATL.CCryptHash* hash, char* text, uint flags)
    {
        Fail(ERROR_INVALID_HANDLE);
        return GetLastWin32Error();
    }

    // C++ library internals: each container block's first 8 bytes hold a GCHandle to the managed
    // collection that does its work; releasing a block frees the handle and clears the slot.
    private static object Contents(void* block) => HostStandIn.Native.Target(new IntPtr(block));

    private static void Release(void* block)
    {
        long slot = *(long*)block;
        if (slot != 0)
        {
            GCHandle.FromIntPtr(new IntPtr(slot)).Free();
            *(long*)block = 0;
        }
    }

    private static void Assign(void* block, object contents)
    {
        Release(block);
        if (contents != null)
        {
            *(long*)block = (long)GCHandle.ToIntPtr(GCHandle.Alloc(contents));
        }
    }

    internal static void ClearBlock32(NativeInterop.NativeBlock32* block) => Release(block);

    internal static void CopyBlock32(NativeInterop.NativeBlock32* target, NativeInterop.NativeBlock32* source)
    {
        object contents = Contents(source);
        Assign(target, contents is ICloneable c ? c.Clone() : contents);
    }

    internal static void TidyStringCore(StringCore* core, StringView* view) => Release(core);

    /// <summary>The characters live in the managed collection, so the block has no native data.</summary>
    internal static char* GetStringViewData(StringView* view) => null;

    internal static void TidyRecentDocuments(RecentDocumentsCore* core, RecentDocumentsList* list) => Release(core);

    internal static void* GetRecentDocumentsData(RecentDocumentsList* list) => null;

    internal static void ReleaseStorage(NativeStorage* storage, NativeDeallocator* deallocator) => Release(storage);

    internal static void ReleaseContainerStorage(NativeContainer* container) => Release(container);

    internal static void DestroyHeadNode(NativeHeadNode* head) => Release(head);

    internal static void DestroyJobQueueStorage(NativeJobQueue* queue) => Release(queue);

    internal static void DestroyFolderList(NativeFolderList* list) => Release(list);

    internal static void EraseTreeNodes(NativeTreeLeft* left, NativeTreeRight* right)
    {
        (Contents(left) as IDictionary)?.Clear();
    }

    /// <summary>A tree's map keyed by the value's first word: inserts and reports the entry's key.</summary>
    internal static void InsertIntoTree(NativeTree* tree, NativeInsertResult* result, NativeEntry* value)
    {
        if (!(Contents(tree) is Dictionary<long, long> map))
        {
            map = new Dictionary<long, long>();
            Assign(tree, map);
        }
        long key = *(long*)value;
        map[key] = key;
        *(long*)result = key;
    }

    /// <summary>Finds a key in the source map: the entry's word, or 0 when it is absent.</summary>
    internal static void* FindSourceKey(NativeSourceKey* source, HINSTANCE__** key)
    {
        long wanted = *(long*)key;
        return Contents(source) is Dictionary<long, long> map && map.TryGetValue(wanted, out long found) ? (void*)found : null;
    }

    internal static void _Mtx_unlock(long mutex)
    {
        if (mutex != 0)
        {
            System.Threading.Monitor.Exit(GCHandle.FromIntPtr(new IntPtr(mutex)).Target);
        }
    }
}
