/// <summary>
/// qqdebwdh's wamrrois builds and returns a fresh qqdebwdg on every call.
/// </summary>
internal sealed class qqdebwdh : qqdebwan<qqdebwdf>, qqdebwam
{
    public qqdebwao wamrrois()
    {
        return new qqdebwdg();
    }
}
