/// <summary>
/// Writes trace output at a given level from any number of argument objects.
/// </summary>
internal interface ITraceWriter
{
	void Write(cjfovxke level, params object[] args);
}
