// Stand-in for the Spine runtime's namespaces (only `using` lines name them; no Spine type is used).
namespace Spine
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Spine.Unity
{
    internal static class NamespacePlaceholder
    {
    }
}
