/*
 * Runs each remote operation through a shared pattern. Most methods build a request from the
 * address and three values from the pipeline's gybtleno defaults, then pass it to the pipeline's
 * phwwggtj pre-flight hook. The request is sent through cjfovxpn.cqvjywam over an HttpClient from
 * bqgossyd. Success or failure is then reported to the matching pipeline hook, and the method
 * either returns a result wrapper or rethrows. Methods that carry content (ufldhsmu, ufldhsmv,
 * ufldhsmx, ufldhsna) also convert it through the pipeline's phwwggtv with the caller's type and
 * parameters. The same cjfovxmm instance backs both this class and its base.
 */
using System;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;

internal sealed class cjfovxmz : cjfovxna, cjfovxnb
{
    /// <summary>
    /// The same instance handed to the base constructor; every method in this class reads its
    /// defaults and hooks from here.
    /// </summary>
    private cjfovxmm _pipeline;

    public cjfovxmz(cjfovxmm pipeline) : base(pipeline)
    {
        _pipeline = pipeline;
    }

    /// <summary>
    /// Makes no network call: the given content goes straight to phwwggtv, and the result is
    /// wrapped in a cjfovxnp built with a null response.
    /// </summary>
    public async Task<cjfovxnp> ufldhsmu(string address, string content, Type type = null, object parameters = null, CancellationToken cancellationToken = default)
    {
        try
        {
            cjfovxjt result = await _pipeline.phwwggtv(address, content, type, parameters, cancellationToken);
            // No response exists on this path, so the success hook receives a freshly constructed
            // cjfovxqb.
            _pipeline.phwwggtk(address, new cjfovxqb());

            // Return the response.
            return new cjfovxnp(null) { chemnxkn = result };
        }
        catch (Exception ex)
        {
            _pipeline.phwwggtl(address, ex);
            // The bare throw keeps the original stack trace after the failure hook has seen the
            // exception.
            throw;
        }
    }

