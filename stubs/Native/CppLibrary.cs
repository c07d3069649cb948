// Stand-in: the C++ standard-library internals the module was built with (strings, trees, lists,
// allocators). Their blocks are opaque here; a container keeps its managed collection through a
// GCHandle in the block's first 8 bytes.

internal struct AllocatorTraits { private long m_data; }
internal struct Storage { private long m_data; }
internal struct StringAllocator { private long m_data; }
internal struct StringBufferBase { private long m_data; }
internal struct StringHolder { private long m_data; }
internal struct StringPointerSlot { private long m_data; }
internal struct StringBuffer { internal struct _Bxty { private long m_data; } private long m_data; }
internal struct WideBufferHolder { internal struct _Bxty { private long m_data; } private long m_data; }
internal struct WideStringBase { private long m_data; }
internal struct StringCore { private long m_data; }
internal struct StringView { private long m_data; }
internal struct ControlBlock { private long m_data; }
internal struct NarrowStringAllocator { private long m_data; }
internal struct NarrowStringLimits { private long m_data; }
internal struct NativeAllocator { private long m_data; }
internal struct NativeBuffer { private long m_data; }
internal struct NativeStorage { private long m_data; }
internal struct NativeBlockA { private long m_data; }
internal struct NativeBlockB { private long m_data; }
internal struct NativeContainer { private long m_data; }
internal struct NativeDeallocator { private long m_data; }
internal struct NativeEndMarker { private long m_data; }
internal struct NativeEntry { private long m_data; }
internal struct NativeHolder { private long m_data; }
internal struct NativeInsertResult { private long m_data; }
internal struct NativeIterator { private long m_data; }
internal struct NativeHeadNode { private long m_data; }
internal struct NativeJobQueue { private long m_data; }
internal struct NativeKeyBlock { private long m_data; }
internal struct NativeKeyCompare { private long m_data; }
internal struct NativeLock { private long m_data; }
internal struct NativeMapHead { private long m_data; }
internal struct NativeNode { private long m_data; }
internal struct NativeRelay { private long m_data; }
internal struct NativeResultKey { private long m_data; }
internal struct NativeRoot { private long m_data; }
internal struct NativeSelf { private long m_data; }
internal struct NativeSlot { private long m_data; }
internal struct NativeSlotAlt { private long m_data; }
internal struct NativeSourceKey { private long m_data; }
internal struct NativeTree { private long m_data; }
internal struct NativeTreeLeft { private long m_data; }
internal struct NativeTreeRight { private long m_data; }
internal struct NativeValuePair { private long m_data; }
internal struct NativeFolderList { private long m_data; }
internal struct NativeConfigArray { private long m_data; }
internal struct RecentDocumentsCore { private long m_data; }
internal struct RecentDocumentsList { private long m_data; }
