/*
 * Chooses file storage, trying CreateDefault first and falling back to DirectoryStorage on any
 * exception.
 */
using System;

internal static class StorageFactory
{
	public static IFileStorage Create()
	{
		try
		{
			return CreateDefault();
		}
		catch (Exception)
		{
			return new DirectoryStorage();
		}
	}

	/// <summary>
	/// Assignable within the assembly, so what Create tries first can be swapped.
	/// </summary>
	internal static Func<IFileStorage> CreateDefault = IsolatedFileStorage.Create;
}
