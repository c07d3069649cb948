using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// How the host registers and runs a command: Modal (no flag) runs only when no other command
    /// is active, Transparent may run inside another command, Session runs in the application
    /// context, and Defun marks a lisp function.
    /// </summary>
    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
        Transparent = 1,
        Defun = 2048,
        Session = 2097152,
    }
}
