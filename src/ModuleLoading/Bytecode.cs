using System.Runtime.CompilerServices;

namespace ModuleLoading
{
}
