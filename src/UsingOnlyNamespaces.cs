// Namespaces that files name in using directives but take nothing from. A namespace exists only
// through a type declared in it, so each holds one internal placeholder.

namespace ElraVex.Desiger
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace ElraVex.VoiceFactory.Core
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace LanYou.Avatar
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Avatar
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Assets.ElraVex.WorkSpace
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Yoozoy
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvraNor.VMAction.Operation
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace EvraNor.VMAction.Control
{
    internal static class NamespacePlaceholder
    {
    }
}
