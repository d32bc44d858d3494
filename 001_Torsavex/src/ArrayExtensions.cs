/// <summary>
/// Extension that treats a null array and a zero-length array alike as empty.
/// </summary>
static class ArrayExtensions
{
    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        // Checking null first keeps the Length read from throwing on a null reference.
        if (array == null)
        {
            return true;
        }
        return array.Length == 0;
    }
}
