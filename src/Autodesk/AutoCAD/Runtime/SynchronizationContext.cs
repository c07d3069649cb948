/*
 * Supplies a synchronization context whose posted callbacks run through the host's document
 * manager in application context. Scope installs a fresh instance as the thread's current context
 * and restores the saved one on Dispose. Post wraps every callback in such a Scope so that
 * continuations keep finding this context.
 */
#nullable disable









using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Autodesk.AutoCAD.Runtime
{
  /// <summary>
  /// Syncronization context class
  /// </summary>
  public sealed class SynchronizationContext : System.Threading.SynchronizationContext
  {
    internal class Scope : IDisposable
    {
      /// <summary>
      /// Context that was current before this scope installed its own. It is restored on Dispose,
      /// so nested scopes unwind in reverse order.
      /// </summary>
      System.Threading.SynchronizationContext m_prev;

      public Scope()
      {
        m_prev = Install();
        GC.KeepAlive(this);
      }

      private void Release()
      {
        Uninstall(m_prev);
        GC.KeepAlive(this);
      }

      public static System.Threading.SynchronizationContext Install()
      {
        // Saved first, because SetSynchronizationContext replaces it.
        System.Threading.SynchronizationContext oldContext = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext
          (new SynchronizationContext());
        return oldContext;
      }

      public static void Uninstall(System.Threading.SynchronizationContext prev)
      {
        SynchronizationContext.SetSynchronizationContext(prev);
      }
      #region IDisposable Members

      /// <summary>
      /// A false argument does nothing and leaves this context installed.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
      {
        if (A_0)
        {
          Uninstall(m_prev);
          GC.KeepAlive(this);
        }
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
      }

      #endregion
    }
    #region Override abstract methods

    /// <summary>
    /// The class holds no state, so a fresh instance serves as the copy.
    /// </summary>
    public override System.Threading.SynchronizationContext CreateCopy()
    {
      return new SynchronizationContext();
    }

    /// <summary>
    /// No operation count is kept, and both notifications are ignored.
    /// </summary>
    public override void OperationCompleted()
    {
    }

    public override void OperationStarted()
    {
    }

    /// <summary>
    /// A posted callback (an await's continuation) runs in the application context, with this
    /// context installed again so a further await resumes there too.
    /// </summary>
    public override void Post(SendOrPostCallback d, object state)
    {
      ApplicationServices.Core.Application.DocumentManager.ExecuteInApplicationContext(data =>
      {
        using (new Scope())
        {
          d(data);
        }
      }, state);
    }

    public override int Wait([In] IntPtr[] waitHandles, [In][MarshalAs(UnmanagedType.U1)] bool waitAll, [In] Int32 millisecondsTimeout)
    {
      // Defers to the base wait with the arguments unchanged.
      return base.Wait(waitHandles, waitAll, millisecondsTimeout);
    }
    #endregion
  }
}
