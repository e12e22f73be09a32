// Stand-in for the Subs2Unity plug-in: the scripts only import its namespace, which needs a type to be visible.
namespace Subs2Unity
{
    internal static class Subs2UnityNamespace
    {
    }
}
