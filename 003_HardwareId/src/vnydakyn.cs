using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Provides data for an event that carries an arbitrary object.
/// </summary>
internal sealed class vnydakvx : EventArgs
{
	/// <summary>
	/// The object that caused the event.
	/// </summary>
	readonly object _value;

	/// <summary>
	/// Creates a new instance of the <see cref="vnydakvx"/> class
	/// from the specified event object.
	/// </summary>
	/// <param name="value">
	/// The event object to create the <see cref="vnydakvx"/> from.
	/// </param>
	/// <exception cref="ArgumentNullException">
	/// <paramref name="value"/> is <see langword="null"/>.
	/// </exception>
	public vnydakvx(object value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 61081));
		}
		this._value = value;
	}
}

/// <summary>
/// Updates the settings at regular intervals.
/// </summary>
internal sealed class vnydakvy
{
	/// <summary>
	/// The registration whose settings are updated.
	/// </summary>
	readonly vnydakvo _registration;

	/// <summary>
	/// The timer that triggers the next update.
	/// </summary>
	Timer _schedulingTimer;

	string _scheme;

	TimeSpan _interval;

	public string acpfxtpd
	{
		get
		{
			return this._scheme;
		}
		set
		{
			this._scheme = value;
		}
	}

	public TimeSpan acpfxtpe
	{
		get
		{
			return this._interval;
		}
		set
		{
			this._interval = value;
		}
	}

	/// <summary>
	/// Synchronizes concurrent actions.
	/// </summary>
	readonly SemaphoreSlim _actionSlim = new SemaphoreSlim(1, 1);

	/// <summary>
	/// Creates a new instance of the <see cref="vnydakvy"/> class
	/// for the specified registration.
	/// </summary>
	/// <param name="registration">
	/// The registration whose settings are updated at regular intervals.
	/// </param>
	/// <exception cref="ArgumentNullException">
	/// <paramref name="registration"/> is <see langword="null"/>.
	/// </exception>
	public vnydakvy(vnydakvo registration)
	{
		if (registration == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 61963));
		}
		this._registration = registration;
	}

	/// <summary>
	/// Starts the scheduled updates.
	/// </summary>
	public void ssbeqfln()
	{
		ScheduleUpdate(this.acpfxtpe, true);
	}

	/// <summary>
	/// Stops the scheduled updates.
	/// </summary>
	public void ssbeqflo()
	{
		_actionSlim.Wait();
		try
		{
			if (this._schedulingTimer == null)
			{
				return;
			}
			this._schedulingTimer.Dispose();
			this._schedulingTimer = null;
		}
		finally
		{
			_actionSlim.Release();
		}
	}

	/// <summary>
	/// Schedules the next update after two thirds of the specified delay.
	/// </summary>
	/// <param name="delay">
	/// The specified delay.
	/// </param>
	/// <param name="create">
	/// <see langword="true"/>, to create the timer when none exists;
	/// otherwise, <see langword="false"/>, to only reschedule an existing timer.
	/// </param>
	void ScheduleUpdate(TimeSpan delay, bool create)
	{
		double rawThreshold = delay.TotalMilliseconds;
		if (rawThreshold < 0.0)
		{
			return;
		}
		int threshold = (int)Math.Ceiling(2.0 * rawThreshold / 3.0);
		_actionSlim.Wait();
		try
		{
			if (this._schedulingTimer == null)
			{
				if (create)
				{
					this._schedulingTimer = new Timer(OnTimerElapsed, null, threshold, threshold);
				}
			}
			else
			{
				this._schedulingTimer.Change(threshold, threshold);
			}
		}
		finally
		{
			_actionSlim.Release();
		}
	}

	/// <summary>
	/// Updates the settings.
	/// </summary>
	async Task UpdateAsync(object state)
	{
		try
		{
			await _actionSlim.WaitAsync();
			try
			{
				if (this._schedulingTimer == null)
				{
					return;
				}
			}
			finally
			{
				_actionSlim.Release();
			}
			// Download the settings from the server.
			vnydakwt obtained = await
				this._registration.bmhipxae().ylqmkoaz(this.acpfxtpd, default(CancellationToken));
			if (obtained.fwwikufp)
			{
				return;
			}
			TimeSpan delay = obtained.fwwikufq - DateTime.UtcNow;
			ScheduleUpdate(delay, false);
		}
		catch (Exception)
		{
			// The download could be canceled
			// or fail; and since a new download can always be
			// scheduled, the error can be ignored.
		}
	}

	/// <summary>
	/// Updates the settings when the timer elapses.
	/// </summary>
	async void OnTimerElapsed(object state)
	{
		await UpdateAsync(state);
	}
}

/// <summary>
/// Provides data for an event that carries downloaded settings.
/// </summary>
internal sealed class vnydakvz : EventArgs
{
	/// <summary>
	/// The settings that were successfully downloaded from the server.
	/// </summary>
	readonly vnydakwt _settings;

