/*
 * Models one selected object or subentity and, for SelectedObject, builds the list form the host
 * reads. SelectedObject.GetTypedValues produces ListBegin, the method as Int16, the object id, the
 * graphics marker as Int16 or Int32, then ListEnd. GetResbuf turns that list into a native resbuf
 * chain through Marshaler. Markers are stored as IntPtr, and the obsolete long overloads and
 * properties convert to and from that pointer-sized value. ToString writes the fields in
 * parentheses and nests each subobject's own text.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
  public class SelectedSubObject
  {
    private FullSubentityPath m_path; 
    private SelectionMethod m_method; 
    private SelectionDetails m_details;
    private IntPtr m_gsMarker;

    internal unsafe resbuf* GetResbuf()
    {
      return null;
    }

    /// <summary>
    /// Stores the path, method and marker as given. OptionalDetails is not set here.
    /// </summary>
    public SelectedSubObject(FullSubentityPath path, 
      SelectionMethod method, IntPtr gsMarker)
    {
      m_path = path;
      m_method = method;
      m_gsMarker = gsMarker;
    }

    [Obsolete("Use overload taking IntPtr instead.")]
    public SelectedSubObject(FullSubentityPath path,
      SelectionMethod method, long gsMarker)
      : this(path, method, new IntPtr(gsMarker))
    {
    }

    public FullSubentityPath FullSubentityPath
    {
      get
      {
        return m_path;
      }
    }

    public SelectionMethod SelectionMethod
    {
      get
      {
        return m_method;
      }
    }

    public SelectionDetails OptionalDetails
    {
      get
      {
        return m_details;
      }
    }

    [Obsolete("Use GraphicsSystemMarkerPtr instead.")]
    public unsafe long GraphicsSystemMarker
    {
      get
      {
        // Reads the pointer-sized marker as a 64-bit number.
        var retVal = (long)m_gsMarker.ToPointer();
        GC.KeepAlive(this);
        return retVal;
      }
    }

    public IntPtr GraphicsSystemMarkerPtr
    {
      get
      {
        return m_gsMarker;
      }
    }

    public unsafe string ToString(IFormatProvider provider)
    {
      // Produces "(path,method,marker,details)", with the marker printed as a number and null
      // details printed as empty.
      string retVal = string.Format(provider, "({0},{1},{2},{3})",
        m_path, m_method, (long)m_gsMarker.ToPointer(), m_details);
      GC.KeepAlive(this);
      return retVal;
    }

    public override string ToString()
    {
      return ToString(null);
    }
  }

	public class SelectedObject
	{
    private ObjectId m_id;
    private SelectionMethod m_method;
    private IntPtr m_gsMarker;
    private SelectionDetails m_details;
    private SelectedSubObject[] m_subentities;

    internal unsafe resbuf* GetResbuf()
    {
      // The typed values are copied into an array and handed to Marshaler.TypedValuesToResbuf.
      // This method returns the resulting native pointer.
      IntPtr resbufPtr = Marshaler.TypedValuesToResbuf(
        GetTypedValues().ToArray());
      var retVal = (resbuf*)resbufPtr.ToPointer();
      GC.KeepAlive(this);
      return retVal;
    }

    internal unsafe List<TypedValue> GetTypedValues()
    {
      // The assertion is checked only in debug builds, so other methods still produce a list in
      // release builds.
      Debug.Assert(SelectionMethod.NonGraphical == m_method,
        "Only nongraphical selection is supported.");
      List<TypedValue> list = new List<TypedValue>();
      TypedValue tv1, tv2, tv3, tv4, tv5;
      tv1 = new TypedValue((int)LispDataType.ListBegin);
      list.Add(tv1);
      // The selection method goes out as a 16-bit code.
      tv2 = new TypedValue((int)LispDataType.Int16, 
        (short)m_method);
      list.Add(tv2);
      tv3 = new TypedValue((int)LispDataType.ObjectId, m_id);
      list.Add(tv3);
      long value = (long)m_gsMarker.ToPointer();
      // The upper comparison is strict, so markers from -32768 up to 32766 become Int16. For
      // example, 100 stays Int16, while 32767, 40000 or -40000 becomes Int32.
      if (value >= short.MinValue && value < short.MaxValue)
      {
        tv4 = new TypedValue((int)LispDataType.Int16, (short)value);
        list.Add(tv4);
      }
      else
      {
        tv5 = new TypedValue((int)LispDataType.Int32, (int)value);
        list.Add(tv5);
      }
      TypedValue tv6 = new TypedValue((int)LispDataType.ListEnd);
      list.Add(tv6);
      GC.KeepAlive(this);
      return list;
    }

    /// <summary>
    /// Sets the method to SubEntity and leaves the marker at zero. The array is stored as given, so
    /// GetSubentities returns this same array.
    /// </summary>
    public SelectedObject(ObjectId id, SelectedSubObject[] subSelections)
    {
      m_id = id;
      m_method = SelectionMethod.SubEntity;
      m_subentities = subSelections;
    }

    public SelectedObject(ObjectId id, SelectionMethod method, IntPtr gsMarker)
    {
      m_id = id;
      m_method = method;
      m_gsMarker = gsMarker;
    }

    [Obsolete("Use overload taking IntPtr instead.")]
    public SelectedObject(ObjectId id, SelectionMethod method, long gsMarker)
      : this(id, method, new IntPtr(gsMarker))
    {
    }

    public ObjectId ObjectId
    {
      get
      {
        return m_id;
      }
    }

    public SelectionMethod SelectionMethod
    {
      get
      {
        return m_method;
      }
    }

    [Obsolete("Use GraphicsSystemMarkerPtr instead.")]
    public unsafe long GraphicsSystemMarker
    {
      get
      {
        var retVal = (long)m_gsMarker.ToPointer();
        GC.KeepAlive(this);
        return retVal;
      }
    }

    public IntPtr GraphicsSystemMarkerPtr
    {
      get
      {
        return m_gsMarker;
      }
    }

    public SelectionDetails OptionalDetails
    {
      get
      {
        return m_details;
      }
      // Only code in this assembly can attach details.
      internal set
      {
        m_details = value;
      }
    }

    public SelectedSubObject[] GetSubentities()
    {
      return m_subentities;
    }

    public unsafe string ToString(IFormatProvider provider)
    {
      var sb = new StringBuilder();
      object[] args = 
      {
        m_id, 
        m_method, 
        (long)m_gsMarker.ToPointer(), 
        m_details
      };
      // The opening parenthesis stays open until the subobjects are appended. For example, with
      // two subobjects where the second is null, the output is "(id,SubEntity,0,,(sub1),)".
      sb.Append(string.Format(provider, "({0},{1},{2},{3}", args));
      var subEntities = m_subentities;
      if (subEntities != null)
      {
        for (int i = 0; i < m_subentities.Length; i++)
        {
          // A comma is written for every slot, including null ones, so the number of slots stays
          // visible.
          sb.Append(",");
          SelectedSubObject soInstance = m_subentities[i];
          if (soInstance != null)
          {
            SelectedSubObject subObject = soInstance;
            sb.Append(subObject.ToString(provider));            
          }
        }
      }
      sb.Append(")");
      string retVal = sb.ToString();
      GC.KeepAlive(this);
      return retVal;
    }

    public override string ToString()
    {
      return ToString(null);
    }
  }
}
