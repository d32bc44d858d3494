/*
 * Report section that puts the platform, version and service pack from Environment.OSVersion, plus
 * whether the OS is 64-bit, into one nested kubsflpv added under a single key.
 */
using System;

namespace Torsavex.Licensing
{
	internal sealed class OperatingSystemSection : kubsflor
	{
		public OperatingSystemSection(kubsflpv report)
			: base(report)
		{
		}

		public override void ugpalnma()
		{
			try
			{
				OperatingSystem operatingSystem = Environment.OSVersion;
				if (operatingSystem == null)
				{
					return;
				}
				kubsflpv osReport = new kubsflpv();
				osReport.xnquphlg(kubsflzz.faodgjsb("", 60936), (object)operatingSystem.Platform);
				osReport.xnquphlg(kubsflzz.faodgjsb("", 60664), operatingSystem.Version);
				osReport.xnquphlg(kubsflzz.faodgjsb("", 61877), operatingSystem.ServicePack);
				osReport.xnquphlg(kubsflzz.faodgjsb("", 60482), (object)Environment.Is64BitOperatingSystem);
				yqwkarwp.xnquphlg(kubsflzz.faodgjsb("", 61119), osReport);
			}
			catch (Exception ex)
			{
				dupgpkju(ex);
			}
		}
	}
}
