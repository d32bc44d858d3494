/*
 * Extends LicenseFactory and listens to observable objects. It overrides the four named-creation
 * methods and routes them, along with Update and the private track helpers, through
 * VirtualMachine.Invoke. It holds the factory given at construction, a tracking flag switched by
 * StartTracking and StopTracking, and a LicenseTrackingInfo exposed through TrackingInfo. The
 * helpers record features and fields by name and member, and restrictions together with a
 * LicenseValidationException.
 */
using System.Reflection;
using Torsavex.Licensing;

internal sealed class ValidationTracker : LicenseFactory, IObjectListener
{
    private ILicenseFactory _factory;
    private bool _isTracking;
    private LicenseTrackingInfo _trackingInfo;
    public LicenseTrackingInfo TrackingInfo
    {
        get => (LicenseTrackingInfo)VirtualMachine.Invoke(3262974, null, this, null);
    }
    public ValidationTracker(ILicenseFactory factory)
    {
        _factory = factory;
    }
    public override Torsavex.Licensing.Feature CreateFeature(string name)
    {
        var args = new object[]{ name };
        return (Torsavex.Licensing.Feature)VirtualMachine.Invoke(3262562, null, this, args);
    }
    public override Torsavex.Licensing.Field CreateField(string name)
    {
        var args = new object[]{ name };
        return (Torsavex.Licensing.Field)VirtualMachine.Invoke(3263174, null, this, args);
    }
    public override Torsavex.Licensing.Restriction CreateRestriction(string name)
    {
        var args = new object[]{ name };
        return (Torsavex.Licensing.Restriction)VirtualMachine.Invoke(3263090, null, this, args);
    }
    public override ISignatureProvider CreateSignatureProvider(string name)
    {
        var args = new object[]{ name };
        return (ISignatureProvider)VirtualMachine.Invoke(3263985, null, this, args);
    }
    /// <summary>
    /// Both switches only flip the flag, without locking, and can be called in any order or more
    /// than once.
    /// </summary>
    public void StartTracking()
    {
        _isTracking = true;
    }
    public void StopTracking()
    {
        _isTracking = false;
    }
    /// <summary>
    /// The params array goes in as one element next to the subject, so the call always receives two
    /// arguments, however many args were passed.
    /// </summary>
    public void Update(IObservableObject subject, params object[] args)
    {
        var arguments = new object[]{
            subject,
            args
        };
        VirtualMachine.Invoke(3269975, null, this, arguments);
    }
    private void TrackFeature(string name, string member)
    {
        MethodBase method = MethodBase.GetCurrentMethod();
        var args = new object[]{
            name,
            member
        };
        VirtualMachine.Invoke(3264397, method, this, args);
    }
    private void TrackField(string name, string member)
    {
        var args = new object[]{
            name,
            member
        };
        VirtualMachine.Invoke(3260655, null, this, args);
    }
    private void TrackRestriction(string name, string member, LicenseValidationException error)
    {
        var args = new object[]{
            name,
            member,
            error
        };
        VirtualMachine.Invoke(3261126, null, this, args);
    }
}
