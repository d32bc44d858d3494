/// <summary>
/// Builds one shared ErrorDescriptor for each listed kind when the type is first used and exposes
/// them as static fields.
/// </summary>
internal sealed class ErrorDescriptors
{
    public static ErrorDescriptor Error1;
    public static ErrorDescriptor Error2;
    public static ErrorDescriptor Error3;
    public static ErrorDescriptor Error4;
    public static ErrorDescriptor Error6;
    public static ErrorDescriptor Error8;
    public static ErrorDescriptor Error9;
    public static ErrorDescriptor Error10;
    public static ErrorDescriptor Error12;
    public static ErrorDescriptor Error13;

    public ErrorDescriptors()
    {
    }

    static ErrorDescriptors()
    {
        // Error1 has no case in GetErrorCode, so it yields code 0, while Error13 yields code 1 and
        // Error12 yields code 7.
        Error1 = new ErrorDescriptor(1);
        Error2 = new ErrorDescriptor(2);
        Error3 = new ErrorDescriptor(3);
        Error4 = new ErrorDescriptor(4);
        Error6 = new ErrorDescriptor(6);
        Error8 = new ErrorDescriptor(8);
        Error9 = new ErrorDescriptor(9);
        Error10 = new ErrorDescriptor(10);
        Error12 = new ErrorDescriptor(12);
        Error13 = new ErrorDescriptor(13);
    }
}
