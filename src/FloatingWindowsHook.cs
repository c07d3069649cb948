/*
 * Switches a native floating-windows hook off while a target window is open and back on
 * afterwards. The constructor subscribes to the window through the abstract HookEvents; OnFormLoad
 * turns the hook off, and OnFormClosed or Dispose turn it on again, with Dispose also
 * unsubscribing. FloatingWindowsHookWPF wires this to a WPF Window's SourceInitialized and Closed
 * events.
 */
using System;
using System.Windows;

public abstract class FloatingWindowsHook : IDisposable
{
    private bool m_bEnabled;
    private object m_form;

    protected abstract void HookEvents();
    protected abstract void UnhookEvents();

    protected object TargetWindow
    {
        get
        {
            return m_form;
        }
    }

    protected void Disable()
    {
        Module1.EnableFloatingWindowsHook(0);
        m_bEnabled = false;
    }

    protected void Enable()
    {
        // Calls the native hook only when it is off, whereas Disable calls it every time.
        if (!m_bEnabled)
        {
            Module1.EnableFloatingWindowsHook(1);
            m_bEnabled = true;
        }
    }

    public FloatingWindowsHook(object form)
    {
        // The hook is assumed on without a native call, so Enable does nothing until something
        // turns it off. TargetWindow is set before HookEvents because the derived override reads
        // it during base construction.
        m_bEnabled = true;
        m_form = form;
        HookEvents();
    }

    public void OnFormLoad(object sender, EventArgs e)
    {
        Module1.EnableFloatingWindowsHook(0);
        m_bEnabled = false;
    }

    public void OnFormClosed(object sender, EventArgs e)
    {
        Enable();
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            UnhookEvents();
            Enable();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

internal class FloatingWindowsHookWPF : FloatingWindowsHook
{
    protected override void HookEvents()
    {
        Window form = (Window)TargetWindow;
        form.SourceInitialized += this.OnFormLoad;
        Window form2 = (Window)TargetWindow;
        form2.Closed += this.OnFormClosed;
        GC.KeepAlive(this);
    }

    protected override void UnhookEvents()
    {
        Window form = (Window)TargetWindow;
        form.SourceInitialized -= this.OnFormLoad;
        Window form2 = (Window)TargetWindow;
        form2.Closed -= this.OnFormClosed;
        GC.KeepAlive(this);
    }

    public FloatingWindowsHookWPF(Window form) : base(form)
    {
    }
}
