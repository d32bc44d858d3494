/*
 * A Report whose SendReport does nothing, so no data is recorded.
 */
namespace Torsavex.Licensing
{
    internal sealed class EmptyReport : Report
    {
        public EmptyReport(Context owner)
            : base(owner)
        { }

        public override void SendReport()
        { }
    }
}
