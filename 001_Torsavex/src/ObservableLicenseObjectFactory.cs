using System;

using Torsavex.Licensing;

/// <summary>
/// Provides an implementation of <see cref="ILicenseFactory"/> that falls back
/// to another factory and listens for object updates.
/// </summary>
internal sealed class ObservableLicenseObjectFactory : LicenseObjectFactory, IObjectListener
{
    /// <summary>
    /// Assigned without a null check; a null factory throws only when a name that the base class
    /// does not handle is requested.
    /// </summary>
    private ILicenseFactory innerFactory;
    private Boolean isTracking;
    /// <summary>
    /// Never assigned in the code shown, so it stays null unless something else sets it.
    /// </summary>
    private iovmoqqi stateListener;

    /// <summary>
    /// Gets the internal state listener.
    /// </summary>
    public iovmoqqi StateListener
    {
        get { return stateListener; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableLicenseObjectFactory"/> class.
    /// </summary>
    /// <param name="factory">An implementation of <see cref="ILicenseFactory"/> that will provide the actual object instances.</param>
    public ObservableLicenseObjectFactory(ILicenseFactory factory)
    {
        // The base factory is tried first for every name, and this inner factory only when the
        // base returns null.
        innerFactory = factory;
    }

    /// <summary>
    /// Creates a new feature instance.
    /// </summary>
    public override Feature CreateFeature(String typeName)
    {
        // Base-class names take priority, so the inner factory cannot replace a type that the base
        // already handles.
        Feature feature = base.CreateFeature(typeName);
        if (feature == null)
        {
            feature = innerFactory.CreateFeature(typeName);
        }
        return feature;
    }

    /// <summary>
    /// Creates a new field instance.
    /// </summary>
    public override Field CreateField(String typeName)
    {
        Field field = base.CreateField(typeName);
        if (field == null)
        {
            field = innerFactory.CreateField(typeName);
        }
        return field;
    }

    /// <summary>
    /// Creates a new restriction instance.
    /// </summary>
    public override Restriction CreateRestriction(String typeName)
    {
        Restriction restriction = base.CreateRestriction(typeName);
        if (restriction == null)
        {
            restriction = innerFactory.CreateRestriction(typeName);
        }
        return restriction;
    }

    /// <summary>
    /// Creates a new signature provider instance.
    /// </summary>
    public override ISignatureProvider CreateSignatureProvider(String typeName)
    {
        ISignatureProvider provider = base.CreateSignatureProvider(typeName);
        if (provider == null)
        {
            provider = innerFactory.CreateSignatureProvider(typeName);
        }
        return provider;
    }

    /// <summary>
    /// Enables internal state tracking.
    /// </summary>
    public void EnableTracking()
    {
        isTracking = true;
    }

    /// <summary>
    /// Disables internal state tracking.
    /// </summary>
    public void DisableTracking()
    {
        isTracking = false;
    }

    /// <summary>
    /// Invoked when an object is initialized.
    /// </summary>
    /// <param name="source">The object that was initialized.</param>
    /// <param name="args">Any parameters passed to the object during initialization.</param>
    public void Update(IObservableObject source, params Object[] args)
    {
        try
        {
            // Update does nothing until EnableTracking has been called.
            if (isTracking)
            {
                // Only a call with exactly two arguments is acted on; any other argument shape is
                // ignored.
                if (args != null)
                {
                    if (args.Length == 2)
                    {
                        if (args[0] is String)
                        {
                            if (args[1] is String)
                            {
                                // This branch and the next are independent ifs, but args[1] cannot
                                // be both a String and an iovmoqov.
                                TrackValue((String)args[0], (String)args[1]);
                            }
                            if (args[1] is iovmoqov)
                            {
                                iovmoqov invocation = (iovmoqov)args[1];
                                if (invocation.Length > 0 
                                    && invocation.wbabues is String 
                                    && invocation.Method == "ValueOf")
                                {
                                    TrackTypeName((String)args[0], (String)invocation.wbabues);
                                }
                            }
                        }
                        else if (args[0] is iovmoqov)
                        {
                            iovmoqov invocation = (iovmoqov)args[0];
                            // In this branch args[1] is cast straight to String; a non-string
                            // value throws and is then swallowed by the catch below.
                            if (invocation.Length > 0 && invocation.wbabues is String)
                            {
                                TrackInvocation((String)invocation.wbabues, (String)args[1], invocation);
                            }
                        }
                    }
                }
            }
        }
        catch { }
    }

    private void TrackValue(String key, String value)
    {
        // Keys are matched after ToLower, which uses the current culture; only "vkey" is handled
        // and all other keys are ignored.
        switch (key.ToLower())
        {
            case "vkey":
                Type valueType = Type.GetType("System.Decimal");
                // Throws while stateListener is null; the catch in Update absorbs it.
                stateListener.wsatushu(key, value, "ValueOf", new Object[] { value }, valueType);
                break;
        }
    }

    private void TrackTypeName(String key, String typeName)
    {
    }

    private void TrackInvocation(String key, String value, iovmoqov invocation)
    {
        // Each recognised key runs the same steps: look up a tracker for the key, create from the
        // value and invocation, then flush. A null tracker is skipped.
        switch (key.ToLower())
        {
            case "random":
                iovmosqaw randomTracker = stateListener.weopesfw(key);
                if (randomTracker != null)
                {
                    randomTracker.Create(value, invocation);
                    randomTracker.Flush();
                }
                break;
            case "username":
                iovmosqaw userNameTracker = stateListener.weopesfw(key);
                if (userNameTracker != null)
                {
                    userNameTracker.Create(value, invocation);
                    userNameTracker.Flush();
                }
                break;
            case "vkey":
                iovmosqaw keyTracker = stateListener.weopesfw(key);
                if (keyTracker != null)
                {
                    keyTracker.Create(value, invocation);
                    keyTracker.Flush();
                }
                break;
        }
    }
}
