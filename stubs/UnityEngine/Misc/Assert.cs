// Stands in for the engine's UnityEngine.Assertions namespace; src/ imports it but calls none of its members.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
