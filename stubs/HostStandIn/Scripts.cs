// Stand-in host: the script bridge. Script callbacks the layer registered are called by entry
// point with the call's arguments as one JSON string; the host prints what they return. The
// built-in JSCALL is the plainest way for a script call to reach it from the command line.
using System;
using System.Collections.Generic;

namespace HostStandIn
{
    public static unsafe partial class Host
    {
        private static readonly Dictionary<string, IntPtr> s_scriptCallbacks = new Dictionary<string, IntPtr>();
        private static readonly bool s_scriptBuiltIn = RegisterBuiltIn("JSCALL", CallScript);

        internal static void RegisterScriptCallback(string entryPoint, IntPtr handler)
        {
            s_scriptCallbacks[entryPoint] = handler;
        }

        /// <summary>JSCALL entryPoint [json]: calls the callback and prints its result.</summary>
        private static void CallScript(string argument)
        {
            string[] parts = (argument ?? "").Split(new[] { ' ' }, 2);
            if (!s_scriptCallbacks.TryGetValue(parts[0], out IntPtr handler))
            {
                s_output.WriteLine("Unknown script callback \"" + parts[0] + "\".");
                return;
            }
            try
            {
                object result = Module1.GetJavascriptInvokeHandler((JavascriptHandleRef*)handler)(parts.Length > 1 ? parts[1] : "");
                s_output.WriteLine(result ?? "null");
            }
            catch (Exception e)
            {
                s_output.WriteLine("Script call " + parts[0] + " failed: " + e.Message);
            }
        }
    }
}
