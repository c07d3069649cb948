// Stand-in: the host application's native API for selection sets, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static bool acedSSResourceTooLow()
    {
        throw new NotImplementedException();
    }
    internal static void ddo(AcEdSSGetFilter* filter)
    {
        throw new NotImplementedException();
    }
}
