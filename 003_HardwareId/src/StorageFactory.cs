/*
 * Returns storage from the replaceable DefaultFactory, which is isolated storage by default, and
 * falls back to a LocalFolderStorage if that factory throws.
 */
using System;

internal static class StorageFactory
{
	public static cjfovxrv Create()
	{
		try
		{
			return StorageFactory.DefaultFactory();
		}
		catch (Exception)
		{
			return new LocalFolderStorage();
		}
	}

	internal static Func<cjfovxrv> DefaultFactory = new Func<cjfovxrv>(IsolatedFileStorage.Open);
}
