/*
 * Wraps an optional inner license factory. Each Create method asks the inner factory first and
 * uses the base implementation when there is no inner factory or it returns null. Features, fields
 * and non-null restrictions are attached to this factory as their listener, so their changes reach
 * Update. Update forwards each change to the license store service, adding the owner name to the
 * arguments.
 */
using Torsavex.Licensing;

internal sealed class DelegatingLicenseFactory : LicenseFactoryBase, IObjectListener
{
    private ILicenseFactory inner;

    private string ownerName;

    /// <summary>
    /// While true, Update forwards nothing; EnableListening sets this flag and DisableListening
    /// clears it.
    /// </summary>
    private bool suppressUpdates;

    public string OwnerName
    {
        get { return this.ownerName; }
    }

    public DelegatingLicenseFactory(
            ILicenseFactory inner,
            string applicationPath)
    {
        this.inner = inner;
        // The owner name is the application path, which Update appends to every forwarded change.
        this.ownerName = applicationPath;
    }

    public override Feature CreateFeature(
            string name)
    {
        var f = this.inner == null ?
                null :
                this.inner.CreateFeature(name);
        f = f == null ? base.CreateFeature(name) : f;
        f.Attach(this);

        return f;
    }

    public override Field CreateField(
            string name)
    {
        var f = this.inner == null ?
                null :
                this.inner.CreateField(name);
        f = f == null ? base.CreateField(name) : f;
        f.Attach(this);

        return f;
    }

    public override Restriction CreateRestriction(
            string type)
    {
        var r = this.inner == null ?
                null :
                this.inner.CreateRestriction(type);
        r = r == null ? base.CreateRestriction(type) : r;

        // A restriction type may yield null from both factories; null is returned without being
        // attached.
        if (r != null)
        {
            r.Attach(this);
        }

        return r;
    }

    public override ISignatureProvider CreateSignatureProvider(
            string name)
    {
        var v = this.inner == null ?
                null :
                this.inner.CreateSignatureProvider(name);

        // Signature providers are not attached, so they never report changes through Update.
        return v == null ? base.CreateSignatureProvider(name) : v;
    }

    public void EnableListening()
    {
        this.suppressUpdates = true;
    }

    public void DisableListening()
    {
        this.suppressUpdates = false;
    }

    public void Update(
            IObservableObject source,
            params object[] args)
    {
        if (!this.suppressUpdates)
        {
            var listener =
                    (ILicenseStore)Torsavex.Licensing.LicenseServices.Current.GetService(
                            typeof(ILicenseStore));

            if (listener != null)
            {
                // The arguments are copied so the owner name can go last; for example (x) is
                // forwarded as (x, OwnerName).
                var a = new System.Collections.Generic.List<object>(args);
                a.Add(this.OwnerName);

                listener.Update(source, a.ToArray());
            }
        }
    }
}
