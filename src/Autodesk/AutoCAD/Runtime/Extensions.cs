using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Represents the current angular unit type.
    /// </summary>
    public enum AngularUnitFormat
    {
        /// <summary>
        /// The current setting.
        /// </summary>
        Current = -1,

        /// <summary>
        /// Degrees.
        /// </summary>
        Degrees,

        /// <summary>
        /// Degrees \ Minutes \ Seconds Units.
        /// </summary>
        DegreesMinutesSeconds,

        /// <summary>
        /// Grad's.
        /// </summary>
        Grads,

        /// <summary>
        /// Radians.
        /// </summary>
        Radians,

        /// <summary>
        /// Surveyor.
        /// </summary>
        Surveyor
    };


    /// <summary>
    /// The distance unit types.
    /// </summary>
    public enum DistanceUnitFormat
    {
        /// <summary>
        /// The current type.
        /// </summary>
        Current = -1,

        /// <summary>
        /// Scientific format.
        /// </summary>
        Scientific = 1,

        /// <summary>
        /// Decimal format.
        /// </summary>
        Decimal,

        /// <summary>
        /// Engineering format.
        /// </summary>
        Engineering,

        /// <summary>
        /// Architectural format.
        /// </summary>
        Architectural,

        /// <summary>
        /// Fractional format.
        /// </summary>
        Fractional
    };

    /// <summary>
    /// ICommandLineCallable must be implemented by all extension
    /// classes that export methods for Autocad CommandLine input.
    /// </summary>

    public interface ICommandLineCallable
    {
        string GlobalName { get; }
        string LocalizedNameId { get; }
        /// <summary>
        /// GroupName is declared with String, which is the same type as string.
        /// </summary>
        String GroupName { get; }       // for [Commands]
        CommandFlags Flags { get; }
        string HelpFileName { get; }
        string HelpTopic { get; }
        /// <summary>
        /// This is a Type, not an instance.
        /// </summary>
        Type ContextMenuExtensionType { get; }
    }

    /// <summary>
    /// An interface that signals support for conditionally 
    /// running a command based on its state.
    /// </summary>
    public interface ICondition
    {
        /// <summary>
        /// The result is marshalled as a one-byte bool (U1), not a four-byte Win32 BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool Evaluate();
    }

    /// <summary>
    /// Connect and disconnect are separate calls, so an implementation keeps its connection state
    /// between them.
    /// </summary>
    internal interface IEventSourceConnection
    {
        void ConnectToEventSource();
        void DisconnectFromEventSource();
    }

    /// <summary>
    /// Represents an interface for members exported to JavaScript
    /// through an entry point.
    /// </summary>
    public interface IJavaScriptCallable
    {
        string EntryPoint { get; }
    }

    /// <summary>
    /// Marks a method the host's script bridge may call: it takes the call's arguments as one
    /// JSON string and returns its result.
    /// </summary>
    public interface IJavaScriptCallableInternal
    {
        string EntryPoint { get; }
    }

    /// <summary>
    /// The callback for showing an <see cref="System.Exception"/>.
    /// </summary> 
    public delegate void ShowExceptionDialogHandler(Exception e);
}
