namespace Torsavex.Licensing
{
    /// <summary>
    /// Reads and writes an object's licence form (an XmlReader/XmlWriter or a binary reader/writer).
    /// </summary>
    internal interface ILicenseSerializable
    {
        void Read(object reader);

        void Write(object writer);
    }
}
