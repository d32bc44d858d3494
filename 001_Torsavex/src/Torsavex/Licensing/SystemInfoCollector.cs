/*
 * Fills Node with one entry holding the nodes returned by a management query over seven properties
 * of one class.
 */
namespace Torsavex.Licensing
{
    internal sealed class SystemInfoCollector : EnvironmentCollector
    {
        // Methods
        public SystemInfoCollector(ReportNode node)
            : base(node)
        {
        }

        public override void Collect()
        {
            string[] properties = new string[] { "2", "2", "2", "2", "2", "2", "2" };
            this.Node.SetEntry("2", this.QueryObjects(properties, "2"));
        }
    }
}
