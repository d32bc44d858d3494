/*
 * Extension test that treats a null or zero-length array as empty.
 */
namespace Torsavex.Licensing
{
  namespace Internal
  {
    internal static class Helpers
    {
      public static bool IsNullOrEmpty<T>(this T[] array)
      {
        return array == null || array.Length == 0;
      }
    }
  }
}
