namespace Torsavex.Licensing
{
    internal sealed class SilentReport : Report
    {
        public SilentReport(Context owner)
            : base(owner)
        { }

        public override void SendReport()
        { }
    }
}
