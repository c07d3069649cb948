/*
 * A deferred event connection that keeps a raw pointer to a native publish reactor.
 */
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Publishing
{
    internal class PublishEventConnection : DeferredEventConnection
    {
        private unsafe MgPublishReactor* m_pPublishReactor;
    }
}
