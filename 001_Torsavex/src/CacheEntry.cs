/// <summary>
/// A sealed concrete entry whose constructor passes size and options unchanged to CacheEntryBase.
/// </summary>
internal sealed class CacheEntry : CacheEntryBase
{
	public CacheEntry(int size, CacheOptions options) : base(size, options)
	{
	}
}