    /// <summary>
    /// Sends the request, then converts the returned content through phwwggtv. If the send fails,
    /// the failure hook may supply replacement content. If the conversion fails, a cleanup request
    /// is sent before the error is reported.
    /// </summary>
    public async Task<cjfovxnp> ufldhsmv(string address, Type type = null, object parameters = null, CancellationToken cancellationToken = default)
    {
        cjfovxmn defaults = _pipeline.gybtleno;

        // Process the overrides. Use process-level defaults unless redefined.
        cjfovxqa request = new cjfovxqa { whpsammo = address, whpsammp = defaults.ocanqtml, whpsammq = defaults.ocanqtmj, whpsammr = defaults.ocanqtmk };

        // Run pre-flight
        _pipeline.phwwggtj(request);

        // Stays null until either the send succeeds or the failure hook supplies content.
        cjfovxqb response = null;
        // Marks a response that was built from the failure hook's data rather than received, so
        // the later catch skips cleanup and a second failure report.
        bool recovered = false;
        try
        {
            // Transmit the request
            using (HttpClient client = await bqgossyd(address))
            {
                response = await cjfovxpn.cqvjywam<cjfovxqa, cjfovxqb>(client, cjfovxsb.gtvsgygr("", 62039), request, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            cjfovxnf failure = _pipeline.phwwggtl(address, ex);
            // A blank ujowkgkv means the failure hook offers no recovery, so the transport
            // exception propagates unchanged.
            if (string.IsNullOrWhiteSpace(failure.ujowkgkv))
                throw;

            recovered = true;
            // Builds a response shaped like a received one, so the conversion step below works the
            // same on both paths.
            response = new cjfovxqb { cxwkpgtv = new cjfovxpt { glefuaor = cjfovxql.gsquecww(failure.ujowkgkv) } };
        }

        try
        {
            // Content comes from cxwkpgtv.glefuaor via gsquecwy; on the recovered path this is the
            // value gsquecww produced from ujowkgkv.
            cjfovxjt result = await _pipeline.phwwggtv(address, response.cxwkpgtv.glefuaor.gsquecwy(), type, parameters, cancellationToken);
            _pipeline.phwwggtk(address, response);

            // Return the response.
            return new cjfovxnp(response) { chemnxkn = result };
        }
        catch (Exception ex)
        {
            // Cleanup only follows a real send; on the recovered path the failure was already
            // reported to phwwggtl in the first catch.
            if (!recovered)
            {
                // Cleanup failures are swallowed and we revert to standard behaviour
                try
                {
                    // Reuses the request's own values, not a fresh read of the defaults, so
                    // cleanup targets exactly what was sent.
                    cjfovxqc cleanup = new cjfovxqc { ksgobhxd = address, ksgobhxe = request.whpsammp, ksgobhxf = request.whpsammq, ksgobhxg = request.whpsammr };
                    using (HttpClient client = await bqgossyd(address))
                    {
                        await cjfovxpn.cqvjywam<cjfovxqc, cjfovxqd>(client, cjfovxsb.gtvsgygr("", 63296), cleanup, cancellationToken);
                    }
                }
                catch (Exception) { }

                // Reported after the cleanup attempt, whatever its outcome; the original
                // conversion exception is what gets rethrown.
                _pipeline.phwwggtl(address, ex);
            }

            throw;
        }
    }

    /// <summary>
    /// A single round trip with no content conversion; success goes to phwwggtm and any failure to
    /// phwwggtn before rethrowing.
    /// </summary>
    public async Task<cjfovxnq> ufldhsmw(string address, CancellationToken cancellationToken = default)
    {
        cjfovxmn configuration = _pipeline.gybtleno;

        cjfovxqc overrides = new cjfovxqc { ksgobhxd = address, ksgobhxe = configuration.ocanqtml, ksgobhxf = configuration.ocanqtmj, ksgobhxg = configuration.ocanqtmk };

        // Preflight
        _pipeline.phwwggtj(overrides);

        try
        {
            cjfovxqd response;

            // Transmit the request
            using (HttpClient client = await bqgossyd(address))
            {
                response = await cjfovxpn.cqvjywam<cjfovxqc, cjfovxqd>(client, cjfovxsb.gtvsgygr("", 62512), overrides, cancellationToken);
            }

            // Return the response.
            _pipeline.phwwggtm(address, response);
            return new cjfovxnq(response);
        }
        catch (Exception ex)
        {
            _pipeline.phwwggtn(address, ex);
            throw;
        }
    }

    /// <summary>
    /// Like ufldhsmv but without recovery: any send failure is reported to phwwggtc and rethrown,
    /// so response is non-null in the second try.
    /// </summary>
    public async Task<cjfovxnv> ufldhsmx(string address, Type type = null, object parameters = null, CancellationToken cancellationToken = default)
    {
        cjfovxmn defaults = _pipeline.gybtleno;

        // Process the overrides. Use process-level defaults unless redefined.
        cjfovxpu cloned_overrides = new cjfovxpu { tqklxywm = address, tqklxywn = defaults.ocanqtml, tqklxywo = defaults.ocanqtmj, tqklxywp = defaults.ocanqtmk };

        // Run pre-flight
        _pipeline.phwwggtj(cloned_overrides);

        cjfovxpv response = null;
        try
        {
            // Transmit the request
            using (HttpClient client = await bqgossyd(address))
            {
                response = await cjfovxpn.cqvjywam<cjfovxpu, cjfovxpv>(client, cjfovxsb.gtvsgygr("", 60859), cloned_overrides, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            _pipeline.phwwggtc(address, ex);
            throw;
        }

        try
        {
            // The content to convert sits at oiljvymj.glefuaor in this response type.
            cjfovxjt result = await _pipeline.phwwggtv(address, response.oiljvymj.glefuaor.gsquecwy(), type, parameters, cancellationToken);
            _pipeline.phwwggtb(address, response);

            // On completion, return
            return new cjfovxnv(response) { cllacbbc = result };
        }
        catch (Exception ex)
        {
            // Cleanup failures are swallowed and we revert to standard behaviour
            try
            {
                // Cleanup is keyed by the server-returned oiljvyme rather than the address, with
                // the same three values as the original request.
                cjfovxpw cleanup = new cjfovxpw { rmgwoqwp = response.oiljvyme, rmgwoqwq = cloned_overrides.tqklxywn, rmgwoqwr = cloned_overrides.tqklxywo, rmgwoqws = cloned_overrides.tqklxywp };
                using (HttpClient client = await bqgossyd(address))
                {
                    await cjfovxpn.cqvjywam<cjfovxpw, cjfovxpx>(client, cjfovxsb.gtvsgygr("", 61616), cleanup, cancellationToken);
                }
            }
            catch (Exception) { }

            // Failures in either phase go to phwwggtc; phwwggtb is only reached after a successful
            // conversion.
            _pipeline.phwwggtc(address, ex);
            throw;
        }
    }

    /// <summary>
    /// Returns failures inside a cjfovxnr built from the exception instead of throwing; only an
    /// unknown address throws, and that check sits outside the try.
    /// </summary>
    public async Task<cjfovxnr> ufldhsmy(string address, CancellationToken cancellationToken = default)
    {
        // Blow up if we don't implement the correct contract
        cjfovxrp context = _pipeline.phwwggtg(address);
        // A null context from phwwggtg means no request is built or sent.
        if (context is null)
            throw new ArgumentException($@"ArgumentException('The specified contact '{address}' does not correspond to a valid format')");

        cjfovxmn defaults = _pipeline.gybtleno;

        try
        {
            // Process the overrides. Use process-level defaults unless redefined.
            cjfovxpy cloned_overrides = new cjfovxpy { bjrkawcw = context.uhulohrz, bjrkawcx = defaults.ocanqtml, bjrkawcy = defaults.ocanqtmj, bjrkawcz = defaults.ocanqtmk };

            // Pre-flight
            _pipeline.phwwggtj(cloned_overrides);

            // Transmit the message
            cjfovxpz received;
            using (HttpClient client = await bqgossyd(address))
            {
                received = await cjfovxpn.cqvjywam<cjfovxpy, cjfovxpz>(client, cjfovxsb.gtvsgygr("", 60237), cloned_overrides, cancellationToken);
            }

            _pipeline.phwwggth(context, received);
            // bjrkawcy was set from defaults.ocanqtmj, so success and failure results carry the
            // same uleulnwe value.
            cjfovxnr response = new cjfovxnr(received) { uleulnwe = cloned_overrides.bjrkawcy, uleulnwd = context.uhulohrz };
            _pipeline.phwwggti(response);
            return response;
        }
        catch (Exception ex)
        {
            // Any exception in the try lands here, including one thrown by phwwggth or phwwggti,
            // so phwwggti can be called a second time with the failure result.
            cjfovxnr response = new cjfovxnr(ex) { uleulnwe = defaults.ocanqtmj, uleulnwd = context.uhulohrz };
            _pipeline.phwwggti(response);
            return response;
        }
    }

    /// <summary>
    /// Returns null without sending anything when phwwggtd finds no context for the address.
    /// </summary>
    public async Task<cjfovxnu> ufldhsmz(string address, CancellationToken cancellationToken = default)
    {
        // Obtain the context for this message
        cjfovxrp context;
        context = _pipeline.phwwggtd(address);
        if (context is null) return null;

        // Apply overrides
        cjfovxmn defaults = _pipeline.gybtleno;
        // The request is keyed by the context's uhulohrz rather than by the address itself.
        cjfovxpw cloned_overrides = new cjfovxpw { rmgwoqwp = context.uhulohrz, rmgwoqwq = defaults.ocanqtml, rmgwoqwr = defaults.ocanqtmj, rmgwoqws = defaults.ocanqtmk };

        // Pre-flight
        _pipeline.phwwggtj(cloned_overrides);

        try
        {
            // Transmit the message
            cjfovxpx response;
            using (HttpClient client = await bqgossyd(address))
            {
                response = await cjfovxpn.cqvjywam<cjfovxpw, cjfovxpx>(client, cjfovxsb.gtvsgygr("", 63341), cloned_overrides, cancellationToken);
            }

            // Both hooks receive the context alongside the address, unlike the address-only hooks
            // used by the other methods.
            _pipeline.phwwggte(address, context, response);
            return new cjfovxnu(response);
        }
        catch (Exception ex)
        {
            _pipeline.phwwggtf(address, context, ex);
            throw;
        }
    }

    /// <summary>
    /// Any failure, whether in the send or the conversion, goes to phwwggtp with no cleanup
    /// request.
    /// </summary>
    public async Task<cjfovxnw> ufldhsna(string address, Type type = null, object parameters = null, CancellationToken cancellationToken = default)
    {
        cjfovxmn defaults = _pipeline.gybtleno;

        // Process the overrides. Use process-level defaults unless redefined.
        cjfovxqe cloned_overrides = new cjfovxqe { ytjrndfv = address, ytjrndfw = defaults.ocanqtml, ytjrndfx = defaults.ocanqtmj, ytjrndfy = defaults.ocanqtmk };

        // Run pre-flight
        _pipeline.phwwggtj(cloned_overrides);

        try
        {
            // Transmit the request
            cjfovxqf response;
            using (HttpClient client = await bqgossyd(address))
            {
                response = await cjfovxpn.cqvjywam<cjfovxqe, cjfovxqf>(client, cjfovxsb.gtvsgygr("", 59082), cloned_overrides, cancellationToken);
            }

            cjfovxjt result = await _pipeline.phwwggtv(address, response.hjngipol.glefuaor.gsquecwy(), type, parameters, cancellationToken);
            // The success hook sees both the raw response and the converted result before the
            // wrapper is built.
            _pipeline.phwwggto(address, response, result);

            // Return the response.
            return new cjfovxnw(response) { fawaqian = cloned_overrides.ytjrndfx, fawaqiam = result };
        }
        catch (Exception ex)
        {
            _pipeline.phwwggtp(address, ex);
            throw;
        }
    }

    /// <summary>
    /// Has no try/catch and no post-call hook, so send failures propagate without any pipeline
    /// report.
    /// </summary>
    public async Task<cjfovxnt> ufldhsnb(string address, CancellationToken cancellationToken = default)
    {
        cjfovxmn defaults = _pipeline.gybtleno;
        cjfovxqg cloned_overrides = new cjfovxqg { uosuunto = address, uosuuntp = defaults.ocanqtml, uosuuntq = defaults.ocanqtmj, uosuuntr = defaults.ocanqtmk };

        // Run pre-flight
        _pipeline.phwwggtj(cloned_overrides);

        // Transmit the request
        using (HttpClient client = await bqgossyd(address))
            return new cjfovxnt(await cjfovxpn.cqvjywam<cjfovxqg, cjfovxqh>(client, cjfovxsb.gtvsgygr("", 61712), cloned_overrides, cancellationToken)) { xnwmymml = cloned_overrides.uosuuntq };
    }

    /// <summary>
    /// The request carries only the address, and the client comes from bqgossye, which takes no
    /// address and is not awaited.
    /// </summary>
    public async Task<cjfovxns> ufldhsnc(string address, CancellationToken cancellationToken = default)
    {
        cjfovxmn defaults = _pipeline.gybtleno;
        cjfovxqi cloned_overrides = new cjfovxqi
        {
            rrkdmqho = address
        };

        // Run pre-flight
        _pipeline.phwwggtj(cloned_overrides);

        // Transmit the message
        using (HttpClient client = bqgossye())
        {
            // The client is disposed only after the awaited call completes, because the return
            // sits inside the using block.
            return new cjfovxns(await cjfovxpn.cqvjywam<cjfovxqi, cjfovxqj>(client, cjfovxsb.gtvsgygr("", 58028), cloned_overrides, cancellationToken));
        }
    }
}
