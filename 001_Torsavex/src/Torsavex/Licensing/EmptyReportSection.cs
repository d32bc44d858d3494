/*
 * Report section whose ugpalnma override does nothing, adding no entries.
 */
namespace Torsavex.Licensing
{
	internal sealed class EmptyReportSection : kubsflor
	{
		public EmptyReportSection(kubsflpv report)
			: base(report)
		{
		}

		public override void ugpalnma()
		{
		}
	}
}
