using System.IO;

internal interface iovmoqtr
{
	bool wtgaxxnq(string name);

	void wtgaxxnr(string name);

	Stream wtgaxxns(string name, FileMode mode, FileAccess access, FileShare share);
}
