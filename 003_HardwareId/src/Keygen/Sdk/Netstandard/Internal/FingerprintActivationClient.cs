/*
 * Drives license activation, deactivation, lease checkout, heartbeat and check-in, registration,
 * verification and lookup against a licensing service by posting JSON requests, most of them built
 * from the account's current machine name, fingerprint and platform. Each operation reports its
 * request through OnRequest, opens an HTTP client from the base class, posts to a named endpoint,
 * and most then tell the account of success or failure through its callbacks. Activation, checkout
 * and registration follow the post with a license fetch for the returned machine id. When that
 * fetch fails after a new activation or a checkout, a best-effort deactivate or check-in undoes
 * the server-side change before the fetch error is rethrown. Heartbeat returns failures as an
 * error response instead of throwing, except when no lease is held.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Keygen.Sdk.Netstandard.Internal
{
    /// <summary>
    /// Keeps its own reference to the account as well as passing it to the base, because every
    /// operation reads the machine identity and raises callbacks on it.
    /// </summary>
    internal sealed class FingerprintActivationClient : KeygenClient, IActivationClient
    {
        private Account account;
        public FingerprintActivationClient(Account account) : base(account) { this.account = account; }
        #region IActivationClient

        /// <summary>
        /// Activation for a caller that already knows the machine id: no activate post is sent,
        /// only the license is fetched.
        /// </summary>
        public async Task<ActivationResponse> ActivateAsync(string licenseKey, string machineId, Type type = null, object attrs = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var license = await this.account.FetchLicenseAsync(licenseKey, machineId, type, attrs, cancellationToken);
                // The callback gets a fresh, empty ActivationResult, so listeners see no machine
                // data on this path, and the response is built with a null result and carries only
                // the license.
                this.account.OnActivated(licenseKey, new ActivationResult());
                return new ActivationResponse(null){dto = license};
            }
            catch (Exception ex)
            {
                this.account.OnActivationFailed(licenseKey, ex);
                throw;
            }
        }
        /// <summary>
        /// Full activation: post to activate, fall back to an already existing machine when the
        /// failure names one, then fetch the license for the resulting machine id.
        /// </summary>
        public async Task<ActivationResponse> ActivateAsync(string licenseKey, Type type = null, object attrs = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var machine = this.account.machine;
            var request = new ActivationRequest
            {
                licenseKey = licenseKey,
                name = machine.name,
                fingerprint = machine.fingerprint,
                platform = machine.platform
            };
            this.account.OnRequest(request);
            // Response is set either by the post or by the existing-machine fallback, and reused
            // records which one, because only a machine created by this call may be rolled back.
            ActivationResult response = null;
            bool reused = false;
            try
            {
                using (var client = await base.CreateClientAsync(licenseKey))
                {
                    response = await JsonHttp.PostAsync<ActivationRequest, ActivationResult>(client, "activate", request, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                // The failure callback returns an error object; when it names an existing machine
                // id, activation counts as already done and the flow continues with that id,
                // otherwise the original exception is rethrown with its stack intact.
                var error = this.account.OnActivationFailed(licenseKey, ex);
                if (string.IsNullOrWhiteSpace(error.existingMachineId))
                {
                    throw;
                }
                reused = true;
                // The substitute result carries only the parsed machine id; every other field
                // keeps its default.
                response = new ActivationResult
                {
                    machine = new MachineData { id = MachineId.Parse(error.existingMachineId) }
                };
            }
            try
            {
                // The license is fetched for the machine id as a string, whether that id came from
                // the server reply or from the error.
                var license = await this.account.FetchLicenseAsync(licenseKey, response.machine.id.AsString(), type, attrs, cancellationToken);
                this.account.OnActivated(licenseKey, response);
                return new ActivationResponse(response){dto = license};
            }
            catch (Exception ex)
            {
                // A reused machine existed before this call, so deactivating it here would remove
                // an activation this call did not make; for that case the fetch error is rethrown
                // without a rollback.
                if (!reused)
                {
                    // Rollback is best effort: its own errors are swallowed so that the fetch
                    // exception is what the caller sees.
                    try
                    {
                        // The rollback names the machine with the same name, fingerprint and
                        // platform that were sent to activate, taken from the request.
                        var rollback = new DeactivationRequest
                        {
                            licenseKey = licenseKey,
                            name = request.name,
                            fingerprint = request.fingerprint,
                            platform = request.platform
                        };
                        using (var client = await base.CreateClientAsync(licenseKey))
                        {
                            await JsonHttp.PostAsync<DeactivationRequest, DeactivationResult>(client, "deactivate", rollback, cancellationToken);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    this.account.OnActivationFailed(licenseKey, ex);
                }
                throw;
            }
        }
        /// <summary>
        /// Deactivates the current machine; the account is told of the outcome either way.
        /// </summary>
        public async Task<DeactivationResponse> DeactivateAsync(string licenseKey, CancellationToken cancellationToken = default(CancellationToken))
        {
            var machine = this.account.machine;
            var request = new DeactivationRequest
            {
                licenseKey = licenseKey,
                name = machine.name,
                fingerprint = machine.fingerprint,
                platform = machine.platform
            };
            this.account.OnRequest(request);
            try
            {
                DeactivationResult response;
                using (var client = await base.CreateClientAsync(licenseKey))
                {
                    response = await JsonHttp.PostAsync<DeactivationRequest, DeactivationResult>(client, "deactivate", request, cancellationToken);
                }
                // OnDeactivated runs only after the post returns; any failure, cancellation
                // included, goes to OnDeactivationFailed and is rethrown.
                this.account.OnDeactivated(licenseKey, response);
                return new DeactivationResponse(response);
            }
            catch (Exception ex)
            {
                this.account.OnDeactivationFailed(licenseKey, ex);
                throw;
            }
        }
        /// <summary>
        /// Checks out a lease for the current machine, then fetches the license for the machine id
        /// in the reply.
        /// </summary>
        public async Task<CheckOutResponse> CheckOutAsync(string licenseKey, Type type = null, object attrs = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var machine = this.account.machine;
            var request = new CheckOutRequest
            {
                licenseKey = licenseKey,
                name = machine.name,
                fingerprint = machine.fingerprint,
                platform = machine.platform
            };
            this.account.OnRequest(request);
            // Declared outside the first try so the second block can use its lease id when rolling
            // back.
            CheckOutResult response = null;
            try
            {
                using (var client = await base.CreateClientAsync(licenseKey))
                {
                    response = await JsonHttp.PostAsync<CheckOutRequest, CheckOutResult>(client, "checkout", request, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                // A failed checkout is rethrown here, before any license fetch is tried.
                this.account.OnCheckOutFailed(licenseKey, ex);
                throw;
            }
            try
            {
                var license = await this.account.FetchLicenseAsync(licenseKey, response.machine.id.AsString(), type, attrs, cancellationToken);
                this.account.OnCheckedOut(licenseKey, response);
                return new CheckOutResponse(response){dto = license};
            }
            catch (Exception ex)
            {
                // Unlike activation there is no reuse case, so a failed license fetch always tries
                // to check the new lease back in, ignoring any error from that call.
                try
                {
                    // The rollback uses the lease id from the checkout reply, not a lease looked
                    // up from the account.
                    var rollback = new CheckInRequest
                    {
                        leaseId = response.leaseId,
                        name = request.name,
                        fingerprint = request.fingerprint,
                        platform = request.platform
                    };
                    using (var client = await base.CreateClientAsync(licenseKey))
                    {
                        await JsonHttp.PostAsync<CheckInRequest, CheckInResult>(client, "checkin", rollback, cancellationToken);
                    }
                }
                catch (Exception)
                {
                }
                this.account.OnCheckOutFailed(licenseKey, ex);
                throw;
            }
        }
        /// <summary>
        /// Sends a heartbeat for the lease the account holds for this key and reports the outcome
        /// to OnHeartbeatCompleted on both the success and the failure path.
        /// </summary>
        public async Task<HeartbeatResponse> HeartbeatAsync(string licenseKey, CancellationToken cancellationToken = default(CancellationToken))
        {
            var lease = this.account.GetLease(licenseKey);
            // A missing lease is the only case that throws; it happens before any request is built
            // or reported.
            if (lease == null)
            {
                throw new ArgumentException("No lease is held for this license key.");
            }
            var machine = this.account.machine;
            try
            {
                var request = new HeartbeatRequest
                {
                    leaseId = lease.id,
                    name = machine.name,
                    fingerprint = machine.fingerprint,
                    platform = machine.platform
                };
                this.account.OnRequest(request);
                HeartbeatResult result;
                using (var client = await base.CreateClientAsync(licenseKey))
                {
                    result = await JsonHttp.PostAsync<HeartbeatRequest, HeartbeatResult>(client, "heartbeat", request, cancellationToken);
                }
                // OnHeartbeat receives the lease and raw result before the completed callback sees
                // the wrapped response.
                this.account.OnHeartbeat(lease, result);
                // The response carries the fingerprint sent and the lease id so listeners can tell
                // which lease it concerns.
                var response = new HeartbeatResponse(result){fingerprint = request.fingerprint, leaseId = lease.id};
                this.account.OnHeartbeatCompleted(response);
                return response;
            }
            catch (Exception ex)
            {
                // On failure the exception is wrapped instead of thrown; the fingerprint comes
                // from the machine read before the try, the same value the request would have
                // carried.
                var errorResponse = new HeartbeatResponse(ex){fingerprint = machine.fingerprint, leaseId = lease.id};
                this.account.OnHeartbeatCompleted(errorResponse);
                return errorResponse;
            }
        }
        /// <summary>
        /// Checks in the lease found for this key. When none is found it returns null without
        /// sending a request or raising any callback, so callers must check for null.
        /// </summary>
        public async Task<CheckInResponse> CheckInAsync(string licenseKey, CancellationToken cancellationToken = default(CancellationToken))
        {
            var lease = this.account.FindLease(licenseKey);
            if (lease == null)
            {
                return null;
            }
            var machine = this.account.machine;
            var request = new CheckInRequest
            {
                leaseId = lease.id,
                name = machine.name,
                fingerprint = machine.fingerprint,
                platform = machine.platform
            };
            this.account.OnRequest(request);
            try
            {
                CheckInResult response;
                using (var client = await base.CreateClientAsync(licenseKey))
                {
                    response = await JsonHttp.PostAsync<CheckInRequest, CheckInResult>(client, "checkin", request, cancellationToken);
                }
                // The account is given the lease that was checked in together with the server
                // result.
                this.account.OnCheckedIn(licenseKey, lease, response);
                return new CheckInResponse(response);
            }
            catch (Exception ex)
            {
                this.account.OnCheckInFailed(licenseKey, lease, ex);
                throw;
            }
        }
        /// <summary>
        /// Registers the current machine and fetches its license in a single try, so a failure in
        /// either step is reported through OnRegistrationFailed; no rollback of the registration is
        /// attempted.
        /// </summary>
        public async Task<RegistrationResponse> RegisterAsync(string licenseKey, Type type = null, object attrs = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var machine = this.account.machine;
            var request = new RegistrationRequest
            {
                licenseKey = licenseKey,
                name = machine.name,
                fingerprint = machine.fingerprint,
                platform = machine.platform
            };
            this.account.OnRequest(request);
            try
            {
                RegistrationResult response;
                using (var client = await base.CreateClientAsync(licenseKey))
                {
                    response = await JsonHttp.PostAsync<RegistrationRequest, RegistrationResult>(client, "register", request, cancellationToken);
                }
                var license = await this.account.FetchLicenseAsync(licenseKey, response.machine.id.AsString(), type, attrs, cancellationToken);
                // Unlike the activation and checkout callbacks, OnRegistered receives the fetched
                // license as well as the result.
                this.account.OnRegistered(licenseKey, response, license);
                return new RegistrationResponse(response){fingerprint = request.fingerprint, dto = license};
            }
            catch (Exception ex)
            {
                this.account.OnRegistrationFailed(licenseKey, ex);
                throw;
            }
        }
        /// <summary>
        /// Verifies the license for the current machine; apart from OnRequest no callbacks are
        /// raised, and exceptions propagate unreported.
        /// </summary>
        public async Task<VerifyResponse> VerifyAsync(string licenseKey, CancellationToken cancellationToken = default(CancellationToken))
        {
            var machine = this.account.machine;
            var request = new VerifyRequest
            {
                licenseKey = licenseKey,
                name = machine.name,
                fingerprint = machine.fingerprint,
                platform = machine.platform
            };
            this.account.OnRequest(request);
            using (var client = await base.CreateClientAsync(licenseKey))
            {
                var response = await JsonHttp.PostAsync<VerifyRequest, VerifyResult>(client, "verify", request, cancellationToken);
                return new VerifyResponse(response){fingerprint = request.fingerprint};
            }
        }
        /// <summary>
        /// Looks up a license by key alone, with no machine data in the request.
        /// </summary>
        public async Task<LookupResponse> LookupAsync(string licenseKey, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = new LookupRequest { licenseKey = licenseKey };
            this.account.OnRequest(request);
            // Unlike the other operations, this client comes from the synchronous CreateClient
            // with no license key; the key travels only in the request body.
            using (var client = base.CreateClient())
            {
                return new LookupResponse(await JsonHttp.PostAsync<LookupRequest, LookupResult>(client, "lookup", request, cancellationToken));
            }
        }
        #endregion
    }
}
