/*
 * An interface with two members: oamxgorp, which takes a string, and okyihrfg, which maps an
 * XmlLicense to an ILicenseSerializable. xigutlxt requires an implementation in its constructor.
 */
using Torsavex.Licensing;

internal interface xigutlxs
{
    void oamxgorp(string text);

    ILicenseSerializable okyihrfg(XmlLicense license);
}
