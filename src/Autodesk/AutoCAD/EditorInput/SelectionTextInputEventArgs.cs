using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
namespace Autodesk.AutoCAD.EditorInput
{
  public sealed class SelectionTextInputEventArgs : EventArgs
  {
    private string m_msg;
    private ObjectId[] m_ids;
    private string m_input;

    internal unsafe SelectionTextInputEventArgs(char* input)
    {
      this.m_input = new string(input);
    }

    /// <summary>
    /// An error message and added objects exclude each other: once either is set, calling the other
    /// throws.
    /// </summary>
    public void SetErrorMessage(string errorMessage)
    {
      if (this.m_ids != null)
        throw new InvalidOperationException();
      this.m_msg = errorMessage;
    }

    public void AddObjects(ObjectId[] ids)
    {
      if (this.m_msg != null)
        throw new InvalidOperationException();
      this.m_ids = ids;
    }

    /// <summary>
    /// The handler's answer as the host reads it: the error message as a string, or the added
    /// objects, each as a non-graphical selection; null when it set neither.
    /// </summary>
    internal unsafe resbuf* GetResbuf()
    {
      if (this.m_msg != null)
        return (resbuf*)Marshaler.TypedValuesToResbuf(new[] { new TypedValue((int)LispDataType.Text, this.m_msg) });
      if (this.m_ids == null)
        return null;
      var values = new List<TypedValue>();
      foreach (ObjectId id in this.m_ids)
        values.AddRange(new SelectedObject(id, SelectionMethod.NonGraphical, IntPtr.Zero).GetTypedValues());
      return (resbuf*)Marshaler.TypedValuesToResbuf(values.ToArray());
    }

    public string Input
    {
      get
      {
        return this.m_input;
      }
    }
  }
}
