/*
 * Wrapper type holding one private flag, hasChanged, which starts false.
 */
namespace Torsavex.Licensing
{
    internal sealed class LicenseSerializationWrapper
    {
        private bool hasChanged;
    }
}
