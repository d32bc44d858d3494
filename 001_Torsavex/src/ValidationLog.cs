/*
 * Records access to one named item and member: the access count, the last validation result and
 * the access times. Name, Member, AccessCount and LastValidationResult are plain fields with
 * public setters. The time properties and the three TrackAccess overloads run through
 * VirtualMachine.Invoke.
 */
using System;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class ValidationLog : ITrackedItem
{
    /// <summary>
    /// _firstAccessTime is not nullable, so it holds default(DateTime) until it is assigned. Only
    /// the last access time can be null.
    /// </summary>
    private DateTime _firstAccessTime;
    private DateTime? _lastAccessTime;
    private string _name;
    private string _member;
    private int _accessCount;
    private ValidationResult? _lastValidationResult;
    public string Name
    {
        get => _name;
        set => _name = value;
    }
    public string Member
    {
        get => _member;
        set => _member = value;
    }
    public int AccessCount
    {
        get => _accessCount;
        set => _accessCount = value;
    }
    public ValidationResult? LastValidationResult
    {
        get => _lastValidationResult;
        set => _lastValidationResult = value;
    }
    public DateTime FirstAccessTime => (DateTime)VirtualMachine.Invoke(4066909, null, this, null);
    public DateTime? LastAccessTime
    {
        get
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            return (DateTime?)VirtualMachine.Invoke(4063544, method, this, null);
        }
    }
    public TimeSpan? AccessTime
    {
        get
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            return (TimeSpan?)VirtualMachine.Invoke(4064139, method, this, null);
        }
    }
    /// <summary>
    /// The count and result keep their defaults here, which means zero accesses and no result.
    /// </summary>
    public ValidationLog(string name, string member)
    {
        if (name == null)
            throw new ArgumentNullException("name");
        if (member == null)
            throw new ArgumentNullException("member");
        Name = name;
        Member = member;
    }
    public void TrackAccess()
    {
        VirtualMachine.Invoke(4063993, null, this, null);
    }
    /// <summary>
    /// The overloads take nothing, a ValidationResult or a LicenseValidationException. Each packs
    /// its argument, if it has one, into the call.
    /// </summary>
    public void TrackAccess(ValidationResult validationResult)
    {
        MethodBase method = MethodBase.GetCurrentMethod();
        var args = new object[]{ validationResult };
        VirtualMachine.Invoke(4064529, method, this, args);
    }
    public void TrackAccess(LicenseValidationException validationException)
    {
        var args = new object[]{ validationException };
        VirtualMachine.Invoke(4064288, null, this, args);
    }
    /// <summary>
    /// Static helper that passes null as the target and casts the call's result to
    /// ValidationResult.
    /// </summary>
    private static ValidationResult ToValidationResult(int reasonTypeCodeValue)
    {
        var args = new object[]{ reasonTypeCodeValue };
        return (ValidationResult)VirtualMachine.Invoke(4065014, null, null, args);
    }
}
