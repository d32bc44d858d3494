namespace Torsavex.Licensing.Format {
    internal sealed class Lifetime {
    }
}
