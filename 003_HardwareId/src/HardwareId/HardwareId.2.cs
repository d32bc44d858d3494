using System;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace HardwareId {
	/// <summary>
	/// Run-time async cached hardware id generator.
	/// </summary>
	internal sealed class Generator : HardwareIdGenerator {
		/// <summary>
		/// Invoked when the options are latched.
		/// </summary>
		private static Action<GeneratorOptions> OnOptionsChanged;

		/// <summary>
		/// Semaphore slim to prevent concurrent generation operations.
		/// </summary>
		private readonly SemaphoreSlim _semaphoreSlim;

		/// <summary>
		/// Watches the expiry of the cached item.
		/// </summary>
		private CacheMonitor _cacheMonitor;

		/// <summary>
		/// Client doing the generation, created on first use.
		/// </summary>
		private HardwareIdClient _client;

		private EventHandler<StatusChangedEventArgs> _statusChanged;
		private EventHandler<NotificationEventArgs> _notified;
		private EventHandler<RequestedEventArgs> _requested;
		private EventHandler<RequestFailedEventArgs> _requestFailed;
		private EventHandler<ReleasedEventArgs> _released;
		private EventHandler<ReleaseFailedEventArgs> _releaseFailed;
		private EventHandler<RegisteredEventArgs> _registered;
		private EventHandler<RegistrationFailedEventArgs> _registrationFailed;
		private EventHandler<UnregisteredEventArgs> _unregistered;
		private EventHandler<UnregistrationFailedEventArgs> _unregistrationFailed;
		private EventHandler<GeneratedEventArgs> _generated;
		private EventHandler<GenerationFailedEventArgs> _generationFailed;

		/// <summary>
		/// <inheritdoc cref="HardwareIdGenerator.Options"/>
		/// </summary>
		public new GeneratorOptions Options => (GeneratorOptions)base.Options;

		/// <summary>
		/// Creates a new instance of the <see cref="Generator"/> class.
		/// </summary>
		public Generator() {
			_semaphoreSlim = new SemaphoreSlim(1);
			_cacheMonitor = new CacheMonitor(this);
		}

		/// <inheritdoc cref="HardwareIdGenerator.Dispose(bool)"/>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				_semaphoreSlim.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <inheritdoc cref="HardwareIdGenerator.ConstructOptions()"/>
		protected override HardwareIdGeneratorOptions ConstructOptions() => new GeneratorOptions();

		/// <inheritdoc cref="HardwareIdGenerator.LatchOptions(HardwareIdGeneratorOptions)"/>
		protected override void LatchOptions(HardwareIdGeneratorOptions options) {
			if (OnOptionsChanged != null) {
				OnOptionsChanged((GeneratorOptions)options);
			}
		}

		/// <summary>
		/// Gets the client, creating it on first use.
		/// </summary>
		/// <returns>The client.</returns>
		internal HardwareIdClient GetClient() {
			if (_client == null) {
				if (Options.ConfigureHttp != null) {
					_client = new HttpHardwareIdClient(this);
				} else {
					throw new NotSupportedException("A cache provider hasn't been specified.");
				}
			}
			return _client;
		}

		/// <summary>
		/// Gets hardwareId asynchronously, ensuring thread-safety.
		/// </summary>
		/// <param name="key">Key under which to cache.</param>
		/// <param name="type">Data structure type to serialize into.</param>
		/// <param name="argument">Object to pass to key generators.</param>
		/// <param name="cancellationToken">Used to cancel operations.</param>
		/// <returns>Hardware id asynchronously.</returns>
		public async Task<HardwareIdResult> GenerateAsync(string key, Type type = null, object argument = null, CancellationToken cancellationToken = default) {
			if (key == null) {
				throw new ArgumentNullException(nameof(key));
			}

			await _semaphoreSlim.WaitAsync();
			try {
				return await GetClient().GenerateAsync(key, type, argument, cancellationToken);
			} finally {
				_semaphoreSlim.Release();
			}
		}

		/// <summary>
		/// Generates the hardware id for the given key with the configured keys.
		/// </summary>
		protected internal Task<HardwareId> GenerateImplementationAsync(string softKey, string hardKey, Type type, object argument, CancellationToken cancellationToken) {
			HardwareIdCore                      hardwareIdGenerator    = HardwareIdCore.GetInstance(hardKey);
			GeneratorOptions commonOptions = Options;
			
			hardwareIdGenerator.MasterPublicKey      = commonOptions.MasterPublicKey;
			hardwareIdGenerator.SlaveSecretPredicate = commonOptions.SlaveSecretPredicate;
			return Task.FromResult(hardwareIdGenerator.Generate(hardKey, Aes256Cbc.DefaultKey, type, argument));
		}

		/// <summary>
		/// Caches a requested item, restarts the expiry monitor and raises the requested event.
		/// </summary>
		/// <param name="key">Key under which it's saved.</param>
		/// <param name="response">The response to cache.</param>
		internal void OnRequested(string key, RequestResponse response) {
			var data = new CacheItem(GetCacheItemName(key));
			TimeSpan timeToExpiry = response.Validity.ToTimeSpan();
			data.Key = key;
			data.Data = response.Data;
			data.TimeToExpiry = timeToExpiry;
			data.Save();

			_cacheMonitor.Stop();
			_cacheMonitor.TimeToExpiry = timeToExpiry;
			_cacheMonitor.Key = key;
			_cacheMonitor.Start();

			_requested?.Invoke(this, new RequestedEventArgs(key, response));
		}

		/// <summary>
		/// Raises the request failed event.
		/// </summary>
		/// <param name="key">Key being requested.</param>
		/// <param name="exception">Exception which occurred.</param>
		internal void OnRequestFailed(string key, Exception exception) {
			_requestFailed?.Invoke(this, new RequestFailedEventArgs(key, exception));
		}

		/// <summary>
		/// Stops the expiry monitor and loads the cached item to release.
		/// </summary>
		/// <param name="key">Key being released.</param>
		/// <returns>The cached item.</returns>
		internal CacheItem BeginRelease(string key) {
			_cacheMonitor.Stop();
			return LoadCacheItem(key);
		}

		/// <summary>
		/// Deletes the released item and raises the released event.
		/// </summary>
		/// <param name="key">Key being released.</param>
		/// <param name="item">The cached item.</param>
		/// <param name="response">The release response.</param>
		internal void OnReleased(string key, CacheItem item, ReleaseResponse response) {
			item.Delete();
			_released?.Invoke(this, new ReleasedEventArgs(key, response));
		}

		/// <summary>
		/// Raises the release failed event.
		/// </summary>
		/// <param name="key">Key being released.</param>
		/// <param name="item">The cached item.</param>
		/// <param name="exception">Exception which occurred.</param>
		internal void OnReleaseFailed(string key, CacheItem item, Exception exception) {
			_releaseFailed?.Invoke(this, new ReleaseFailedEventArgs(key, exception));
		}

		/// <summary>
		/// Loads the cached item to refresh.
		/// </summary>
		/// <param name="key">Key being refreshed.</param>
		/// <returns>The cached item.</returns>
		internal CacheItem BeginRefresh(string key) {
			return LoadCacheItem(key);
		}

		/// <summary>
		/// Updates the expiry of the cached item and saves it.
		/// </summary>
		/// <param name="item">The cached item.</param>
		/// <param name="response">The refresh response.</param>
		internal void OnRefreshed(CacheItem item, RefreshResponse response) {
			if (response.ExpiresAt != null) {
				item.TimeToExpiry = response.ExpiresAt.ToDateTime() - DateTime.UtcNow;
			}
			item.Save();
		}

		/// <summary>
		/// Raises the status changed event.
		/// </summary>
		/// <param name="status">The new status.</param>
		internal void OnStatusChanged(ClientStatus status) {
			var args = new StatusChangedEventArgs(status);
			_statusChanged?.Invoke(this, args);
		}

		/// <summary>
		/// Raises the notified event.
		/// </summary>
		/// <param name="notification">The notification.</param>
		internal void OnNotified(object notification) {
			var args = new NotificationEventArgs(notification);
			_notified?.Invoke(this, args);
		}

		/// <summary>
		/// Caches a registered item and raises the registered event.
		/// </summary>
		/// <param name="key">Key being registered.</param>
		/// <param name="response">The registration response.</param>
		internal void OnRegistered(string key, RegistrationResponse response) {
			var data = new CacheItem(GetCacheItemName(key));
			data.Key = key;
			data.Data = response.Data;
			if (response.ExpiresAt != null) {
				data.TimeToExpiry = response.ExpiresAt.ToDateTime() - DateTime.UtcNow;
			}
			data.Save();

			_registered?.Invoke(this, new RegisteredEventArgs(key, response));
		}

		/// <summary>
		/// Raises the registration failed event.
		/// </summary>
		/// <param name="key">Key being registered.</param>
		/// <param name="exception">Exception which occurred.</param>
		/// <returns>The raised event arguments.</returns>
		internal RegistrationFailedEventArgs OnRegistrationFailed(string key, Exception exception) {
			var args = new RegistrationFailedEventArgs(key, exception);
			
			_registrationFailed?.Invoke(this, args);

			return args;
		}

		/// <summary>
		/// Deletes the cached item and raises the unregistered event.
		/// </summary>
		/// <param name="key">Key being unregistered.</param>
		/// <param name="response">The unregistration response.</param>
		internal void OnUnregistered(string key, UnregistrationResponse response) {
			DeleteCacheItem(key);
			_unregistered?.Invoke(this, new UnregisteredEventArgs(key, response));
		}

		/// <summary>
		/// Raises the unregistration failed event.
		/// </summary>
		/// <param name="key">Key being unregistered.</param>
		/// <param name="exception">Exception which occurred.</param>
		internal void OnUnregistrationFailed(string key, Exception exception) {
			_unregistrationFailed?.Invoke(this, new UnregistrationFailedEventArgs(key, exception));
		}

		/// <summary>
		/// Raises the generated event.
		/// </summary>
		/// <param name="key">Key generated for.</param>
		/// <param name="response">The generation response.</param>
		/// <param name="result">The generated hardware id.</param>
		internal void OnGenerated(string key, GenerationResponse response, HardwareId result) {
			_generated?.Invoke(this, new GeneratedEventArgs(key, response, result));
		}

		/// <summary>
		/// Raises the generation failed event.
		/// </summary>
		/// <param name="key">Key generated for.</param>
		/// <param name="exception">Exception which occurred.</param>
		internal void OnGenerationFailed(string key, Exception exception) {
			_generationFailed?.Invoke(this, new GenerationFailedEventArgs(key, exception));
		}

		/// <summary>
		/// Gets the name of the cache item for a key.
		/// </summary>
		private string GetCacheItemName(string key) {
			GeneratorOptions options = Options;
			return string.Format(ProtectedStrings.Get("", 61176), key.Replace(ProtectedStrings.Get("", 62623), ""), options.ApplicationId, options.Salt);
		}

		/// <summary>
		/// Loads the cache item for a key; it has to exist.
		/// </summary>
		private CacheItem LoadCacheItem(string key) {
			var item = new CacheItem(GetCacheItemName(key));
			if (!item.Exists()) {
				throw new InvalidOperationException(ProtectedStrings.Get("", 58210));
			}
			item.Load();
			return item;
		}

		/// <summary>
		/// Deletes the cache item for a key if it belongs to that key; errors are ignored.
		/// </summary>
		private void DeleteCacheItem(string key) {
			try {
				var item = new CacheItem(GetCacheItemName(key));
				item.Load();
				if (item.Key == key) {
					item.Delete();
				}
			} catch (Exception) {
			}
		}
	}

	/// <summary>
	/// Options of the <see cref="Generator"/>.
	/// </summary>
	internal sealed class GeneratorOptions : HardwareIdGeneratorOptions {
		private MasterKey _masterPublicKey;
		private SecretPredicate _slaveSecretPredicate;

		public MasterKey MasterPublicKey {
			get {
				return _masterPublicKey;
			}
		}

		public SecretPredicate SlaveSecretPredicate {
			get {
				return _slaveSecretPredicate;
			}
		}

		public GeneratorOptions() {
		}
	}

	/// <summary>
	/// Generator working with <see cref="LocalGeneratorOptions"/>.
	/// </summary>
	internal sealed class LocalGenerator : HardwareIdGenerator {
		/// <summary>
		/// Invoked when the options are latched.
		/// </summary>
		private static Action<LocalGeneratorOptions> OnOptionsChanged;

		/// <summary>
		/// Semaphore slim to prevent concurrent generation operations.
		/// </summary>
		private readonly SemaphoreSlim _semaphoreSlim;

		public LocalGenerator() {
			_semaphoreSlim = new SemaphoreSlim(1);
		}

		/// <inheritdoc cref="HardwareIdGenerator.Dispose(bool)"/>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				_semaphoreSlim.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <inheritdoc cref="HardwareIdGenerator.ConstructOptions()"/>
		protected override HardwareIdGeneratorOptions ConstructOptions() => new LocalGeneratorOptions();

		/// <inheritdoc cref="HardwareIdGenerator.LatchOptions(HardwareIdGeneratorOptions)"/>
		protected override void LatchOptions(HardwareIdGeneratorOptions options) {
			if (OnOptionsChanged != null) {
				OnOptionsChanged((LocalGeneratorOptions)options);
			}
		}
	}

	/// <summary>
	/// Options of the <see cref="LocalGenerator"/>.
	/// </summary>
	internal sealed class LocalGeneratorOptions : HardwareIdGeneratorOptions {
		private ComponentSet _components;
		private IdFormat _format;

		public ComponentSet Components {
			set {
				_components = value;
			}
		}

		public IdFormat Format {
			set {
				_format = value;
			}
		}

		public LocalGeneratorOptions() {
			Components = new ComponentSet();
			Format = new IdFormat();
		}
	}

	/// <summary>
	/// Base of the hardware id generators.
	/// </summary>
	internal abstract class HardwareIdGenerator : IDisposable {
		protected HardwareIdGeneratorOptions _options;
		private bool _disposed;

		/// <summary>
		/// Creates the options of this generator.
		/// </summary>
		protected abstract HardwareIdGeneratorOptions ConstructOptions();

		/// <summary>
		/// Gets the options, filling in the missing values.
		/// </summary>
		public virtual HardwareIdGeneratorOptions Options {
			get {
				EnsureOptions();
				return _options;
			}
		}

		protected virtual void Dispose(bool disposing) {
			if (!_disposed) {
				_disposed = true;
			}
		}

		~HardwareIdGenerator() {
			Dispose(false);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Creates the options if needed and fills in the missing values.
		/// </summary>
		protected void EnsureOptions() {
			if (_options == null) {
				_options = ConstructOptions();
			}
			if (_options.Key == null) {
				LatchOptions(_options);
			}
			if (_options.Salt == null) {
				_options.Salt = RandomStringGenerator.GetInstance().Generate(5);
			}
			if (_options.MachineName == null) {
				_options.MachineName = Environment.MachineName;
			}
			if (_options.ApplicationId == null) {
				_options.ApplicationId = ComputeApplicationId();
			}
		}

		/// <summary>
		/// Computes the application id from the machine name and the entry assembly's name.
		/// </summary>
		protected virtual string ComputeApplicationId() {
			string assemblyName = Assembly.GetEntryAssembly().GetName().Name;
			return Hashing.Compute(_options.MachineName + ProtectedStrings.Get("", 63365) + assemblyName).ToString(ProtectedStrings.Get("", 61755));
		}

		/// <summary>
		/// Applies the configured options.
		/// </summary>
		protected virtual void LatchOptions(HardwareIdGeneratorOptions options) {
		}

		protected HardwareIdGenerator() {
		}
	}

	/// <summary>
	/// HTTP settings of the client.
	/// </summary>
	internal sealed class HttpClientOptions {
		private HttpClientHandler _handler;
		private TimeSpan? _timeout;

		public HttpClientHandler Handler {
			get {
				return _handler;
			}
		}

		public TimeSpan? Timeout {
			get {
				return _timeout;
			}
		}

		public HttpClientOptions() {
		}
	}

	/// <summary>
	/// Options shared by all generators.
	/// </summary>
	internal class HardwareIdGeneratorOptions {
		private string _key;
		private string _applicationId;
		private string _machineName;
		private string _salt;
		internal Action<HttpClientOptions> ConfigureHttp;

		public string Key {
			get {
				return _key;
			}
		}

		public string ApplicationId {
			get {
				return _applicationId;
			}
			set {
				_applicationId = value;
			}
		}

		public string MachineName {
			get {
				return _machineName;
			}
			set {
				_machineName = value;
			}
		}

		public string Salt {
			get {
				return _salt;
			}
			set {
				_salt = value;
			}
		}

		public HardwareIdGeneratorOptions() {
		}
	}

	/// <summary>
	/// Arguments of the notified event.
	/// </summary>
	internal sealed class NotificationEventArgs : EventArgs {
		private readonly object _notification;

		public NotificationEventArgs(object notification) {
			if (notification == null) {
				throw new ArgumentNullException(ProtectedStrings.Get("", 58701));
			}
			_notification = notification;
		}
	}
}
