using Autodesk.AutoCAD.DatabaseServices;
using System;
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

    public string Input
    {
      get
      {
        return this.m_input;
      }
    }
  }
}
