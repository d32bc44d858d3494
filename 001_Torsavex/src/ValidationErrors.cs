/*
 * Holds ten static ValidationError slots and a Store method that passes an error to
 * cwycbbcq.gaeqycgm. The fields have no initializers, so each is null unless assigned. Because a
 * static constructor is declared, its call runs before any field is first read or Store is first
 * called.
 */
#pragma warning disable CS1591
#nullable disable
internal sealed class ValidationErrors
{
    public static ValidationError Result1;
    public static ValidationError Result2;
    public static ValidationError Result3;
    public static ValidationError Result4;
    public static ValidationError Result5;
    public static ValidationError Result6;
    public static ValidationError Result7;
    public static ValidationError Result8;
    public static ValidationError Result9;
    public static ValidationError Result10;

    public static void Store(ValidationError error)
    {
        object[] args = new object[] { error };
        cwycbbcq.gaeqycgm(8000969, null, null, args);
    }

    public ValidationErrors()
    {
    }

    static ValidationErrors()
    {
        cwycbbcq.gaeqycgm(8001429, null, null, null);
    }
}
