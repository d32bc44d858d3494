using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torsavex.Licensing
{
    internal sealed partial class ExtensionSerializer : JsonConverter
    {
    }

    internal sealed partial class InfinityConverter : JsonConverter
    {
    }

    internal sealed partial class CustomSerializer : JsonConverter
    {
    }
}
