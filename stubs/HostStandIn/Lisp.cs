// Stand-in host: evaluation of a lisp expression typed at the command line.
using System;

namespace HostStandIn
{
    public static partial class Host
    {
        private static void EvaluateLisp(string line)
        {
            throw new NotImplementedException();
        }
    }
}
