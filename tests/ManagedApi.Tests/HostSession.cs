using System;
using System.IO;
using HostStandIn;

namespace ManagedApi.Tests
{
    /// <summary>
    /// Runs the stand-in host the way the program joins itself: the host starts on a scripted
    /// input, loads the layer, opens the drawing (written to a temporary file from the given
    /// text) and NETLOADs this test assembly, whose command classes are the plug-in.
    /// </summary>
    internal sealed class HostSession : IDisposable
    {
        private readonly StringWriter m_output = new StringWriter();
        private readonly string m_drawingFile;

        public HostSession(string script = "", string drawing = null)
        {
            if (drawing != null)
            {
                m_drawingFile = Path.Combine(Path.GetTempPath(), "drawing-" + Guid.NewGuid().ToString("N") + ".txt");
                File.WriteAllText(m_drawingFile, drawing);
            }
            Host.Start(new StringReader(script), m_output, m_drawingFile);
            Host.Execute("NETLOAD " + typeof(HostSession).Assembly.Location);
        }

        public string Output => m_output.ToString();

        /// <summary>Runs the rest of the script and returns the whole transcript.</summary>
        public string Run()
        {
            Host.Run();
            return Output;
        }

        public void Dispose()
        {
            Host.Stop();
            if (m_drawingFile != null)
            {
                File.Delete(m_drawingFile);
            }
        }
    }
}
