/*
 * Follows the same flow as AlternateLicenseReader but with an xcjfowgi reader. Context and
 * Settings are passed in, and Client is used directly when no xcjfowea is found. Otherwise Client
 * is wrapped in an xcjfowei, and the xcjfowea is told of the returned license or the failure
 * before the exception is rethrown.
 */
using System;
namespace HardwareIdSdk
{
	internal sealed class StandardLicenseReader : LicenseReader
	{
		public override xcjfowbz ReadLicense(string name, xcjfowcg context, Type type, object instance)
		{
			xcjfowgi fileReader = new xcjfowgi();
			fileReader.jnawmixb = context;
			fileReader.jnawmixa = Settings;
			xcjfowea hardwareLibrary;
			if ((hardwareLibrary = (xcjfowea)xcjfowcz.qtebpicz.vpuxkyng(typeof(xcjfowea))) == null)
			{
				fileReader.jnawmiwz = Client;
				return fileReader.boqeaxob(name, type, instance);
			}
			return ReadWithLibrary(fileReader, hardwareLibrary, name, type, instance);
		}
		private xcjfowbz ReadWithLibrary(xcjfowgi reader, xcjfowea library, string name, Type type, object instance)
		{
			xcjfowei requestHandler = new xcjfowei(Client);
			reader.jnawmiwz = requestHandler;
			try
			{
				xcjfowbz licenseInfo = reader.boqeaxob(name, type, instance);
				if (licenseInfo != null)
				{
					library.ytressbg(licenseInfo, requestHandler.gvdeicdz);
				}
				return licenseInfo;
			}
			catch (Exception exception)
			{
				// Null when no license was attached to the exception's Data.
				xcjfowbz licenseInfo = LicenseExceptionData.GetLicense(exception);
				library.ytressbh(exception, licenseInfo, requestHandler.gvdeicdz);
				throw;
			}
		}
	}
}
