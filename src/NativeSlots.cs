// The project's own native-side handle slots: each is an 8-byte block whose only word is the
// GCHandle value that the Module1 Get*/Set*/Alloc*/Free* helpers read and write; the string and
// result-buffer converters at the end hold a native pointer instead.

internal struct EditorHandle { private long m_slot; }
internal struct DrawJigHandle { private long m_slot; }
internal struct JigHandle { private long m_slot; }
internal struct PointFilterHandle { private long m_slot; }
internal struct PointMonitorHandle { private long m_slot; }
internal struct TransientHandle { private long m_slot; }
internal struct CallbackHandle { private long m_slot; }
internal struct StateHandle { private long m_slot; }
internal struct ResultBufferHandle { private long m_slot; }
internal struct GCHandleSlot { private long m_slot; }
internal struct PointerSlot { private long m_slot; }
internal struct DocumentSlot { private long m_slot; }
internal struct DocumentCollectionSlot { private long m_slot; }
internal struct LongTransactionSlot { private long m_slot; }
internal struct RecentCollectionSlot { private long m_slot; }
internal struct NativeValue { private long m_slot; }
internal struct GcHandleRef { private long m_slot; }
internal struct CallbackHandleRef { private long m_slot; }
internal struct UserConfigHandleRef { private long m_slot; }
internal struct JavascriptHandleRef { private long m_slot; }
internal struct PublishConnectionRef { private long m_slot; }
internal struct PublisherRef { private long m_slot; }
internal struct GraphicsManagerRef { private long m_slot; }
internal struct StringToUnicode { private long m_buffer; }
internal struct Point3dCollectionToResbuf { private long m_resbuf; }
internal struct Resbuf { private long m_resbuf; }

/// <summary>
/// A jig prompt on its way to the host: the native jig, and the slot of the prompt's options.
/// </summary>
internal unsafe struct JigPromptWrapper
{
    internal AcEdJig* m_jig;
    internal long m_options;
}
