/*
 * Report section that adds total physical memory and current memory usage from the registered
 * ISystemInformation service, and adds nothing when that service is unavailable.
 */
namespace Torsavex.Licensing
{
	internal sealed class MemoryInfoSection : kubsflor
	{
		public MemoryInfoSection(kubsflpv report)
			: base(report)
		{
		}

		public override void ugpalnma()
		{
			ISystemInformation systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
			if (systemInformation == null)
			{
				return;
			}
			yqwkarwp.xnquphlg(kubsflzz.faodgjsb("", 59086), (object)systemInformation.TotalPhysicalMemory);
			yqwkarwp.xnquphlg(kubsflzz.faodgjsb("", 61226), (object)systemInformation.CurrentMemoryUsage);
		}
	}
}
