using System.IO;

internal interface IFileStorage
{
	bool FileExists(string name);

	void DeleteFile(string name);

	Stream OpenFile(string name, FileMode mode, FileAccess access, FileShare share);
}
