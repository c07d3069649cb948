/*
 * Declares the signatures that application and document event handlers must match, along with two
 * lock and save enums and a configuration-section contract. Nearly every delegate follows the
 * (object sender, XxxEventArgs e) pattern, so one handler shape fits each event.
 * ExecuteInApplicationContextCallback is the exception: it takes only a user-data object. Bool
 * returns on the interface are marshalled as one byte so that native callers read a C++ bool.
 */
using System;
using System.Runtime.InteropServices;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;

using acdbNs=Autodesk.AutoCAD.DatabaseServices;
using edNs=Autodesk.AutoCAD.EditorInput;
using xNs=Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices {
    public delegate void BeginCloseAllEventHandler (
        object sender, BeginCloseAllEventArgs e);
    public delegate void BeginDoubleClickEventHandler (
        object sender, BeginDoubleClickEventArgs e);
    public delegate void BeginExtractionEventHandler (
        object sender, BeginExtractionEventArgs e);
    public delegate void BeginQuitEventHandler (
        object sender, BeginQuitEventArgs e);
    public delegate void CheckingOutEventHandler (
        object sender, CheckingOutEventArgs e);
    public delegate void CommandEventHandler (
        object sender, CommandEventArgs e);
    public delegate void DocumentActivationChangedEventHandler (
        object sender, DocumentActivationChangedEventArgs e);
    public delegate void DocumentBeginCloseEventHandler (
        object sender, DocumentBeginCloseEventArgs e);
    /// <summary>
    /// These values are not declared as Flags, but most are single bits, so the numbers matter when
    /// modes are compared or masked.
    /// </summary>
    public enum DocumentLockMode {
        None = 0,
        AutoWrite = 1,
        NotLocked = 2,
        Write = 4,
        /// <summary>
        /// 20 equals 16 + 4, so ProtectedAutoWrite shares bit 4 with Write. For example, (mode
        /// &amp; Write) != 0 holds for both Write (4) and ProtectedAutoWrite (20).
        /// </summary>
        ProtectedAutoWrite = 20,
        Read = 32,
        ExclusiveWrite = 64,
    }
    public delegate void DocumentLockModeChangeVetoedEventHandler (
        object sender, DocumentLockModeChangeVetoedEventArgs e);
    public delegate void DocumentLockModeChangedEventHandler (
        object sender, DocumentLockModeChangedEventArgs e);
    public delegate void DocumentLockModeWillChangeEventHandler (
        object sender, DocumentLockModeWillChangeEventArgs e);
    public delegate void DocumentPinStateChangedEventHandler (
        object sender, DocumentPinStateChangedEventArgs e);
    public delegate void DocumentClosedEventHandler (
        object sender, DocumentClosedEventArgs e);
    public delegate void DocumentCollectionEventHandler(
        object sender, DocumentCollectionEventArgs e);
    public delegate void DocumentDestroyedEventHandler (
        object sender, DocumentDestroyedEventArgs e);
    /// <summary>
    /// From R2000 onward, each release occupies a block in which Dwg is the base value, Dxf is base
    /// + 1, Template is base + 2 and Standard is base + 3. For example, R2010 gives 48, 49, 50 and
    /// 51. R2000 adds Xml at 16, and earlier releases define only Dwg and Dxf.
    /// </summary>
    public enum DocumentSaveFormat {
        Unknown = -1,

        R12Dxf = 1,
        R13Dwg = 4,
        R13Dxf = 5,
        R14Dwg = 8,
        R14Dxf = 9,
        R2000Dwg = 12,
        R2000Dxf = 13,
        R2000Template = 14,
        R2000Standard = 15,
        R2000Xml = 16,
        R2004Dwg = 24,
        R2004Dxf = 25,
        R2004Template = 26,
        R2004Standard = 27,
        R2007Dwg = 36,
        R2007Dxf = 37,
        R2007Template = 38,
        R2007Standard = 39,
        R2010Dwg = 48,
        R2010Dxf = 49,
        R2010Template = 50,
        R2010Standard = 51,
        R2013Dwg = 60,
        R2013Dxf = 61,
        R2013Template = 62,
        R2013Standard = 63,
        R2018Dwg = 64,
        R2018Dxf = 65,
        R2018Template = 66,
        R2018Standard = 67,

        /// <summary>
        /// Native has the same value as R2018Dwg (64), so the two compare equal, and converting 64
        /// back to a name can yield either one.
        /// </summary>
        Native = R2018Dwg
    }    
    public delegate void DrawingOpenEventHandler (
        object sender, DrawingOpenEventArgs e);    
    public delegate void EndExtractionEventHandler (
        object sender, EndExtractionEventArgs e);    
    public delegate void ExecuteInApplicationContextCallback (
        object userData);
    /// <summary>
    /// This is a nested, disposable settings store. Subsections open or create child sections by
    /// name, and properties are read with a caller-supplied default for when no value is returned.
    /// </summary>
    public interface IConfigurationSection : IDisposable { 
        IConfigurationSection CreateSubsection(string name);
        IConfigurationSection OpenSubsection(string name);
        /// <summary>
        /// U1 makes the bool cross to native code as a single byte rather than a 4-byte Win32 BOOL.
        /// The same applies to Contains and IsReadOnly.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool ContainsSubsection(string name);
        void DeleteSubsection(string name);
        object ReadProperty(string name, object defaultValue);
        void WriteProperty(string name, object value);
        [return: MarshalAs(UnmanagedType.U1)]
        bool Contains(string name);
        void Delete(string name);
        bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get; }
        void Close();
    }
    public delegate void LayoutSwitchedEventHandler (
        object sender, LayoutSwitchedEventArgs e);
    public delegate void LayoutSwitchingEventHandler (
        object sender, LayoutSwitchingEventArgs e);
    public delegate void LispWillStartEventHandler (
        object sender, LispWillStartEventArgs e);    
    public delegate void LongTransactionEventHandler (
        object sender, LongTransactionEventArgs e);    
    public delegate void ModelessOperationEventHandler (
        object sender, ModelessOperationEventArgs e);    
    public delegate void PreTranslateMessageEventHandler(object sender, PreTranslateMessageEventArgs e);

    public delegate void ProfileEventHandler(object sender, ProfileEventArgs e);

    public delegate void SystemVariableChangedEventHandler (
        object sender, SystemVariableChangedEventArgs e);
    public delegate void SystemVariableChangingEventHandler (
        object sender, SystemVariableChangingEventArgs e);
    public delegate void UnknownCommandEventHandler (
        object sender, UnknownCommandEventArgs e);    
}
