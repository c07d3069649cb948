/*
 * Keeps a process-wide stack of cleanup handlers and runs them, newest first, when the application
 * domain unloads or the process exits. The exception types carry the reason a module failed to
 * load, and the handler variant also keeps a second exception raised while that failure was being
 * handled.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace ModuleLoading;

/// <summary>
/// Inherits Stack so handlers come back in reverse order of registration: if A and then B are
/// added, unload calls B and then A.
/// </summary>
internal class ModuleUninitializer : Stack
{
    /// <summary>
    /// One static lock guards the stack in both AddHandler and SingletonDomainUnload, so a handler
    /// added from another thread cannot change the stack while it is being walked.
    /// </summary>
    private static object @lock;

    /// <summary>
    /// The single instance, made once by the static constructor; its constructor is what hooks the
    /// unload events.
    /// </summary>
    internal static ModuleUninitializer _ModuleUninitializer;

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
        bool lockTaken = false;
        try
        {
            Monitor.Enter(@lock, ref lockTaken);
            // Preparing the delegate ahead of time lets it run during unload without needing
            // compilation at that point.
            RuntimeHelpers.PrepareDelegate(handler);
            Push(handler);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(@lock);
            }
        }
    }

    [SecurityCritical]
    static ModuleUninitializer()
    {
        @lock = new object();
        _ModuleUninitializer = new ModuleUninitializer();
    }

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
        EventHandler value = SingletonDomainUnload;
        // Hooked to both events; the first to fire runs the handlers and empties the stack, so
        // each handler runs once.
        AppDomain.CurrentDomain.DomainUnload += value;
        AppDomain.CurrentDomain.ProcessExit += value;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
        bool lockTaken = false;
        try
        {
            Monitor.Enter(@lock, ref lockTaken);
            // The Stack enumerator yields from the top, the most recently pushed handler first.
            IEnumerator enumerator = GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    EventHandler obj = (EventHandler)enumerator.Current;
                    obj(source, arguments);
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            // Reached only after every handler has returned; a handler that throws ends the loop
            // first, leaving all handlers on the stack, while the finally block still releases the
            // lock.
            Clear();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(@lock);
            }
        }
    }
}

[Serializable]
internal class ModuleLoadException : Exception
{
    /// <summary>
    /// Fixed message text for the case where a second exception follows the one that stopped the
    /// load.
    /// </summary>
    public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

    /// <summary>
    /// Serialization constructor, which lets a Serializable exception be rebuilt from
    /// SerializationInfo.
    /// </summary>
    protected ModuleLoadException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public ModuleLoadException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public ModuleLoadException(string message)
        : base(message)
    {
    }
}

/// <summary>
/// Thrown when the cleanup after a failed load throws again; both exceptions are kept.
/// </summary>
[Serializable]
internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
    /// <summary>
    /// Held apart from InnerException, which the constructor fills with the exception that stopped
    /// the load.
    /// </summary>
    private Exception m_nestedException;

    public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
        : base(message, innerException)
    {
        m_nestedException = nestedException;
    }

    public Exception NestedException
    {
        get { return m_nestedException; }
    }
}
