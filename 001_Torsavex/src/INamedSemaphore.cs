internal interface INamedSemaphore
{
	void Release();

	bool Wait(int millisecondsTimeout);
}
