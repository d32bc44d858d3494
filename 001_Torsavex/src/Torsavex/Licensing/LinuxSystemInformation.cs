/*
 * Declares storage for value pairs, serial numbers, features and display properties behind
 * ISystemInformation.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
  internal sealed partial class LinuxSystemInformation : ISystemInformation
  {
    private Dictionary<string, string> values;
    private string[] serialNumbers;
    private string[] features;
    private Dictionary<string, object> displayProperties;
  }
}
