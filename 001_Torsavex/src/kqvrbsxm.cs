/// <summary>
/// Runs license operations against a remote licensing service: activation, deactivation,
/// floating-license request, heartbeat and release, validation, license info and license check.
/// Each operation builds a request from licensing.Configuration, passes it to licensing.xoavqvlu,
/// and sends it through kqvrbszg.gvhmiiog under a named operation, using a per-call HttpClient from
/// mcibscsn (or mcibscso for the check). Results and failures go back to the shared licensing
/// object through its callbacks. When the server grants an activation or floating license but local
/// validation of the returned key fails, the class tries to undo the grant. Every failure is
/// reported and rethrown, except in the heartbeat, which returns a result carrying the exception.
/// </summary>
internal sealed class kqvrbsxm : kqvrbsxo, kqvrbsxp
{
	/// <summary>
	/// Shared licensing object, also handed to the base constructor; it supplies configuration,
	/// local key validation and every success and error callback used below.
	/// </summary>
	private Torsavex.Licensing.TorsavexLicensing licensing;

	public kqvrbsxm(Torsavex.Licensing.TorsavexLicensing licensing)
		: base(licensing)
	{
		this.licensing = licensing;
	}

	/// <summary>
	/// Activates from a key the caller already holds, with no server call: the key is only
	/// validated locally. On success xoavqvlv gets an empty response and the result is built with a
	/// null response; on failure the exception goes to xoavqvlw and is rethrown.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.ActivateLicenseResult> oofjqbnt(string userKey, string licenseKey, System.Type type = null, object tag = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		try
		{
			Torsavex.Licensing.ILicense license = await licensing.ValidateLicenseKeyAsync(userKey, licenseKey, type, tag, cancellationToken);
			licensing.xoavqvlv(userKey, new Torsavex.Licensing.Service.ActivateLicenseResponse());
			return new Torsavex.Licensing.ActivateLicenseResult(null)
			{
				License = license
			};
		}
		catch (System.Exception exception)
		{
			licensing.xoavqvlw(userKey, exception);
			throw;
		}
	}

	/// <summary>
	/// Activates online, with a fallback to an offline key supplied through the error callback, and
	/// rolls back the server activation if local validation of the returned key fails.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.ActivateLicenseResult> oofjqbnu(string userKey, System.Type type = null, object tag = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		Torsavex.Licensing.Service.ActivateLicenseRequest request = new Torsavex.Licensing.Service.ActivateLicenseRequest
		{
			UserKey = userKey,
			MachineId = configuration.MachineId,
			ClientId = configuration.ClientId,
			ClientName = configuration.ClientName
		};
		// Called before sending, as in every operation here, so the licensing object can see or
		// adjust the request.
		licensing.xoavqvlu(request);
		Torsavex.Licensing.Service.ActivateLicenseResponse response = null;
		bool offline = false;
		try
		{
			// A fresh client is obtained for the user key and disposed as soon as the single call
			// completes; the rollback below gets its own client the same way.
			using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
			{
				response = await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.ActivateLicenseRequest, Torsavex.Licensing.Service.ActivateLicenseResponse>(httpClient, "TryActivateAsync", request, cancellationToken);
			}
		}
		catch (System.Exception exception)
		{
			// The error callback's event args decide the outcome. If a handler set a non-blank
			// OfflineActivationKey, that key is wrapped as UTF-8 bytes in a synthetic response and
			// validated like a server key. Otherwise the network exception is rethrown unchanged.
			Torsavex.Licensing.LicenseActivationErrorEventArgs licenseActivationErrorEventArgs = licensing.xoavqvlw(userKey, exception);
			if (string.IsNullOrWhiteSpace(licenseActivationErrorEventArgs.OfflineActivationKey))
			{
				throw;
			}
			// Marks that nothing was activated on the server, so a later validation failure has
			// nothing to roll back.
			offline = true;
			response = new Torsavex.Licensing.Service.ActivateLicenseResponse
			{
				License = new Torsavex.Licensing.Service.License
				{
					LicenseKey = Torsavex.Licensing.Service.ByteString.CopyFromUtf8(licenseActivationErrorEventArgs.OfflineActivationKey)
				}
			};
		}
		try
		{
			// Both the server and offline paths reach this point; the key bytes are decoded from
			// UTF-8 before local validation.
			Torsavex.Licensing.ILicense license = await licensing.ValidateLicenseKeyAsync(userKey, response.License.LicenseKey.ToStringUtf8(), type, tag, cancellationToken);
			licensing.xoavqvlv(userKey, response);
			return new Torsavex.Licensing.ActivateLicenseResult(response)
			{
				License = license
			};
		}
		catch (System.Exception exception)
		{
			// In the offline case the error was already reported once by the xoavqvlw call above,
			// and there is no server activation to undo, so the exception is rethrown directly.
			if (offline)
			{
				throw;
			}
			// Undoes the activation the server just granted, using the same machine and client
			// identity as the activation request. Errors here are swallowed so that the validation
			// exception is the one reported and rethrown.
			try
			{
				Torsavex.Licensing.Service.DeactivateLicenseRequest deactivateRequest = new Torsavex.Licensing.Service.DeactivateLicenseRequest
				{
					UserKey = userKey,
					MachineId = request.MachineId,
					ClientId = request.ClientId,
					ClientName = request.ClientName
				};
				using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
				{
					await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.DeactivateLicenseRequest, Torsavex.Licensing.Service.DeactivateLicenseResponse>(httpClient, "TryDeactivateAsync", deactivateRequest, cancellationToken);
				}
			}
			catch (System.Exception)
			{
			}
			licensing.xoavqvlw(userKey, exception);
			throw;
		}
	}

	/// <summary>
	/// Deactivates on the server. xoavqvlx receives the response on success; on failure xoavqvly
	/// receives the exception, which is then rethrown.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.DeactivateLicenseResult> oofjqbnv(string userKey, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		Torsavex.Licensing.Service.DeactivateLicenseRequest request = new Torsavex.Licensing.Service.DeactivateLicenseRequest
		{
			UserKey = userKey,
			MachineId = configuration.MachineId,
			ClientId = configuration.ClientId,
			ClientName = configuration.ClientName
		};
		licensing.xoavqvlu(request);
		try
		{
			Torsavex.Licensing.Service.DeactivateLicenseResponse response;
			using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
			{
				response = await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.DeactivateLicenseRequest, Torsavex.Licensing.Service.DeactivateLicenseResponse>(httpClient, "TryDeactivateAsync", request, cancellationToken);
			}
			licensing.xoavqvlx(userKey, response);
			return new Torsavex.Licensing.DeactivateLicenseResult(response);
		}
		catch (System.Exception exception)
		{
			licensing.xoavqvly(userKey, exception);
			throw;
		}
	}

	/// <summary>
	/// Requests a floating license. It has no offline fallback: a request failure goes straight to
	/// xoavqvln and is rethrown.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.RequestFloatingLicenseResult> oofjqbnw(string userKey, System.Type type = null, object tag = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		Torsavex.Licensing.Service.RequestLicenseRequest request = new Torsavex.Licensing.Service.RequestLicenseRequest
		{
			UserKey = userKey,
			MachineId = configuration.MachineId,
			ClientId = configuration.ClientId,
			ClientName = configuration.ClientName
		};
		licensing.xoavqvlu(request);
		Torsavex.Licensing.Service.RequestLicenseResponse response = null;
		try
		{
			using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
			{
				response = await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.RequestLicenseRequest, Torsavex.Licensing.Service.RequestLicenseResponse>(httpClient, "TryRequestFloatingLicenseAsync", request, cancellationToken);
			}
		}
		catch (System.Exception exception)
		{
			licensing.xoavqvln(userKey, exception);
			throw;
		}
		try
		{
			// The server's key must pass local validation before xoavqvlm records the response.
			Torsavex.Licensing.ILicense license = await licensing.ValidateLicenseKeyAsync(userKey, response.License.LicenseKey.ToStringUtf8(), type, tag, cancellationToken);
			licensing.xoavqvlm(userKey, response);
			return new Torsavex.Licensing.RequestFloatingLicenseResult(response)
			{
				License = license
			};
		}
		catch (System.Exception exception)
		{
			// Releases the token just granted, using response.LicenseToken, so that a key that
			// fails validation does not hold a floating seat. Release errors are ignored and the
			// validation exception is reported instead.
			try
			{
				Torsavex.Licensing.Service.ReleaseLicenseRequest releaseRequest = new Torsavex.Licensing.Service.ReleaseLicenseRequest
				{
					LicenseToken = response.LicenseToken,
					MachineId = request.MachineId,
					ClientId = request.ClientId,
					ClientName = request.ClientName
				};
				using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
				{
					await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.ReleaseLicenseRequest, Torsavex.Licensing.Service.ReleaseLicenseResponse>(httpClient, "TryReleaseFloatingLicenseAsync", releaseRequest, cancellationToken);
				}
			}
			catch (System.Exception)
			{
			}
			licensing.xoavqvln(userKey, exception);
			throw;
		}
	}

	/// <summary>
	/// Sends a heartbeat for the floating license that xoavqvlr finds for the user key. Only the
	/// missing-license case throws; any later failure, including cancellation, is caught and
	/// returned as a HeartbeatResult built from the exception. Callers must therefore inspect the
	/// result, not rely on an exception.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.HeartbeatResult> oofjqbnx(string userKey, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		kqvrbtak floatingLicense = licensing.xoavqvlr(userKey);
		if (floatingLicense == null)
		{
			throw new System.ArgumentException("License is not floating.");
		}
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		try
		{
			Torsavex.Licensing.Service.HeartbeatRequest request = new Torsavex.Licensing.Service.HeartbeatRequest
			{
				LicenseToken = floatingLicense.LicenseToken,
				MachineId = configuration.MachineId,
				ClientId = configuration.ClientId,
				ClientName = configuration.ClientName
			};
			licensing.xoavqvlu(request);
			Torsavex.Licensing.Service.HeartbeatResponse response;
			using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
			{
				response = await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.HeartbeatRequest, Torsavex.Licensing.Service.HeartbeatResponse>(httpClient, "TryHeartbeatAsync", request, cancellationToken);
			}
			// The stored floating license is updated from the response before the result is
			// published through xoavqvlt.
			licensing.xoavqvls(floatingLicense, response);
			Torsavex.Licensing.HeartbeatResult heartbeatResult = new Torsavex.Licensing.HeartbeatResult(response)
			{
				ClientId = request.ClientId,
				LicenseToken = floatingLicense.LicenseToken
			};
			licensing.xoavqvlt(heartbeatResult);
			return heartbeatResult;
		}
		catch (System.Exception exception)
		{
			// The request variable is scoped to the try block, so the client id comes from
			// configuration, which is the same source the request used.
			Torsavex.Licensing.HeartbeatResult errorResult = new Torsavex.Licensing.HeartbeatResult(exception)
			{
				ClientId = configuration.ClientId,
				LicenseToken = floatingLicense.LicenseToken
			};
			licensing.xoavqvlt(errorResult);
			return errorResult;
		}
	}

	/// <summary>
	/// Releases the floating license that xoavqvlo finds for the user key. It returns null, without
	/// contacting the server, when there is none. Both the success and error callbacks receive that
	/// floating license, and errors are rethrown.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.ReleaseFloatingLicenseResult> oofjqbny(string userKey, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		kqvrbtak floatingLicense = licensing.xoavqvlo(userKey);
		if (floatingLicense == null)
		{
			return null;
		}
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		Torsavex.Licensing.Service.ReleaseLicenseRequest request = new Torsavex.Licensing.Service.ReleaseLicenseRequest
		{
			LicenseToken = floatingLicense.LicenseToken,
			MachineId = configuration.MachineId,
			ClientId = configuration.ClientId,
			ClientName = configuration.ClientName
		};
		licensing.xoavqvlu(request);
		try
		{
			Torsavex.Licensing.Service.ReleaseLicenseResponse response;
			using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
			{
				response = await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.ReleaseLicenseRequest, Torsavex.Licensing.Service.ReleaseLicenseResponse>(httpClient, "TryReleaseFloatingLicenseAsync", request, cancellationToken);
			}
			licensing.xoavqvlp(userKey, floatingLicense, response);
			return new Torsavex.Licensing.ReleaseFloatingLicenseResult(response);
		}
		catch (System.Exception exception)
		{
			licensing.xoavqvlq(userKey, floatingLicense, exception);
			throw;
		}
	}

	/// <summary>
	/// Validates on the server first, then validates the returned key locally. A failure at either
	/// step goes to xoavqvma and is rethrown.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.ValidateLicenseResult> oofjqbnz(string userKey, System.Type type = null, object tag = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		Torsavex.Licensing.Service.ValidateLicenseRequest request = new Torsavex.Licensing.Service.ValidateLicenseRequest
		{
			UserKey = userKey,
			MachineId = configuration.MachineId,
			ClientId = configuration.ClientId,
			ClientName = configuration.ClientName
		};
		licensing.xoavqvlu(request);
		try
		{
			Torsavex.Licensing.Service.ValidateLicenseResponse response;
			using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
			{
				response = await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.ValidateLicenseRequest, Torsavex.Licensing.Service.ValidateLicenseResponse>(httpClient, "TryValidateLicenseAsync", request, cancellationToken);
			}
			Torsavex.Licensing.ILicense license = await licensing.ValidateLicenseKeyAsync(userKey, response.License.LicenseKey.ToStringUtf8(), type, tag, cancellationToken);
			// Receives the response together with the locally validated license, so the callback
			// sees both.
			licensing.xoavqvlz(userKey, response, license);
			return new Torsavex.Licensing.ValidateLicenseResult(response)
			{
				ClientId = request.ClientId,
				License = license
			};
		}
		catch (System.Exception exception)
		{
			licensing.xoavqvma(userKey, exception);
			throw;
		}
	}

	/// <summary>
	/// Fetches license info with no error callback: network or service exceptions propagate to the
	/// caller unreported, and the result is returned without any local key validation.
	/// </summary>
	public async System.Threading.Tasks.Task<Torsavex.Licensing.LicenseInfoResult> oofjqboa(string userKey, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		Torsavex.Licensing.Service.LicenseInfoRequest request = new Torsavex.Licensing.Service.LicenseInfoRequest
		{
			UserKey = userKey,
			MachineId = configuration.MachineId,
			ClientId = configuration.ClientId,
			ClientName = configuration.ClientName
		};
		licensing.xoavqvlu(request);
		using (System.Net.Http.HttpClient httpClient = await mcibscsn(userKey))
		{
			Torsavex.Licensing.Service.LicenseInfoResponse response = await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.LicenseInfoRequest, Torsavex.Licensing.Service.LicenseInfoResponse>(httpClient, "TryGetLicenseInfoAsync", request, cancellationToken);
			return new Torsavex.Licensing.LicenseInfoResult(response)
			{
				ClientId = request.ClientId
			};
		}
	}

	/// <summary>
	/// Checks a license by id alone. The request carries no user key, machine or client fields, and
	/// the client comes from mcibscso, which takes no user key. The raw response is wrapped in
	/// kqvrbsxu without any callback besides xoavqvlu.
	/// </summary>
	public async System.Threading.Tasks.Task<kqvrbsxu> oofjqbob(string licenseId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		Torsavex.Licensing.TorsavexLicensingConfiguration configuration = licensing.Configuration;
		Torsavex.Licensing.Service.CheckLicenseRequest request = new Torsavex.Licensing.Service.CheckLicenseRequest
		{
			LicenseId = licenseId
		};
		licensing.xoavqvlu(request);
		using (System.Net.Http.HttpClient httpClient = mcibscso())
		{
			return new kqvrbsxu(await kqvrbszg.gvhmiiog<Torsavex.Licensing.Service.CheckLicenseRequest, Torsavex.Licensing.Service.CheckLicenseResponse>(httpClient, "TryCheckLicenseAsync", request, cancellationToken));
		}
	}
}
