// The host's part and no more: start the stand-in host on stdin/stdout with this layer loaded,
// open the drawing named on the command line (or a new one), run the typed command lines until
// the input ends or QUIT is typed, then unload the layer.
using System;
using HostStandIn;

internal static class Program
{
    private static int Main(string[] args)
    {
        Host.Start(Console.In, Console.Out, args.Length > 0 ? args[0] : null);
        Host.Run();
        Host.Stop();
        return 0;
    }
}
