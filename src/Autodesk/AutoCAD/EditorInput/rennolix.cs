/*
 * Wraps selection results from the editor in managed objects: a selection filter of typed values,
 * a transform with container ids, and per-method variants of selected objects and subobjects that
 * carry pick-point descriptors. Each variant's ToString(IFormatProvider) builds a parenthesized
 * string from the base class's formatted text followed by its own descriptors, and the
 * parameterless override passes a null provider. The crossing-or-window variants are built without
 * pick points, and the internal SetPickPoints fills them in afterwards. Array getters return the
 * stored arrays themselves, so callers see and can change the same instances.
 */
namespace Autodesk.AutoCAD.EditorInput
{
	using System;
	using Autodesk.AutoCAD.DatabaseServices;

	public sealed class SelectionFilter
	{
		/// <summary>
		/// Held by reference, not copied, and returned as is by GetFilter; it is null when the
		/// filter was built from a null native buffer.
		/// </summary>
		private TypedValue[] m_value;

		public SelectionFilter (TypedValue[] value)
		{
			m_value = value;
		}

		internal unsafe SelectionFilter (resbuf *buf)
		{
			// A null pointer gives a null filter rather than an empty array, so callers of
			// GetFilter must handle null.
			m_value = buf == null ? null : DatabaseServices.ResultBuffer.Create(new IntPtr(buf), false).AsArray();
		}

		public TypedValue[] GetFilter()
		{
			return m_value;
		}
	}

	public class SelectionDetails
	{
		private Geometry.Matrix3d m_mat;
		private ObjectId[] m_containers;

		public Geometry.Matrix3d Transform {
			get {
				return m_mat;
			}
		}

		public ObjectId[] GetContainers ()
		{
			return m_containers;
		}

		public string ToString (IFormatProvider provider)
		{
			// The result is "(" plus the matrix text plus every container id, then ")". For
			// example, a matrix M and ids A and B give "(MAB)".
			System.Text.StringBuilder str = new System.Text.StringBuilder ();

			str.Append ("(");
			str.Append (m_mat.ToString (provider));
			// The containers are appended with no separator; a null container array adds none.
			for (int i = 0; m_containers != null && i<m_containers.Length; i++)
				str.Append (m_containers [i].ToString ());
			str.Append (")");
			string retval = str.ToString ();
			// Keeps this instance reachable until the string is finished, so it is not collected
			// while its fields are still being read.
			GC.KeepAlive (this);
			return retval;
		}

		public override string ToString ()
		{
			return ToString (null);
		}
	}

	public sealed class PickPointSelectedSubObject : SelectedSubObject
	{
		private PickPointDescriptor m_descriptor;

		/// <summary>
		/// The IntPtr overload is the preferred one; the long overload below is marked obsolete and
		/// otherwise does the same thing.
		/// </summary>
		public PickPointSelectedSubObject (FullSubentityPath path, SelectionMethod method, IntPtr gsMarker, PickPointDescriptor descriptor) :
			base (path, method, gsMarker)
		{
			m_descriptor = descriptor;
		}

		[Obsolete("Use overload taking IntPtr instead.")]
		public PickPointSelectedSubObject (FullSubentityPath path, SelectionMethod method, long gsMarker, PickPointDescriptor descriptor) :
			base (path, method, gsMarker)
		{
			m_descriptor = descriptor;
		}

		public PickPointDescriptor PickPoint {
			get {
				return m_descriptor;
			}
		}

		public string ToString (IFormatProvider provider)
		{
			// A null descriptor formats as empty text, so the result is then "(base,)", where base
			// is the base class's formatted string.
			string retval = string.Format (provider, "({0},{1})", base.ToString (provider), m_descriptor);
			GC.KeepAlive (this);
			return retval;
		}

		public override sealed string ToString ()
		{
			return ToString (null);
		}
	}

	public sealed class FenceSelectedSubObject : SelectedSubObject
	{
		private PickPointDescriptor[] m_descriptor;

		public FenceSelectedSubObject (FullSubentityPath path, SelectionMethod method, IntPtr gsMarker, PickPointDescriptor[] descriptors) :
			base (path, method, gsMarker)
		{
			m_descriptor = descriptors;
		}

		[Obsolete("Use overload taking IntPtr instead.")]
		public FenceSelectedSubObject (FullSubentityPath path, SelectionMethod method, long gsMarker, PickPointDescriptor[] descriptors) :
			base (path, method, gsMarker)
		{
			m_descriptor = descriptors;
		}

		public PickPointDescriptor[] GetIntersectionPoints ()
		{
			return m_descriptor;
		}

		public string ToString (IFormatProvider provider)
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder ();

			str.Append ("(");
			str.Append (base.ToString (provider));
			// The descriptors must be non-null here, because the loop reads Length without a null
			// check and a null array makes ToString throw NullReferenceException.
			for (int i = 0; i<m_descriptor.Length; i++)
				str.Append (m_descriptor [i].ToString (provider));
			str.Append (")");
			string retval = str.ToString ();
			GC.KeepAlive (this);
			return retval;
		}

