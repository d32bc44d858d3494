/// <summary>
/// Creates an ILicenseStore through its single CreateStore method, so the caller never names a
/// concrete store type.
/// </summary>
internal interface ILicenseStoreFactory
{
	ILicenseStore CreateStore();
}