	/// <summary>
	/// Creates a new instance of the <see cref="vnydakvz"/> class
	/// from the specified settings.
	/// </summary>
	/// <param name="value">
	/// The settings to create the <see cref="vnydakvz"/> from.
	/// </param>
	/// <exception cref="ArgumentNullException">
	/// <paramref name="value"/> is <see langword="null"/>.
	/// </exception>
	public vnydakvz(vnydakwt value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 60593));
		}
		this._settings = value;
	}
}

/// <summary>
/// Obtains settings that are associated with a registration.
/// </summary>
internal sealed class vnydakwa : vnydakwe, IDisposable
{
	/// <summary>
	/// Caches the settings obtained from the server.
	/// </summary>
	readonly vnydalao _cache;

	/// <summary>
	/// The client used to obtain the settings from the server.
	/// </summary>
	readonly HttpClient _httpClient;

	bool _disposed;

	/// <summary>
	/// Synchronizes concurrent actions.
	/// </summary>
	readonly object _gate = new object();

	/// <summary>
	/// Creates a new instance of the <see cref="vnydakwa"/> class
	/// that uses the specified <see cref="HttpClient"/> and
	/// obtains settings for the specified registration.
	/// </summary>
	/// <param name="httpClient">
	/// The <see cref="HttpClient"/> that will
	/// be used to obtain the settings from the server.
	/// </param>
	/// <param name="assemblyIdentifier">
	/// The assembly identifier of the application to obtain settings for.
	/// </param>
	/// <param name="scheme">
	/// The name of the scheme, or <see langword="null"/>.
	/// </param>
	/// <exception cref="ArgumentNullException">
	/// <para><paramref name="httpClient"/> is <see langword="null"/>.</para>
	/// <para>-or-</para>
	/// <para><paramref name="assemblyIdentifier"/> is <see langword="null"/>.</para>
	/// </exception>
	public vnydakwa(HttpClient httpClient, string assemblyIdentifier, string scheme = null)
	{
		if (httpClient == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 58865));
		}
		this._httpClient = httpClient;
		if (assemblyIdentifier == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 57634));
		}
		this._cache = new vnydalao(assemblyIdentifier);
		if (scheme != null)
		{
			this._cache.ahiiovnd = scheme;
		}
	}

	/// <summary>
	/// Gets a <see cref="String"/> value that encapsulates the
	/// settings for the specified application.
	/// </summary>
	/// <param name="device">
	/// The device to obtain the settings on behalf of.
	/// </param>
	/// <param name="identifier">
	/// The identifier of the application to obtain settings for.
	/// </param>
	/// <exception cref="ArgumentNullException">
	/// <paramref name="identifier"/> is <see langword="null"/>.
	/// </exception>
	/// <exception cref="ObjectDisposedException">
	/// This object was disposed.
	/// </exception>
	/// <remarks>
	/// The value is returned from the cache when possible.
	/// </remarks>
	public async Task<string> unoipnwp(string device, string identifier)
	{
		ThrowIfDisposed();
		if (identifier == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 59533));
		}
		string preauthorized;
		if (this._cache.wefawxgu(out preauthorized))
		{
			return preauthorized;
		}
		vnydakyt token = new vnydakyt()
		{
			aacmmtkd = device,
			aacmmtke = identifier,
		};
		vnydakyu ob = await
			vnydakyp.wlfpvhkx<vnydakyt, vnydakyu>(this._httpClient,
			vnydalay.kaikkoud("", 61178),
			token,
			default(CancellationToken));
		this._cache.sbktncem = ob.kwgykime.niwlypkh();
		this._cache.wefawxgv(ob.kwgykimd);
		return ob.kwgykimd;
	}

	/// <summary>
	/// Releases all resources used by this <see cref="vnydakwa"/> object.
	/// </summary>
	~vnydakwa()
	{
		this.Dispose(false);
	}

	/// <summary>
	/// Releases all resources used by this <see cref="vnydakwa"/>
	/// object.
	/// </summary>
	public void Dispose()
	{
		// Do not change this code! Put cleanup code
		// in this.Dispose(bool).
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Releases all resources used by this <see cref="vnydakwa"/> object.
	/// </summary>
	/// <param name="managed">
	/// <see langword="true"/>, to release managed and unmanaged resources;
	/// otherwise, <see langword="false"/>.
	/// </param>
	void Dispose(bool managed)
	{
		lock (this._gate)
		{
			if (this._disposed)
			{
				return;
			}
			if (managed)
			{
				this._httpClient.Dispose();
				this._cache.wrvwlgjo();
			}
			this._disposed = true;
		}
	}

	/// <summary>
	/// Throws an exception if this <see cref="vnydakwa"/>
	/// was disposed.
	/// </summary>
	void ThrowIfDisposed()
	{
		if (this._disposed)
		{
			throw new ObjectDisposedException(vnydalay.kaikkoud("", 60199));
		}
	}
}