		public override sealed string ToString ()
		{
			return ToString (null);
		}
	}

	public sealed class CrossingOrWindowSelectedSubObject : SelectedSubObject
	{
		private PickPointDescriptor[] m_descriptor;

		/// <summary>
		/// Pick points are not supplied at construction, so GetPickPoints returns null until
		/// SetPickPoints runs.
		/// </summary>
		public CrossingOrWindowSelectedSubObject (FullSubentityPath path, SelectionMethod method, IntPtr gsMarker) :
			base (path, method, gsMarker)
		{
		}

		[Obsolete("Use overload taking IntPtr instead.")]
		public CrossingOrWindowSelectedSubObject (FullSubentityPath path, SelectionMethod method, long gsMarker) :
			base (path, method, gsMarker)
		{
		}

		public PickPointDescriptor[] GetPickPoints ()
		{
			return m_descriptor;
		}

		public string ToString (IFormatProvider provider)
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder ();

			str.Append ("(");
			str.Append (base.ToString (provider));
			// m_descriptor stays null until SetPickPoints is called, since neither constructor
			// sets it; until then no pick points are appended.
			for (int i = 0; m_descriptor != null && i<m_descriptor.Length; i++)
				str.Append (m_descriptor [i].ToString (provider));
			str.Append (")");
			string retval = str.ToString ();
			GC.KeepAlive (this);
			return retval;
		}

		public override sealed string ToString ()
		{
			return ToString (null);
		}

		/// <summary>
		/// Replaces any earlier array with the given reference and does not copy it, so later
		/// changes to that array show through GetPickPoints.
		/// </summary>
		internal void SetPickPoints (PickPointDescriptor[] value)
		{
			m_descriptor = value;
		}
	}

	public sealed class PickPointSelectedObject : SelectedObject
	{
		private PickPointDescriptor m_descriptor;

		public PickPointSelectedObject (ObjectId id, SelectionMethod method, IntPtr gsMarker, PickPointDescriptor descriptor) :
			base (id, method, gsMarker)
		{
			// Stored by reference; PickPoint returns this same descriptor.
			m_descriptor = descriptor;
		}

		[Obsolete("Use overload taking IntPtr instead.")]
		public PickPointSelectedObject (ObjectId id, SelectionMethod method, long gsMarker, PickPointDescriptor descriptor) :
			base (id, method, gsMarker)
		{
			m_descriptor = descriptor;
		}

		public PickPointDescriptor PickPoint {
			get {
				return m_descriptor;
			}
		}

		public string ToString (IFormatProvider provider)
		{
			// The same format as the subobject variant: "(" plus the base text, a comma, the
			// descriptor and ")", where a null descriptor leaves the part after the comma empty.
			string retval = string.Format (provider, "({0},{1})", base.ToString (provider), m_descriptor);
			GC.KeepAlive (this);
			return retval;
		}

		public override sealed string ToString ()
		{
			return ToString (null);
		}
	}

	public sealed class FenceSelectedObject : SelectedObject
	{
		private PickPointDescriptor[] m_descriptor;

		public FenceSelectedObject (ObjectId id, SelectionMethod method, IntPtr gsMarker, PickPointDescriptor[] descriptors) :
			base (id, method, gsMarker)
		{
			// The array is kept without a copy and GetIntersectionPoints returns it, so the caller
			// and this object share it.
			m_descriptor = descriptors;
		}

		[Obsolete("Use overload taking IntPtr instead.")]
		public FenceSelectedObject (ObjectId id, SelectionMethod method, long gsMarker, PickPointDescriptor[] descriptors) :
			base (id, method, gsMarker)
		{
			m_descriptor = descriptors;
		}

		public PickPointDescriptor[] GetIntersectionPoints ()
		{
			return m_descriptor;
		}

		public string ToString (IFormatProvider provider)
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder ();

			str.Append ("(");
			str.Append (base.ToString (provider));
			// As in the subobject variant, a null descriptor array makes this loop throw, so the
			// constructors need a non-null array for ToString to work.
			for (int i = 0; i<m_descriptor.Length; i++)
				str.Append (m_descriptor [i].ToString (provider));
			str.Append (")");
			string retval = str.ToString ();
			GC.KeepAlive (this);
			return retval;
		}

		public override sealed string ToString ()
		{
			return ToString (null);
		}
	}

	public sealed class CrossingOrWindowSelectedObject : SelectedObject
	{
		private PickPointDescriptor[] m_descriptor;

		/// <summary>
		/// Pick points are left unset here and supplied later through SetPickPoints, so
		/// GetPickPoints returns null until then.
		/// </summary>
		public CrossingOrWindowSelectedObject (ObjectId id, SelectionMethod method, IntPtr gsMarker) :
			base (id, method, gsMarker)
		{
		}

		[Obsolete("Use overload taking IntPtr instead.")]
		public CrossingOrWindowSelectedObject (ObjectId id, SelectionMethod method, long gsMarker) :
			base (id, method, gsMarker)
		{
		}

		public PickPointDescriptor[] GetPickPoints ()
		{
			return m_descriptor;
		}

		public string ToString (IFormatProvider provider)
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder ();

			str.Append ("(");
			str.Append (base.ToString (provider));
			// m_descriptor stays null until SetPickPoints is called, since neither constructor
			// sets it; until then no pick points are appended.
			for (int i = 0; m_descriptor != null && i<m_descriptor.Length; i++)
				str.Append (m_descriptor [i].ToString (provider));
			str.Append (")");
			string retval = str.ToString ();
			GC.KeepAlive (this);
			return retval;
		}

		public override sealed string ToString ()
		{
			return ToString (null);
		}

		/// <summary>
		/// Stores the reference as given and replaces any earlier value; ToString picks up whatever
		/// array is current when it runs.
		/// </summary>
		internal void SetPickPoints (PickPointDescriptor[] value)
		{
			m_descriptor = value;
		}
	}
}
