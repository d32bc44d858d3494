/*
 * Runs license operations for a product against a remote service, through the context passed in at
 * construction. Most methods build a request from the product id and three values of the current
 * machine, pass it to context.bmhipxao, post it with vnydakyp.wlfpvhkx over a client from
 * pnjwxphz, and report the outcome to a context success or failure hook. Where a response carries
 * license data, it is stored through context.bmhipxba, and the result returns what was stored. Two
 * methods send a rollback request if storing fails after a successful server call. ylqmkoaz
 * returns failures as a result object instead of throwing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace HardwareId
{
    internal sealed class vnydakwb : vnydakwc, vnydakwd
    {
        /// <summary>
        /// The same instance handed to the base constructor. Every method uses it to read machine
        /// values, to store and look up licenses, and to call its hooks.
        /// </summary>
        private vnydakvo context;

        public vnydakwb(vnydakvo context) : base(context)
        {
            this.context = context;
        }

        /// <summary>
        /// Stores license data supplied by the caller, with no server call. On success it reports
        /// an empty vnydakzd to the success hook. On failure it reports the error and rethrows it
        /// unchanged.
        /// </summary>
        public async Task<vnydakwr> ylqmkoav(string productId, string licenseData, Type targetType = null, object state = null, CancellationToken cancellationToken = default)
        {
            try
            {
                var stored = await context.bmhipxba(productId, licenseData, targetType, state, cancellationToken);

                // An empty response is passed because there is no server reply in this path.
                context.bmhipxap(productId, new vnydakzd());

                return new vnydakwr(null) { bxmyplty = stored };
            }
            catch (Exception error)
            {
                context.bmhipxaq(productId, error);

                throw;
            }
        }

        public async Task<vnydakwr> ylqmkoaw(string productId, Type targetType = null, object state = null, CancellationToken cancellationToken = default)
        {
            // The machine values come from icdyntyp.adywevyk here. Every other method reads them
            // from context.fdxadbhk.
            var machine = icdyntyp.adywevyk;
            var request = new vnydakzc
            {
                ivcrbfjt = productId,
                ivcrbfju = machine.tbphquke,
                ivcrbfjv = machine.tbphqukc,
                ivcrbfjw = machine.tbphqukd,
            };

            // The request goes to this hook before it is sent, as in the other methods.
            context.bmhipxao(request);

            vnydakzd response = null;
            var offline = false;

            try
            {
                using (var http = await pnjwxphz(productId))
                {
                    response = await vnydakyp.wlfpvhkx<vnydakzc, vnydakzd>(http, vnydalay.kaikkoud("", 60315), request, cancellationToken);
                }
            }
            catch (Exception error)
            {
                // The failure hook returns a fallback. If its cvplsvsz is blank, the original
                // network error is rethrown. Otherwise activation continues offline, with a
                // response built from that string.
                var fallback = context.bmhipxaq(productId, error);
                if (string.IsNullOrWhiteSpace(fallback.cvplsvsz))
                {
                    throw;
                }

                // Marks that the server recorded nothing. Because of this, a later storage failure
                // skips both the rollback and the second failure-hook call.
                offline = true;
                response = new vnydakzd
                {
                    lkunsoer = new vnydakyv { sptakgvy = vnydakzn.ikmgrupb(fallback.cvplsvsz) }
                };
            }

            try
            {
                // The license data comes either from the server reply or from the offline
                // fallback. Either way it reaches storage through ikmgrupd.
                var stored = await context.bmhipxba(productId, response.lkunsoer.sptakgvy.ikmgrupd(), targetType, state, cancellationToken);

                context.bmhipxap(productId, response);

                // The result wraps the response, which may be the fallback-built one, together
                // with whatever storage returned.
                return new vnydakwr(response) { bxmyplty = stored };
            }
            catch (Exception error)
            {
                if (!offline)
                {
                    try
                    {
                        // The rollback reuses the machine values of the original request, so the
                        // server receives the same identity that it activated.
                        var rollback = new vnydakze
                        {
                            exxpbxju = productId,
                            exxpbxjv = request.ivcrbfju,
                            exxpbxjw = request.ivcrbfjv,
                            exxpbxjx = request.ivcrbfjw,
                        };
                        using (var http = await pnjwxphz(productId))
                        {
                            // Errors from the rollback are swallowed, so the storage error is the
                            // one rethrown below.
                            await vnydakyp.wlfpvhkx<vnydakze, vnydakzf>(http, vnydalay.kaikkoud("", 62591), rollback, cancellationToken);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The hook's return value is ignored here. No offline fallback is tried after
                    // a storage failure.
                    context.bmhipxaq(productId, error);
                }

                throw;
            }
        }

        /// <summary>
        /// Sends a single request and stores nothing locally. Success goes to bmhipxar, and failure
        /// goes to bmhipxas and is then rethrown.
        /// </summary>
        public async Task<vnydakws> ylqmkoax(string productId, CancellationToken cancellationToken = default)
        {
            var machine = context.fdxadbhk;
            var request = new vnydakze
            {
                exxpbxju = productId,
                exxpbxjv = machine.tbphquke,
                exxpbxjw = machine.tbphqukc,
                exxpbxjx = machine.tbphqukd,
            };

            context.bmhipxao(request);

            try
            {
                vnydakzf response;
                using (var http = await pnjwxphz(productId))
                {
                    response = await vnydakyp.wlfpvhkx<vnydakze, vnydakzf>(http, vnydalay.kaikkoud("", 59543), request, cancellationToken);
                }

                context.bmhipxar(productId, response);

                return new vnydakws(response);
            }
            catch (Exception error)
            {
                context.bmhipxas(productId, error);

                throw;
            }
        }

        /// <summary>
        /// Follows the same two-phase pattern as activation, a server call and then storage, but
        /// has no offline fallback.
        /// </summary>
        public async Task<vnydakwx> ylqmkoay(string productId, Type targetType = null, object state = null, CancellationToken cancellationToken = default)
        {
            var machine = context.fdxadbhk;
            var request = new vnydakyw
            {
                idlhkagu = productId,
                idlhkagv = machine.tbphquke,
                idlhkagw = machine.tbphqukc,
                idlhkagx = machine.tbphqukd,
            };

            context.bmhipxao(request);

            vnydakyx response = null;

            try
            {
                using (var http = await pnjwxphz(productId))
                {
                    response = await vnydakyp.wlfpvhkx<vnydakyw, vnydakyx>(http, vnydalay.kaikkoud("", 62834), request, cancellationToken);
                }
            }
            catch (Exception error)
            {
                // A failed server call leaves nothing stored, so the error is reported and
                // rethrown without a rollback.
                context.bmhipxah(productId, error);

                throw;
            }

            try
            {
                // Storage errors, and errors from the success hook, fall into the rollback branch
                // below.
                var stored = await context.bmhipxba(productId, response.qwykujfn.sptakgvy.ikmgrupd(), targetType, state, cancellationToken);

                context.bmhipxag(productId, response);

                return new vnydakwx(response) { ksjoatfe = stored };
            }
            catch (Exception error)
            {
                try
                {
                    // This rollback identifies the license by qwykujfi from the server reply
                    // rather than by the product id. It uses the same request type that ylqmkoba
                    // sends.
                    var rollback = new vnydakyy
                    {
                        phpgixyk = response.qwykujfi,
                        phpgixyl = request.idlhkagv,
                        phpgixym = request.idlhkagw,
                        phpgixyn = request.idlhkagx,
                    };
                    using (var http = await pnjwxphz(productId))
                    {
                        // Rollback errors are swallowed so that the original storage error is
                        // rethrown.
                        await vnydakyp.wlfpvhkx<vnydakyy, vnydakyz>(http, vnydalay.kaikkoud("", 59813), rollback, cancellationToken);
                    }
                }
                catch (Exception)
                {
                }

                context.bmhipxah(productId, error);

                throw;
            }
        }

        /// <summary>
        /// Needs an existing license from bmhipxal. Without one it throws ArgumentException before
        /// any network call.
        /// </summary>
        public async Task<vnydakwt> ylqmkoaz(string productId, CancellationToken cancellationToken = default)
        {
            var license = context.bmhipxal(productId);
            if (license == null)
            {
                throw new ArgumentException("hwid");
            }

            var machine = context.fdxadbhk;

            // Any error in this block, including from pnjwxphz or the hooks, is turned into a
            // failure result rather than thrown.
            try
            {
                var request = new vnydakza
                {
                    byxlgrks = license.sbktncek,
                    byxlgrkt = machine.tbphquke,
                    byxlgrku = machine.tbphqukc,
                    byxlgrkv = machine.tbphqukd,
                };

                context.bmhipxao(request);

                vnydakzb response;
                using (var http = await pnjwxphz(productId))
                {
                    response = await vnydakyp.wlfpvhkx<vnydakza, vnydakzb>(http, vnydalay.kaikkoud("", 61769), request, cancellationToken);
                }

                // The server reply is handed to the context together with the local license
                // record.
                context.bmhipxam(license, response);

                var result = new vnydakwt(response)
                {
                    fwwikufn = request.byxlgrku,
                    fwwikufm = license.sbktncek,
                };

                // The same hook also receives the failure result in the catch block, so it sees
                // both outcomes.
                context.bmhipxan(result);

                return result;
            }
            catch (Exception error)
            {
                // The request is scoped inside the try, so its fields are rebuilt from machine and
                // license. tbphqukc is the same value that the request carried in byxlgrku.
                var failure = new vnydakwt(error)
                {
                    fwwikufn = machine.tbphqukc,
                    fwwikufm = license.sbktncek,
                };

                context.bmhipxan(failure);

                return failure;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when bmhipxai finds no license, and in that case sends
        /// no request.
        /// </summary>
        public async Task<vnydakww> ylqmkoba(string productId, CancellationToken cancellationToken = default)
        {
            var license = context.bmhipxai(productId);
            if (license == null)
            {
                return null;
            }

            var machine = context.fdxadbhk;
            var request = new vnydakyy
            {
                phpgixyk = license.sbktncek,
                phpgixyl = machine.tbphquke,
                phpgixym = machine.tbphqukc,
                phpgixyn = machine.tbphqukd,
            };

            context.bmhipxao(request);

            try
            {
                vnydakyz response;
                using (var http = await pnjwxphz(productId))
                {
                    response = await vnydakyp.wlfpvhkx<vnydakyy, vnydakyz>(http, vnydalay.kaikkoud("", 58924), request, cancellationToken);
                }

                // The success hook gets the local license as well as the reply, unlike most other
                // hooks here.
                context.bmhipxaj(productId, license, response);

                return new vnydakww(response);
            }
            catch (Exception error)
            {
                context.bmhipxak(productId, license, error);

                throw;
            }
        }

        /// <summary>
        /// A single try covers both the server call and storage, so a failure in either goes to
        /// bmhipxau. No rollback is attempted.
        /// </summary>
        public async Task<vnydakwy> ylqmkobb(string productId, Type targetType = null, object state = null, CancellationToken cancellationToken = default)
        {
            var machine = context.fdxadbhk;
            var request = new vnydakzg
            {
                opgohlsq = productId,
                opgohlsr = machine.tbphquke,
                opgohlss = machine.tbphqukc,
                opgohlst = machine.tbphqukd,
            };

            context.bmhipxao(request);

            try
            {
                vnydakzh response;
                using (var http = await pnjwxphz(productId))
                {
                    response = await vnydakyp.wlfpvhkx<vnydakzg, vnydakzh>(http, vnydalay.kaikkoud("", 61762), request, cancellationToken);
                }

                var stored = await context.bmhipxba(productId, response.kcxbtrps.sptakgvy.ikmgrupd(), targetType, state, cancellationToken);

                context.bmhipxat(productId, response, stored);

                // qqeevmif carries the machine's tbphqukc value that was sent in the request.
                return new vnydakwy(response) { qqeevmif = request.opgohlss, qqeevmie = stored };
            }
            catch (Exception error)
            {
                context.bmhipxau(productId, error);

                throw;
            }
        }

        /// <summary>
        /// Has no try or catch and no outcome hooks. Exceptions from the client or the post
        /// propagate unchanged, and nothing is stored.
        /// </summary>
        public async Task<vnydakwv> ylqmkobc(string productId, CancellationToken cancellationToken = default)
        {
            var machine = context.fdxadbhk;
            var request = new vnydakzi
            {
                vgyncfgn = productId,
                vgyncfgo = machine.tbphquke,
                vgyncfgp = machine.tbphqukc,
                vgyncfgq = machine.tbphqukd,
            };

            context.bmhipxao(request);

            using (var http = await pnjwxphz(productId))
            {
                var response = await vnydakyp.wlfpvhkx<vnydakzi, vnydakzj>(http, vnydalay.kaikkoud("", 62854), request, cancellationToken);

                // deqvxmju echoes the tbphqukc value that was sent.
                return new vnydakwv(response) { deqvxmju = request.vgyncfgp };
            }
        }

        /// <summary>
        /// Sends only the product id, with no machine values.
        /// </summary>
        public async Task<vnydakwu> ylqmkobd(string productId, CancellationToken cancellationToken = default)
        {
            _ = context.fdxadbhk;
            var request = new vnydakzk
            {
                jywalrbr = productId
            };

            context.bmhipxao(request);

            // Uses pnjwxpia, which takes no product id, rather than pnjwxphz(productId). It is
            // called synchronously.
            using (var http = pnjwxpia())
            {
                var response = await vnydakyp.wlfpvhkx<vnydakzk, vnydakzl>(http, vnydalay.kaikkoud("", 63302), request, cancellationToken);

                return new vnydakwu(response);
            }
        }
    }
}
