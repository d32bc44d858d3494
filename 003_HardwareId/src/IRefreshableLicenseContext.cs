/// <summary>
/// A license context that can be refreshed and reports its Location and whether it is read-only.
/// </summary>
internal interface IRefreshableLicenseContext : ILicenseContext, cjfovxks
{
	void Refresh();

	string Location { get; }

	bool IsReadOnly { get; }
}
