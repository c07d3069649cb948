/*
 * Gathers file-prompt settings and, when GetFileName runs, turns them into the arguments of one
 * host call that returns a status and a file name. The pipe-separated Filter is split into
 * description/pattern pairs. GetDescriptions and GetExtensions build two lists from those pairs
 * that line up one entry per pattern. The caption falls back to Message, and the dialog name falls
 * back to that caption. Two public booleans read and write single bits of the same flag integer
 * that Flags exposes. The open and save subclasses differ only in the forSave argument.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
namespace Autodesk.AutoCAD.EditorInput
{
  public abstract class PromptFileOptions
  {
    private int m_flags;
    private string m_message;
    private string m_caption;
    private string m_dialogName;
    private string m_filter;
    private int m_filterIndex;
    private string m_initialFileName;
    private string m_initialDirectory;
    private bool m_showReadOnly;

    /// <summary>
    /// Takes every odd-indexed part, splits it on ';', drops the first two characters of each
    /// pattern, and joins the results with ';'. Each pattern must therefore be at least two
    /// characters long. For example, "Drawing|*.dwg;*.dxf|All|*.*" gives "dwg;dxf;*".
    /// </summary>
    private string GetExtensions()
    {
      if (this.m_filter == null)
        return (string) null;
      StringBuilder stringBuilder = new StringBuilder();
      string[] strArray1 = this.m_filter.Split('|');
      char[] chArray = new char[1]{ ';' };
      int length = strArray1.Length;
      // An odd part count means a description has no pattern. This includes an empty filter
      // string, because splitting "" yields one part. A null filter never reaches this check.
      if (length % 2 != 0)
        throw new ArgumentException("Bad filter string");
      for (int index1 = 1; index1 < length; index1 += 2)
      {
        string[] strArray2 = strArray1[index1].Split(chArray);
        for (int index2 = 0; index2 < strArray2.Length; ++index2)
        {
          if (stringBuilder.Length != 0)
            stringBuilder.Append(';');
          string str = strArray2[index2];
          stringBuilder.Append(str.Substring(2));
        }
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Pairs with an empty description are skipped. For each kept pair, one extra '|' is appended
    /// per pattern beyond the first, so positions match the extension list. The example filter
    /// gives "Drawing||All".
    /// </summary>
    private string GetDescriptions()
    {
      if (this.m_filter == null)
        return (string) null;
      StringBuilder stringBuilder = new StringBuilder();
      string[] strArray = this.m_filter.Split('|');
      if (strArray.Length % 2 != 0)
        throw new ArgumentException("Bad filter string");
      char[] chArray = new char[1]{ ';' };
      for (int index1 = 0; index1 < strArray.Length; index1 += 2)
      {
        if (strArray[index1].Length > 0)
        {
          if (stringBuilder.Length != 0)
            stringBuilder.Append('|');
          stringBuilder.Append(strArray[index1]);
          for (int index2 = 0; index2 < strArray[index1 + 1].Split(chArray).Length - 1; ++index2)
            stringBuilder.Append('|');
        }
      }
      return stringBuilder.ToString();
    }

    private string GetDialogCaption()
    {
      string caption = this.m_caption;
      if (caption == null)
        caption = this.m_message;
      return caption;
    }

    /// <summary>
    /// With no explicit name, spaces in the caption become underscores: a message of "Select
    /// drawing" yields "Select_drawing". The result is null when caption and message are both null.
    /// </summary>
    private string GetDialogName()
    {
      string mDialogName = this.m_dialogName;
      if (mDialogName == null)
      {
        string dialogCaption = this.GetDialogCaption();
        if (dialogCaption == null)
          return (string) null;
        mDialogName = dialogCaption.Replace(" ", "_");
      }
      return mDialogName;
    }

    private string GetCommandLinePrompt()
    {
      return this.m_message;
    }

    /// <summary>
    /// Hands every option to the host's file prompt and returns the name chosen.
    /// </summary>
    private protected PromptFileNameResult GetFileName(bool forSave)
    {
      // The flag integer is passed exactly as stored. The host's status and chosen name go
      // unchanged into the result.
      int status = Module1.acedGetFileNavDialog(this.GetCommandLinePrompt(), this.GetDialogCaption(), this.GetDialogName(), this.m_initialFileName, this.m_initialDirectory, this.GetDescriptions(), this.GetExtensions(), this.m_flags, forSave, out string fileName);
      return new PromptFileNameResult(status, fileName);
    }

    private protected PromptFileOptions(string message)
    {
      this.m_message = message;
      // Flags start at zero. Setting AllowUrls clears bit 10, so URLs are allowed unless a caller
      // turns them off.
      this.AllowUrls = true;
    }

    /// <summary>
    /// Assigning a whole value here replaces the bits behind PreferCommandLine and AllowUrls as
    /// well.
    /// </summary>
    private protected int Flags
    {
      get
      {
        return this.m_flags;
      }
      set
      {
        this.m_flags = value;
      }
    }

    private protected bool ShowReadOnlyCore
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return this.m_showReadOnly;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.m_showReadOnly = value;
      }
    }

    public string Message
    {
      get
      {
        return this.m_message;
      }
      set
      {
        this.m_message = value;
      }
    }

    public string DialogCaption
    {
      get
      {
        // The getter falls back to Message, so setting null makes it follow Message again.
        return this.GetDialogCaption();
      }
      set
      {
        this.m_caption = value;
      }
    }

    public string DialogName
    {
      get
      {
        return this.GetDialogName();
      }
      set
      {
        this.m_dialogName = value;
      }
    }

    public string Filter
    {
      get
      {
        return this.m_filter;
      }
      set
      {
        this.m_filter = value;
      }
    }

    public int FilterIndex
    {
      get
      {
        return this.m_filterIndex;
      }
      set
      {
        this.m_filterIndex = value;
      }
    }

    public string InitialFileName
    {
      get
      {
        return this.m_initialFileName;
      }
      set
      {
        this.m_initialFileName = value;
      }
    }

    public string InitialDirectory
    {
      get
      {
        return this.m_initialDirectory;
      }
      set
      {
        // Trailing separators are collapsed to exactly one. With '\' as the separator, "C:\Temp\\"
        // becomes "C:\Temp\", and an empty string becomes "\" alone.
        if (value != null)
        {
          string str = value.TrimEnd(Path.DirectorySeparatorChar);
          this.m_initialDirectory = str + new string(Path.DirectorySeparatorChar, 1);
        }
        else
          this.m_initialDirectory = (string) null;
      }
    }

    public bool PreferCommandLine
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        // Bit 19 is 524288, and -524289 is its complement, so the setter changes only that bit.
        return (this.m_flags >> 19 & 1) != 0;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        if (value)
          this.m_flags |= 524288;
        else
          this.m_flags &= -524289;
      }
    }

    public bool AllowUrls
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        // Bit 10 has inverted meaning: when set, URLs are disallowed. The value -1025 is the
        // complement of 1024.
        return (~(this.m_flags >> 10) & 1) != 0;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        if (value)
          this.m_flags &= -1025;
        else
          this.m_flags |= 1024;
      }
    }
  }
}

namespace Autodesk.AutoCAD.EditorInput
{
  /// <summary>
  /// Runs the prompt with forSave false, while the save variant passes true.
  /// </summary>
  public sealed class PromptOpenFileOptions : PromptFileOptions
  {
    public PromptOpenFileOptions(string message) : base(message)
    {
    }

    internal PromptFileNameResult DoIt()
    {
      return GetFileName(false);
    }
  }

  public sealed class PromptSaveFileOptions : PromptFileOptions
  {
    public PromptSaveFileOptions(string message) : base(message)
    {
    }

    internal PromptFileNameResult DoIt()
    {
      return GetFileName(true);
    }
  }
}
