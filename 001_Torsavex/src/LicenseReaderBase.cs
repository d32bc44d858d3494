/// <summary>
/// Creates the source that license reading starts from.
/// </summary>
internal interface LicenseReaderBase
{
    LicenseReadResult CreateSource();
}
