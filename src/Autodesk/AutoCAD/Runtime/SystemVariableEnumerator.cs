/*
 * Walks the native list of system variables through a native iterator, handing out each item as a
 * new Variable that owns its pointer.
 */
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
	[Wrapper("AcEdSysVarIterator")]
	public sealed class SystemVariableEnumerator : DisposableWrapper, IEnumerator
	{
		/// <summary>
		/// True until the first MoveNext, which reads the iterator where it stands instead of
		/// moving it, so the first item is not skipped.
		/// </summary>
		private bool m_bBeforeFirst = true;

		protected internal SystemVariableEnumerator(IntPtr unmanagedPointer, bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		protected sealed override unsafe void DeleteUnmanagedObject()
		{
			AcEdSysVarIterator* pImpObj = GetImpObj();
			if (pImpObj != null)
			{
				Module1.sysVarIterDestroy(pImpObj);
				Module1.delete(pImpObj, 8uL);
			}
			// KeepAlive holds the wrapper until the pointer work ends, so its finalizer cannot
			// free the iterator mid-call.
			GC.KeepAlive(this);
		}

		internal unsafe AcEdSysVarIterator* GetImpObj()
		{
			IntPtr unmanagedObject = base.UnmanagedObject;
			void* result = unmanagedObject.ToPointer();
			GC.KeepAlive(this);

			return (AcEdSysVarIterator*)result;
		}
		object IEnumerator.Current => Current;

		public unsafe Variable Current
		{
			get
			{
				if (!m_bBeforeFirst && !Module1.sysVarIterEndOf(GetImpObj()))
				{
					IntPtr unmanagedPointer = new IntPtr((void*)Module1.sysVarIterCurrent(GetImpObj()));
					Variable result = new Variable(unmanagedPointer, autoDelete: true);
					GC.KeepAlive(this);
					return result;
				}
				// Reached before the first MoveNext and once the iterator is past its end.
				throw new InvalidOperationException();
			}
		}

		public unsafe bool MoveNext()
		{
			if (m_bBeforeFirst)
			{
				m_bBeforeFirst = false;
			}
			else
			{
				Module1.sysVarIterItrMove(GetImpObj());
			}
			bool result = !Module1.sysVarIterEndOf(GetImpObj());
			GC.KeepAlive(this);
			return result;
		}

		public unsafe void Reset()
		{
			Module1.sysVarIterReset(GetImpObj());
			m_bBeforeFirst = true;
		}
	}
}
