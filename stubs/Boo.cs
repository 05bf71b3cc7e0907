// Stand-in for the UnityScript runtime's helper (Boo.Lang.Runtime.RuntimeServices) that converted
// scripts use for `+` on untyped values: string concatenation when either side is a string, else number addition.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object op_Addition(object a, object b)
        {
            if (a is string || b is string) return string.Concat(a, b);
            if (a is int && b is int) return (int)a + (int)b;
            return System.Convert.ToDouble(a) + System.Convert.ToDouble(b);
        }
    }
}
namespace Boo.Lang { }
