// Stand-in for UnityEngine.Assertions: the file that imports it calls no assertion; the class keeps the namespace.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
