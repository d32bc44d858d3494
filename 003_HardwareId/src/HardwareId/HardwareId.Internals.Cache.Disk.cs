using Microsoft.Win32;

namespace HardwareId {
	/// <summary>
	/// Provides a cache provider that keeps the cache in a file.
	/// </summary>
	internal sealed class FileCacheProvider : CacheProviderBase {
		protected override CacheItemBase CreateCacheItem() {
			GeneratorOptions options = Owner.Options;
			return new CacheItem(string.Concat(ProtectedStrings.Get("", 59505), options != null ? options.ApplicationId : null));
		}
	}

	/// <summary>
	/// Provides a cache provider that keeps the cache in the registry.
	/// </summary>
	internal sealed class RegistryCacheProvider : CacheProviderBase {
		private RegistryKey _rootKey;
		private string _subKeyName;

		public RegistryKey RootKey {
			get {
				return _rootKey;
			}
		}

		public string SubKeyName {
			get {
				return _subKeyName;
			}
		}

		protected override CacheItemBase CreateCacheItem() {
			GeneratorOptions options = Owner.Options;
			return new RegistryCacheItem(string.Concat(ProtectedStrings.Get("", 61532), options != null ? options.ApplicationId : null)) {
				RootKey = RootKey,
				SubKeyName = SubKeyName
			};
		}
	}
}
