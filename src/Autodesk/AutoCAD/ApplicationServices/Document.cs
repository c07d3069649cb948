/*
 * Wraps a native AutoCAD document pointer in a managed object that hands out a cached Editor,
 * graphics manager and user-data table, calls native helpers for lock and database-modification
 * state, and exposes nineteen editor events. Create first looks the pointer up in the
 * application's DocumentCollection, so repeated lookups of one native document return one wrapper.
 * Each event has its own delegate field and its own bit. Subscribing to an empty event sets that
 * bit on a shared native editor reactor through reactorAddRef, and removing the last handler
 * clears it through reactorRelease. The internal Fire methods invoke the stored delegates with
 * this document as the sender.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
	[Wrapper("AcApDocument")]
	public sealed partial class Document : DisposableWrapper
	{
		/// <summary>
		/// Created on the first read of Editor and then reused, so every caller of that property on
		/// this wrapper gets the same Editor instance.
		/// </summary>
		private Editor m_editor;

		/// <summary>
		/// Null until GraphicsManager is first read.
		/// </summary>
		private Manager m_gsManager;

		/// <summary>
		/// Backing table for UserData. Because Create returns the cached wrapper for a pointer,
		/// entries stored here are seen by any later code that reaches the same native document
		/// through Create.
		/// </summary>
		private Hashtable m_userData;

		/// <summary>
		/// Each of these delegate fields backs one event. A null field means the event has no
		/// subscribers, and its bit is expected to be clear on the editor reactor.
		/// </summary>
		internal CommandEventHandler m_pCommandFailedEvent;

		internal CommandEventHandler m_pCommandCancelledEvent;

		internal CommandEventHandler m_pCommandEndedEvent;

		internal DrawingOpenEventHandler m_pBeginDwgOpenEvent;

		internal DrawingOpenEventHandler m_pEndDwgOpenEvent;

		internal EventHandler m_pCloseAbortedEvent;

		internal EventHandler m_pLispCancelledEvent;

		internal DocumentBeginCloseEventHandler m_pBeginDocumentCloseEvent;

		internal EventHandler m_pCloseWillStartEvent;

		internal EventHandler m_pLispEndedEvent;

		internal UnknownCommandEventHandler m_pUnknownCommandEvent;

		internal LispWillStartEventHandler m_pLispWillStartEvent;

		internal CommandEventHandler m_pCommandWillStartEvent;

		internal EventHandler m_pImpliedSelectionChangedEvent;

		internal EventHandler m_pViewChangedEvent;

		internal LayoutSwitchedEventHandler m_pLayoutSwitchedEvent;

		internal LayoutSwitchingEventHandler m_pLayoutSwitchingEvent;

		internal ModelessOperationEventHandler m_pModelessOperationWillStartEvent;

		internal ModelessOperationEventHandler m_pModelessOperationEndedEvent;

		/// <summary>
		/// Native reactor that carries the set event bits. It is replaced by whatever AddReactorBit
		/// or ReleaseReactorBit returns, so it is created on the first subscription and released
		/// after the last.
		/// </summary>
		internal unsafe CEditorReactorImpl* m_editorReactor;

		/// <summary>
		/// Passes false to the base wrapper, and DeleteUnmanagedObject is empty, so disposing this
		/// object releases nothing on the native side.
		/// </summary>
		private unsafe Document(AcApDocument* doc)
			: base(new IntPtr(doc), false)
		{
		}

		internal unsafe static Document Create(AcApDocument* doc)
		{
			// A null native pointer skips the lookup and yields a null Document instead of an
			// exception.
			Document document = null;
			if (doc != null)
			{
				DocumentCollection documentManager = Core.Application.DocumentManager;
				// Reusing the registered wrapper keeps one Document, with its single Editor,
				// UserData and event lists, per native document. For example, calling Create twice
				// with the same pointer returns the same instance.
				document = documentManager.LookupDocument(doc);
				if (document == null)
				{
					document = new Document(doc);
					// Registering the new wrapper is what makes the lookup above succeed on later
					// calls.
					documentManager.AddDocument(doc, document);
				}
			}
			return document;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public unsafe static Document Create(IntPtr unmanagedPointer)
		{
			// IntPtr.Zero becomes a null pointer here and so returns null from the overload above.
			return Create((AcApDocument*)unmanagedPointer.ToPointer());
		}

		/// <summary>
		/// The drawing's graphics manager, wrapped on first use and kept for the document's life.
		/// </summary>
		public unsafe Manager GraphicsManager
		{
			get
			{
				if (m_gsManager == null)
				{
					// The native manager pointer is fetched once through Module1 and wrapped;
					// later reads skip the native call.
					m_gsManager = new Manager(new IntPtr(Module1.acgsGetGsManager(GetImpObj())));
				}
				return m_gsManager;
			}
		}

		public unsafe void PushDbmod()
		{
			AcApDocument* impObj = GetImpObj();
			Module1.PushDbmod(impObj);
			// Keeps the wrapper reachable until the native call has returned, since only the raw
			// pointer is used after GetImpObj.
			GC.KeepAlive(this);
		}

		public unsafe void PopDbmod()
		{
			AcApDocument* impObj = GetImpObj();
			Module1.PopDbmod(impObj);
			GC.KeepAlive(this);
		}

		public DocumentLockMode LockMode()
		{
			// Defaults to counting locks held by the current command context as well.
			return LockMode(true);
		}

		/// <summary>
		/// The lock the host holds on this document; with bIncludeMyLocks false, locks taken by
		/// the current command context are left out.
		/// </summary>
		public unsafe DocumentLockMode LockMode([MarshalAs(UnmanagedType.U1)] bool bIncludeMyLocks)
		{
			// The native integer result is cast straight to DocumentLockMode.
			DocumentLockMode mode = (DocumentLockMode)Module1.acDocManagerLockMode(GetImpObj(), bIncludeMyLocks);
			GC.KeepAlive(this);
			return mode;
		}

		public unsafe void UpgradeDocOpen()
		{
			AcApDocument* impObj = GetImpObj();
			Acad.ErrorStatus errorStatus = Module1.UpgradeDocOpen(impObj);
			// A non-zero status becomes a managed exception, and in that case the KeepAlive below
			// is not reached, because the native call has already returned.
			if (errorStatus != 0)
			{
				Interop.ThrowExceptionForErrorStatus((int)errorStatus);
			}
			GC.KeepAlive(this);
		}

		public unsafe void DowngradeDocOpen([MarshalAs(UnmanagedType.U1)] bool bPromptForSave)
		{
			AcApDocument* impObj = GetImpObj();
			// bPromptForSave is passed through unchanged, and any non-zero status is thrown the
			// same way as in UpgradeDocOpen.
			Acad.ErrorStatus errorStatus = Module1.DowngradeDocOpen(impObj, bPromptForSave);
			if (errorStatus != 0)
			{
				Interop.ThrowExceptionForErrorStatus((int)errorStatus);
			}
			GC.KeepAlive(this);
		}

		public Hashtable UserData
		{
			get
			{
				if (m_userData == null)
				{
					// The table is created lazily and lives as long as this wrapper. It is a plain
					// Hashtable with no native backing, so nothing in it reaches the drawing file.
					m_userData = new Hashtable();
				}
				return m_userData;
			}
		}

		public unsafe bool IsNamedDrawing
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				AcApDocument* impObj = GetImpObj();
				// Read from the native document on each call; the value is not cached.
				bool result = Module1.IsNamedDrawing(impObj);
				GC.KeepAlive(this);
				return result;
			}
		}

		public Editor Editor
		{
			get
			{
				if (m_editor == null)
				{
					// The Editor is given this document, so it is built only after the wrapper
					// exists and is shared by every later read.
					m_editor = new Editor(this);
				}
				return m_editor;
			}
		}

		/// <summary>
		/// Uses bit 1. Every event below follows the same add and remove pattern with its own
		/// distinct bit.
		/// </summary>
		public event UnknownCommandEventHandler UnknownCommand
		{
			add
			{
				// The null check must come before Combine. Only the first subscriber sets the
				// reactor bit, and checking after adding would never see null.
				if (m_pUnknownCommandEvent == null)
				{
					reactorAddRef(1);
				}
				m_pUnknownCommandEvent = (UnknownCommandEventHandler)Delegate.Combine(m_pUnknownCommandEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				// Delegate.Remove returns null once the last handler is gone. For example, with
				// two handlers added, the first add calls reactorAddRef(1) and the second only
				// combines. Removing one leaves a non-null list, and removing the other yields
				// null and calls reactorRelease(1).
				Delegate source = Delegate.Remove(m_pUnknownCommandEvent, value);
				m_pUnknownCommandEvent = (UnknownCommandEventHandler)source;
				if (source == null)
				{
					reactorRelease(1);
				}
			}
		}

		/// <summary>
		/// Uses bit 2. Its handler list is what FireCommandWillStart invokes.
		/// </summary>
		public event CommandEventHandler CommandWillStart
		{
			add
			{
				if (m_pCommandWillStartEvent == null)
				{
					reactorAddRef(2);
				}
				m_pCommandWillStartEvent = (CommandEventHandler)Delegate.Combine(m_pCommandWillStartEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pCommandWillStartEvent, value);
				m_pCommandWillStartEvent = (CommandEventHandler)source;
				if (source == null)
				{
					reactorRelease(2);
				}
			}
		}

		/// <summary>
		/// Uses bit 4. Its handler list is what FireCommandEnded invokes.
		/// </summary>
		public event CommandEventHandler CommandEnded
		{
			add
			{
				if (m_pCommandEndedEvent == null)
				{
					reactorAddRef(4);
				}
				m_pCommandEndedEvent = (CommandEventHandler)Delegate.Combine(m_pCommandEndedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pCommandEndedEvent, value);
				m_pCommandEndedEvent = (CommandEventHandler)source;
				if (source == null)
				{
					reactorRelease(4);
				}
			}
		}

		/// <summary>
		/// Uses bit 8. Its handler list is what FireCommandCancelled invokes.
		/// </summary>
		public event CommandEventHandler CommandCancelled
		{
			add
			{
				if (m_pCommandCancelledEvent == null)
				{
					reactorAddRef(8);
				}
				m_pCommandCancelledEvent = (CommandEventHandler)Delegate.Combine(m_pCommandCancelledEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pCommandCancelledEvent, value);
				m_pCommandCancelledEvent = (CommandEventHandler)source;
				if (source == null)
				{
					reactorRelease(8);
				}
			}
		}

		/// <summary>
		/// Uses bit 16. Its handler list is what FireCommandFailed invokes.
		/// </summary>
		public event CommandEventHandler CommandFailed
		{
			add
			{
				if (m_pCommandFailedEvent == null)
				{
					reactorAddRef(16);
				}
				m_pCommandFailedEvent = (CommandEventHandler)Delegate.Combine(m_pCommandFailedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pCommandFailedEvent, value);
				m_pCommandFailedEvent = (CommandEventHandler)source;
				if (source == null)
				{
					reactorRelease(16);
				}
			}
		}

		/// <summary>
		/// Uses bit 32. Its handler list is what FireLispWillStart invokes.
		/// </summary>
		public event LispWillStartEventHandler LispWillStart
		{
			add
			{
				if (m_pLispWillStartEvent == null)
				{
					reactorAddRef(32);
				}
				m_pLispWillStartEvent = (LispWillStartEventHandler)Delegate.Combine(m_pLispWillStartEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pLispWillStartEvent, value);
				m_pLispWillStartEvent = (LispWillStartEventHandler)source;
				if (source == null)
				{
					reactorRelease(32);
				}
			}
		}

		/// <summary>
		/// Uses bit 64. Its handler list is what FireLispEnded invokes.
		/// </summary>
		public event EventHandler LispEnded
		{
			add
			{
				if (m_pLispEndedEvent == null)
				{
					reactorAddRef(64);
				}
				m_pLispEndedEvent = (EventHandler)Delegate.Combine(m_pLispEndedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pLispEndedEvent, value);
				m_pLispEndedEvent = (EventHandler)source;
				if (source == null)
				{
					reactorRelease(64);
				}
			}
		}

		/// <summary>
		/// Uses bit 128. Its handler list is what FireLispCancelled invokes.
		/// </summary>
		public event EventHandler LispCancelled
		{
			add
			{
				if (m_pLispCancelledEvent == null)
				{
					reactorAddRef(128);
				}
				m_pLispCancelledEvent = (EventHandler)Delegate.Combine(m_pLispCancelledEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pLispCancelledEvent, value);
				m_pLispCancelledEvent = (EventHandler)source;
				if (source == null)
				{
					reactorRelease(128);
				}
			}
		}

		/// <summary>
		/// Uses bit 8192, which is higher than the close events that follow, so bit order does not
		/// follow declaration order.
		/// </summary>
		public event DrawingOpenEventHandler BeginDwgOpen
		{
			add
			{
				if (m_pBeginDwgOpenEvent == null)
				{
					reactorAddRef(8192);
				}
				m_pBeginDwgOpenEvent = (DrawingOpenEventHandler)Delegate.Combine(m_pBeginDwgOpenEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pBeginDwgOpenEvent, value);
				m_pBeginDwgOpenEvent = (DrawingOpenEventHandler)source;
				if (source == null)
				{
					reactorRelease(8192);
				}
			}
		}

		/// <summary>
		/// Uses bit 16384. Its handler list is what FireEndDwgOpen invokes.
		/// </summary>
		public event DrawingOpenEventHandler EndDwgOpen
		{
			add
			{
				if (m_pEndDwgOpenEvent == null)
				{
					reactorAddRef(16384);
				}
				m_pEndDwgOpenEvent = (DrawingOpenEventHandler)Delegate.Combine(m_pEndDwgOpenEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pEndDwgOpenEvent, value);
				m_pEndDwgOpenEvent = (DrawingOpenEventHandler)source;
				if (source == null)
				{
					reactorRelease(16384);
				}
			}
		}

		/// <summary>
		/// Uses bit 256. Its handler list is what FireBeginDocumentClose invokes.
		/// </summary>
		public event DocumentBeginCloseEventHandler BeginDocumentClose
		{
			add
			{
				if (m_pBeginDocumentCloseEvent == null)
				{
					reactorAddRef(256);
				}
				m_pBeginDocumentCloseEvent = (DocumentBeginCloseEventHandler)Delegate.Combine(m_pBeginDocumentCloseEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pBeginDocumentCloseEvent, value);
				m_pBeginDocumentCloseEvent = (DocumentBeginCloseEventHandler)source;
				if (source == null)
				{
					reactorRelease(256);
				}
			}
		}

		/// <summary>
		/// Uses bit 512. Its handler list is what FireCloseAborted invokes.
		/// </summary>
		public event EventHandler CloseAborted
		{
			add
			{
				if (m_pCloseAbortedEvent == null)
				{
					reactorAddRef(512);
				}
				m_pCloseAbortedEvent = (EventHandler)Delegate.Combine(m_pCloseAbortedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pCloseAbortedEvent, value);
				m_pCloseAbortedEvent = (EventHandler)source;
				if (source == null)
				{
					reactorRelease(512);
				}
			}
		}

		/// <summary>
		/// Uses bit 1024. Its handler list is what FireCloseWillStart invokes.
		/// </summary>
		public event EventHandler CloseWillStart
		{
			add
			{
				if (m_pCloseWillStartEvent == null)
				{
					reactorAddRef(1024);
				}
				m_pCloseWillStartEvent = (EventHandler)Delegate.Combine(m_pCloseWillStartEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pCloseWillStartEvent, value);
				m_pCloseWillStartEvent = (EventHandler)source;
				if (source == null)
				{
					reactorRelease(1024);
				}
			}
		}

		/// <summary>
		/// Uses bit 2048. Its handler list is what FireImpliedSelectionChanged invokes.
		/// </summary>
		public event EventHandler ImpliedSelectionChanged
		{
			add
			{
				if (m_pImpliedSelectionChangedEvent == null)
				{
					reactorAddRef(2048);
				}
				m_pImpliedSelectionChangedEvent = (EventHandler)Delegate.Combine(m_pImpliedSelectionChangedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pImpliedSelectionChangedEvent, value);
				m_pImpliedSelectionChangedEvent = (EventHandler)source;
				if (source == null)
				{
					reactorRelease(2048);
				}
			}
		}

		/// <summary>
		/// Uses bit 4096. Its handler list is what FireViewChanged invokes.
		/// </summary>
		public event EventHandler ViewChanged
		{
			add
			{
				if (m_pViewChangedEvent == null)
				{
					reactorAddRef(4096);
				}
				m_pViewChangedEvent = (EventHandler)Delegate.Combine(m_pViewChangedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pViewChangedEvent, value);
				m_pViewChangedEvent = (EventHandler)source;
				if (source == null)
				{
					reactorRelease(4096);
				}
			}
		}

		/// <summary>
		/// Uses bit 32768. Its handler list is what FireLayoutSwitched invokes.
		/// </summary>
		public event LayoutSwitchedEventHandler LayoutSwitched
		{
			add
			{
				if (m_pLayoutSwitchedEvent == null)
				{
					reactorAddRef(32768);
				}
				m_pLayoutSwitchedEvent = (LayoutSwitchedEventHandler)Delegate.Combine(m_pLayoutSwitchedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pLayoutSwitchedEvent, value);
				m_pLayoutSwitchedEvent = (LayoutSwitchedEventHandler)source;
				if (source == null)
				{
					reactorRelease(32768);
				}
			}
		}

		/// <summary>
		/// Uses bit 65536. Its handler list is what FireLayoutSwitching invokes.
		/// </summary>
		public event LayoutSwitchingEventHandler LayoutSwitching
		{
			add
			{
				if (m_pLayoutSwitchingEvent == null)
				{
					reactorAddRef(65536);
				}
				m_pLayoutSwitchingEvent = (LayoutSwitchingEventHandler)Delegate.Combine(m_pLayoutSwitchingEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pLayoutSwitchingEvent, value);
				m_pLayoutSwitchingEvent = (LayoutSwitchingEventHandler)source;
				if (source == null)
				{
					reactorRelease(65536);
				}
			}
		}

		/// <summary>
		/// Uses bit 131072. Its handler list is what FireModelessOperationWillStart invokes.
		/// </summary>
		public event ModelessOperationEventHandler ModelessOperationWillStart
		{
			add
			{
				if (m_pModelessOperationWillStartEvent == null)
				{
					reactorAddRef(131072);
				}
				m_pModelessOperationWillStartEvent = (ModelessOperationEventHandler)Delegate.Combine(m_pModelessOperationWillStartEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pModelessOperationWillStartEvent, value);
				m_pModelessOperationWillStartEvent = (ModelessOperationEventHandler)source;
				if (source == null)
				{
					reactorRelease(131072);
				}
			}
		}

		/// <summary>
		/// Uses bit 262144, the highest bit in use. Its handler list is what
		/// FireModelessOperationEnded invokes.
		/// </summary>
		public event ModelessOperationEventHandler ModelessOperationEnded
		{
			add
			{
				if (m_pModelessOperationEndedEvent == null)
				{
					reactorAddRef(262144);
				}
				m_pModelessOperationEndedEvent = (ModelessOperationEventHandler)Delegate.Combine(m_pModelessOperationEndedEvent, value);
				GC.KeepAlive(this);
			}
			remove
			{
				Delegate source = Delegate.Remove(m_pModelessOperationEndedEvent, value);
				m_pModelessOperationEndedEvent = (ModelessOperationEventHandler)source;
				if (source == null)
				{
					reactorRelease(262144);
				}
			}
		}

		/// <summary>
		/// The first event bit creates the editor reactor and registers it with the host; the
		/// reactor forwards only the events whose bits are set, and clearing the last bit
		/// unregisters and frees it. Clearing a bit that is not set leaves the others alone.
		/// </summary>
		internal unsafe void reactorAddRef(int bit)
		{
			// The returned pointer is stored back because the first bit creates the reactor. The
			// lambda is the registration step Module1 runs on that reactor.
			m_editorReactor = (CEditorReactorImpl*)Module1.AddReactorBit(m_editorReactor, this, bit, r => Module1.acedAddEditorReactor((CEditorReactorImpl*)r));
		}

		internal unsafe void reactorRelease(int bit)
		{
			// Storing the result lets the field follow the reactor after its last bit is cleared.
			// The lambda unregisters the reactor from the editor.
			m_editorReactor = (CEditorReactorImpl*)Module1.ReleaseReactorBit(m_editorReactor, bit, r => Module1.acedRemoveEditorReactor((CEditorReactorImpl*)r));
		}

		internal unsafe AcApDocument* GetImpObj()
		{
			// The pointer stored by the base wrapper is read directly, and KeepAlive keeps the
			// wrapper reachable until the read is done.
			IntPtr unmanagedObject = base.UnmanagedObject;
			void* pointer = unmanagedObject.ToPointer();
			GC.KeepAlive(this);
			return (AcApDocument*)pointer;
		}

		/// <summary>
		/// Left empty so that disposal or finalization of the wrapper never deletes the native
		/// document.
		/// </summary>
		protected sealed override void DeleteUnmanagedObject()
		{
		}

		/// <summary>
		/// Each Fire method passes this document as the sender. The null check is needed because
		/// invoking a null delegate would throw NullReferenceException when no handler is
		/// subscribed.
		/// </summary>
		internal void FireCommandFailed(CommandEventArgs e)
		{
			if (m_pCommandFailedEvent != null)
			{
				m_pCommandFailedEvent(this, e);
			}
		}

		/// <summary>
		/// Does nothing when CommandCancelled has no handlers. A handler that throws stops the
		/// handlers after it in the list.
		/// </summary>
		internal void FireCommandCancelled(CommandEventArgs e)
		{
			if (m_pCommandCancelledEvent != null)
			{
				m_pCommandCancelledEvent(this, e);
			}
		}

		/// <summary>
		/// Handlers run in the order they were added, since the field is a multicast delegate built
		/// with Delegate.Combine.
		/// </summary>
		internal void FireCommandEnded(CommandEventArgs e)
		{
			if (m_pCommandEndedEvent != null)
			{
				m_pCommandEndedEvent(this, e);
			}
		}

		/// <summary>
		/// The event argument is passed unchanged to every handler, so changes one handler makes to
		/// it are seen by the next.
		/// </summary>
		internal void FireCommandWillStart(CommandEventArgs e)
		{
			if (m_pCommandWillStartEvent != null)
			{
				m_pCommandWillStartEvent(this, e);
			}
		}

		/// <summary>
		/// Raises UnknownCommand only when at least one handler is subscribed.
		/// </summary>
		internal void FireUnknownCommand(UnknownCommandEventArgs e)
		{
			if (m_pUnknownCommandEvent != null)
			{
				m_pUnknownCommandEvent(this, e);
			}
		}

		/// <summary>
		/// Raises LispCancelled with the given EventArgs.
		/// </summary>
		internal void FireLispCancelled(EventArgs e)
		{
			if (m_pLispCancelledEvent != null)
			{
				m_pLispCancelledEvent(this, e);
			}
		}

		/// <summary>
		/// The same LispWillStartEventArgs instance reaches every subscribed handler.
		/// </summary>
		internal void FireLispWillStart(LispWillStartEventArgs e)
		{
			if (m_pLispWillStartEvent != null)
			{
				m_pLispWillStartEvent(this, e);
			}
		}

		/// <summary>
		/// Raises LispEnded only when at least one handler is subscribed.
		/// </summary>
		internal void FireLispEnded(EventArgs e)
		{
			if (m_pLispEndedEvent != null)
			{
				m_pLispEndedEvent(this, e);
			}
		}

		/// <summary>
		/// Raises BeginDwgOpen with the given DrawingOpenEventArgs.
		/// </summary>
		internal void FireBeginDwgOpen(DrawingOpenEventArgs e)
		{
			if (m_pBeginDwgOpenEvent != null)
			{
				m_pBeginDwgOpenEvent(this, e);
			}
		}

		/// <summary>
		/// Raises EndDwgOpen with the same argument type as BeginDwgOpen.
		/// </summary>
		internal void FireEndDwgOpen(DrawingOpenEventArgs e)
		{
			if (m_pEndDwgOpenEvent != null)
			{
				m_pEndDwgOpenEvent(this, e);
			}
		}

		/// <summary>
		/// The same DocumentBeginCloseEventArgs instance is shared by every handler in the list.
		/// </summary>
		internal void FireBeginDocumentClose(DocumentBeginCloseEventArgs e)
		{
			if (m_pBeginDocumentCloseEvent != null)
			{
				m_pBeginDocumentCloseEvent(this, e);
			}
		}

		/// <summary>
		/// Raises CloseAborted only when at least one handler is subscribed.
		/// </summary>
		internal void FireCloseAborted(EventArgs e)
		{
			if (m_pCloseAbortedEvent != null)
			{
				m_pCloseAbortedEvent(this, e);
			}
		}

		/// <summary>
		/// Raises CloseWillStart only when at least one handler is subscribed.
		/// </summary>
		internal void FireCloseWillStart(EventArgs e)
		{
			if (m_pCloseWillStartEvent != null)
			{
				m_pCloseWillStartEvent(this, e);
			}
		}

		/// <summary>
		/// Raises ImpliedSelectionChanged with the given EventArgs.
		/// </summary>
		internal void FireImpliedSelectionChanged(EventArgs e)
		{
			if (m_pImpliedSelectionChangedEvent != null)
			{
				m_pImpliedSelectionChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Raises ViewChanged with the given EventArgs.
		/// </summary>
		internal void FireViewChanged(EventArgs e)
		{
			if (m_pViewChangedEvent != null)
			{
				m_pViewChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Raises LayoutSwitched only when at least one handler is subscribed.
		/// </summary>
		internal void FireLayoutSwitched(LayoutSwitchedEventArgs e)
		{
			if (m_pLayoutSwitchedEvent != null)
			{
				m_pLayoutSwitchedEvent(this, e);
			}
		}

		/// <summary>
		/// The same LayoutSwitchingEventArgs instance reaches every subscribed handler.
		/// </summary>
		internal void FireLayoutSwitching(LayoutSwitchingEventArgs e)
		{
			if (m_pLayoutSwitchingEvent != null)
			{
				m_pLayoutSwitchingEvent(this, e);
			}
		}

		/// <summary>
		/// Raises ModelessOperationWillStart only when at least one handler is subscribed.
		/// </summary>
		internal void FireModelessOperationWillStart(ModelessOperationEventArgs e)
		{
			if (m_pModelessOperationWillStartEvent != null)
			{
				m_pModelessOperationWillStartEvent(this, e);
			}
		}

		/// <summary>
		/// Raises ModelessOperationEnded with the same argument type as ModelessOperationWillStart.
		/// </summary>
		internal void FireModelessOperationEnded(ModelessOperationEventArgs e)
		{
			if (m_pModelessOperationEndedEvent != null)
			{
				m_pModelessOperationEndedEvent(this, e);
			}
		}
	}
}
