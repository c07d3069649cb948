/*
 * Holds the settings for an object-selection prompt and converts them to and from the host's
 * control string. The internal constructor reads flags and keywords from native pointers.
 * GetControls writes the same flag codes back in the same order, followed by the keyword edit that
 * was set. Keyword edits either add to a minimal list or remove from a full list, and once one
 * kind is set the other throws. Typed text reaches RaiseTextInput, which calls the single handler
 * attached to KeywordInput or UnknownInput. PickPointDescriptor pairs a pick kind with a point and
 * a direction, compared within a tolerance.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
  #region managed PromptSelectionOptions - contained in managed PromptSelectionResult

  /// <summary>
  /// Each bool flag below matches one two-character code in the control string (":D", ":A" and so
  /// on). The internal constructor and GetControls must agree on that mapping.
  /// </summary>
  public sealed class PromptSelectionOptions
  {
    private string m_msgAdding; 
    private string m_msgRemoval; 
    /// <summary>
    /// These two handler fields hold at most one delegate each, because the event add accessors
    /// throw when one is already attached.
    /// </summary>
    private SelectionTextInputEventHandler m_unknownInputEvent; 
    private SelectionTextInputEventHandler m_keywordInputEvent; 
    private bool m_singlePickInSpace; 
    private bool m_allowDuplicates; 
    private bool m_everythingInAperture; 
    private bool m_prepareOptionalDetails; 
    private bool m_singleOnly; 
    private bool m_allowSubSelections; 
    private bool m_forceSubSelections; 
    private bool m_rejectObjectsOnLockedLayers; 
    private bool m_rejectObjectInNonCurrentSpace; 
    private bool m_rejectPaperspaceViewport; 
    /// <summary>
    /// Stays null until the internal constructor, SetKeywords or the first read of Keywords fills
    /// it.
    /// </summary>
    private KeywordCollection m_keywords;
    /// <summary>
    /// Holds text such as "-L-D" or "+A+F". At most one of these two is non-null, because each
    /// setter method throws when the other is already set.
    /// </summary>
    private string m_keywordsToRemove;
    private string m_keywordsToAdd;

    public PromptSelectionOptions()
    {
    }

    /// <summary>
    /// Flags are only ever turned on here, so any code that is absent leaves its field false.
    /// pPrompt and initGetFlags are not read. The keyword collection is built only when pKeywords
    /// is non-null.
    /// </summary>
    internal unsafe PromptSelectionOptions(char* pPrompt, int initGetFlags,
         char* pKeywords, char* pSSControls)
    {
      if (pKeywords != null)
        m_keywords = new KeywordCollection(pKeywords);
      // A null pointer gives an empty string, so every flag stays false.
      var spControl = new string(pSSControls);
      // Each code is matched anywhere in the string and in any order. For example, ":S:L" sets
      // m_singleOnly and m_rejectObjectsOnLockedLayers.
      if (spControl.IndexOf(":D") >= 0)
        m_allowDuplicates = true;
      if (spControl.IndexOf(":A") >= 0)
        m_singlePickInSpace = true;
      if (spControl.IndexOf(":E") >= 0)
        m_everythingInAperture = true;
      if (spControl.IndexOf(":N") >= 0)
        m_prepareOptionalDetails = true;
      if (spControl.IndexOf(":S") >= 0)
        m_singleOnly = true;
      if (spControl.IndexOf(":U") >= 0)
        m_allowSubSelections = true;
      if (spControl.IndexOf(":V") >= 0)
        m_forceSubSelections = true;
      if (spControl.IndexOf(":L") >= 0)
        m_rejectObjectsOnLockedLayers = true;
      if (spControl.IndexOf(":C") >= 0)
        m_rejectObjectInNonCurrentSpace = true;
      if (spControl.IndexOf(":P") >= 0)
        m_rejectPaperspaceViewport = true;
    }

    /// <summary>
    /// The control string the host's selection reads, the inverse of the internal constructor:
    /// the codes of the flags that are set, then the keyword edits ("+A+F" or "-L-D").
    /// </summary>
    internal string GetControls()
    {
      // The position of each flag in this array must match its letter in "DAENSUVLCP" below.
      // Reordering one without the other would emit the wrong code.
      bool[] flags = { m_allowDuplicates, m_singlePickInSpace, m_everythingInAperture,
        m_prepareOptionalDetails, m_singleOnly, m_allowSubSelections, m_forceSubSelections,
        m_rejectObjectsOnLockedLayers, m_rejectObjectInNonCurrentSpace, m_rejectPaperspaceViewport };
      var sb = new StringBuilder();
      // For example, with only SingleOnly and RejectObjectsOnLockedLayers set, the loop yields
      // ":S:L".
      for (int i = 0; i < flags.Length; i++)
      {
        if (flags[i])
          sb.Append(':').Append("DAENSUVLCP"[i]);
      }
      // Appending a null string adds nothing, so only the edit that was set is written. For
      // example, ":S:L" with additions "+A" gives ":S:L+A".
      return sb.Append(m_keywordsToAdd).Append(m_keywordsToRemove).ToString();
    }

    /// <summary>
    /// Raises KeywordInput (for a keyword) or UnknownInput with the typed text and returns what
    /// the handler set for the host: the objects to add or the error message. Null when no
    /// handler is attached or it set neither.
    /// </summary>
    internal unsafe resbuf* RaiseTextInput(bool keyword, char* input)
    {
      // The keyword argument picks which of the two single-handler fields to call.
      SelectionTextInputEventHandler handler = keyword ? m_keywordInputEvent : m_unknownInputEvent;
      if (handler == null)
        return null;
      var e = new SelectionTextInputEventArgs(input);
      // The handler runs synchronously with this options object as sender. Its changes to e are
      // read right after it returns.
      handler(this, e);
      return e.GetResbuf();
    }

    /// <summary>
    /// Null passes through unchanged. Any other message becomes whatever
    /// PromptOptions.TrimTrailingCharacters leaves, with ": " appended.
    /// </summary>
    internal static string NormalizeMessage(string message)
    {
      if (message == null)
        return null;
      const string kDefaultSuffix = ": ";
      return PromptOptions.TrimTrailingCharacters(message) + kDefaultSuffix;
    }

    public void SetKeywords(string keywords, string globalKeywords)
    {
      PromptParser parser = new PromptParser();
      // The parser splits the text into prompt and keywords. This options type carries no prompt,
      // so any prompt text makes the call throw before m_keywords is replaced.
      parser.Parse(keywords, globalKeywords);
      if (parser.Prompt.Length > 0)
        throw new ArgumentException(
          "Cannot set a prompt in PromptSelectionOptions");
      m_keywords = parser.Keywords;
      GC.KeepAlive(this);
    }

    public void AddKeywordsToMinimalList(AddedKeywords kwds)
    {
      // Throws InvalidOperationException if removals were already set, or if kwds as an int is 0,
      // negative or above 2047. Calling it again replaces earlier additions.
      if (!(m_keywordsToRemove != null) && (int)kwds > 0 && (int)kwds <= 2047)
      {
        var sb = new StringBuilder();
        // The output order is fixed by these checks, not by the caller. For example, All | Fence
        // gives "+A+F".
        if ((kwds & AddedKeywords.LastAllPrevious) != 0)
          sb.Append("+#");
        if ((kwds & AddedKeywords.PickImplied) != 0)
          sb.Append("+.");
        if ((kwds & AddedKeywords.All) != 0)
          sb.Append("+A");
        if ((kwds & AddedKeywords.WindowCrossingBoxWPolygonCPolygon) != 0)
          sb.Append("+B");
        if ((kwds & AddedKeywords.Multiple) != 0)
          sb.Append("+M");
        if ((kwds & AddedKeywords.CrossingCPolygon) != 0)
          sb.Append("+C");
        if ((kwds & AddedKeywords.Fence) != 0)
          sb.Append("+F");
        if ((kwds & AddedKeywords.Last) != 0)
          sb.Append("+L");
        if ((kwds & AddedKeywords.Previous) != 0)
          sb.Append("+P");
        if ((kwds & AddedKeywords.WindowWPolygon) != 0)
          sb.Append("+W");
        if ((kwds & AddedKeywords.Group) != 0)
          sb.Append("+G");
        m_keywordsToAdd = sb.ToString();
        GC.KeepAlive(this);
      }
      else
        throw new InvalidOperationException();
    }

    public void RemoveKeywordsFromFullList(SubtractedKeywords kwds)
    {
      // Mirrors AddKeywordsToMinimalList with a limit of 4095. It throws if additions were already
      // set or if kwds is outside 1 to 4095.
      if (!(m_keywordsToAdd != null) && (int)kwds > 0 && (int)kwds <= 4095)
      {
        var sb = new StringBuilder();
        // For example, Last | AddRemove gives "-L-D". AddRemove is the one flag with no addition
        // counterpart.
        if ((kwds & SubtractedKeywords.LastAllGroupPrevious) != 0)
          sb.Append("-#");
        if ((kwds & SubtractedKeywords.PickImplied) != 0)
          sb.Append("-.");
        if ((kwds & SubtractedKeywords.All) != 0)
          sb.Append("-A");
        if ((kwds & SubtractedKeywords.BoxAuto) != 0)
          sb.Append("-B");
        if ((kwds & SubtractedKeywords.Multiple) != 0)
          sb.Append("-M");
        if ((kwds & SubtractedKeywords.CrossingCPolygon) != 0)
          sb.Append("-C");
        if ((kwds & SubtractedKeywords.Fence) != 0)
          sb.Append("-F");
        if ((kwds & SubtractedKeywords.Last) != 0)
          sb.Append("-L");
        if ((kwds & SubtractedKeywords.Previous) != 0)
          sb.Append("-P");
        if ((kwds & SubtractedKeywords.WindowWPolygon) != 0)
          sb.Append("-W");
        if ((kwds & SubtractedKeywords.Group) != 0)
          sb.Append("-G");
        if ((kwds & SubtractedKeywords.AddRemove) != 0)
          sb.Append("-D");
        m_keywordsToRemove = sb.ToString();
        GC.KeepAlive(this);
      }
      else
        throw new InvalidOperationException();
    }

    public event SelectionTextInputEventHandler UnknownInput
    {
      // Only one handler may be attached. A second add throws InvalidOperationException until the
      // first is removed.
      add
      {
        if (m_unknownInputEvent != null)
          throw new InvalidOperationException();
        m_unknownInputEvent = (SelectionTextInputEventHandler)Delegate.Combine(
          m_unknownInputEvent, value);
        GC.KeepAlive(this);
      }
        
      remove
      {
        // Removing a handler that isn't attached leaves the field unchanged, which lets a new
        // handler be added afterwards.
        m_unknownInputEvent = (SelectionTextInputEventHandler)Delegate.Remove(
          m_unknownInputEvent, value);
        GC.KeepAlive(this);
      }
    }

    public event SelectionTextInputEventHandler KeywordInput
    {
      // Same single-handler rule as UnknownInput: a second add throws until the first is removed.
      add
      {
        if (m_keywordInputEvent != null)
          throw new InvalidOperationException();
        m_keywordInputEvent = (SelectionTextInputEventHandler)Delegate.Combine(
          m_keywordInputEvent, value);
        GC.KeepAlive(this);
      }
        
      remove
      {
        m_keywordInputEvent = (SelectionTextInputEventHandler)Delegate.Remove(
          m_keywordInputEvent, value);
        GC.KeepAlive(this);
      }
    }

    public string MessageForAdding
    {
      get
      {
        return m_msgAdding;
      }
      set
      {
        m_msgAdding = value;
      }
    }

    public string MessageForRemoval
    {
      get
      {
        return m_msgRemoval;
      }
      set
      {
        m_msgRemoval = value;
      }
    }

    /// <summary>
    /// The U1 attributes on this and the other flag accessors marshal the bool as a single byte.
    /// </summary>
    public bool SinglePickInSpace
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_singlePickInSpace;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_singlePickInSpace = value;
      }
    }

    public bool AllowDuplicates
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_allowDuplicates;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_allowDuplicates = value;
      }
    }

    public bool SelectEverythingInAperture
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_everythingInAperture;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_everythingInAperture = value;
      }
    }

    public KeywordCollection Keywords
    {
      // Created on first read, so this property never returns null and callers can add keywords
      // straight away.
      get
      {
        if (m_keywords == null)
          m_keywords = new KeywordCollection();
        return m_keywords;
      }
    }

    public bool PrepareOptionalDetails
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_prepareOptionalDetails;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_prepareOptionalDetails = value;
      }
    }

    public bool SingleOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_singleOnly;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_singleOnly = value;
      }
    }

    public bool AllowSubSelections
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_allowSubSelections;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_allowSubSelections = value;
      }
    }

    public bool ForceSubSelections
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_forceSubSelections;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_forceSubSelections = value;
      }
    }

    public bool RejectObjectsOnLockedLayers
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_rejectObjectsOnLockedLayers;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_rejectObjectsOnLockedLayers = value;
      }
    }

    public bool RejectObjectsFromNonCurrentSpace
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_rejectObjectInNonCurrentSpace;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_rejectObjectInNonCurrentSpace = value;
      }
    }

    public bool RejectPaperspaceViewport
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_rejectPaperspaceViewport;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        m_rejectPaperspaceViewport = value;
      }
    }
  }
  #endregion

  #region managed PickPointDescriptor - contained in PromptSelectionResult

  /// <summary>
  /// Set only through the constructor and read-only afterwards.
  /// </summary>
  public struct PickPointDescriptor
  {
    private PickPointKind m_kind; 
    private Point3d m_point; 
    private Vector3d m_direction; 

    public PickPointDescriptor(PickPointKind kind, Point3d pointOnLine,
      Vector3d direction)
    {
      m_kind = kind;
      m_point = pointOnLine;
      m_direction = direction;
    }

    public PickPointKind Kind
    {
      get
      {
        return m_kind;
      }
    }

    public Point3d PointOnLine
    {
      get
      {
        return m_point;
      }
    }

    public Vector3d Direction
    {
      get
      {
        return m_direction;
      }
    }

    /// <summary>
    /// Produces "(kind,point,direction)". The provider is passed to string.Format for the three
    /// values.
    /// </summary>
    public string ToString(IFormatProvider provider)
    {
      return string.Format(provider, "({0},{1},{2})",
        m_kind, m_point, m_direction);
    }

    public override string ToString()
    {
      return ToString(null);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj)
    {
      // Returns false for null or for any object that is not a PickPointDescriptor. Otherwise it
      // uses the tolerant comparison.
      return obj is PickPointDescriptor descriptor
             && IsEqualTo(descriptor);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsEqualTo(PickPointDescriptor a)
    {
      return IsEqualTo(a, Tolerance.Global);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsEqualTo(PickPointDescriptor a, Tolerance tolerance)
    {
      // Kind must match exactly, while direction and point only need to agree within the given
      // tolerance.
      return m_kind == a.m_kind 
          && m_direction.IsEqualTo(a.m_direction, tolerance) 
          && m_point.IsEqualTo(a.m_point, tolerance);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator !=(PickPointDescriptor a, PickPointDescriptor b)
    {
      // Both operators use Tolerance.Global, so they agree with the one-argument IsEqualTo.
      return !a.IsEqualTo(b, Tolerance.Global);
    }

    [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(PickPointDescriptor a, PickPointDescriptor b)
        {
      return a.IsEqualTo(b, Tolerance.Global);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
  #endregion
}
