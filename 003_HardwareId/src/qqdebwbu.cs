/*
 * Holds six settable strings describing a drive and its namespace, with no logic of its own.
 */
using System.Management;

internal sealed class qqdebwbu
{
    // Fields
    private string _namespace;
    private string _model;
    private string _manufacturer;
    private string _name;
    private string _fileSystem;
    private string _size;

    // Properties
    public string Namespace { get => _namespace; set => _namespace=value; }
    public string Model { get => _model; set => _model = value; }
    public string Manufacturer { get => _manufacturer; set => _manufacturer = value; }
    public string Name { get => _name; set => _name = value; }
    public string FileSystem { get => _fileSystem; set => _fileSystem = value; }
    public string Size { get => _size; set => _size = value; }
}
