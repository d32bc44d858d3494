internal interface lmsfggze
{
	void ubfkwhdl();

	bool ubfkwhdm(int timeout);
}
