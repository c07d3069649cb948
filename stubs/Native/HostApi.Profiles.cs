// Stand-in: the host application's native API for the user registry, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static int acRegCloseKey(HKEY__* key)
    {
        throw new NotImplementedException();
    }
}
