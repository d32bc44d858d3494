/*
 * Gathers what is known about one license: its identity, type, dates, licensee and product
 * details, and any validation error. It also holds three dictionaries of ValidationLog records,
 * for features, fields and restrictions, keyed by LicenseItemTrackingKey. Most properties have
 * private setters, so outside code fills them through SetLicense, whose work runs through
 * VirtualMachine.Invoke. ValidationError stays publicly settable. The TrackedFeatures,
 * TrackedFields and TrackedRestrictions sequences are also produced by VirtualMachine.Invoke.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Torsavex.Licensing;

internal sealed class LicenseTrackingInfo : ILicenseTrackingInfo
{
    private ILicense _license;
    private Exception _validationError;
    private string _licenseId;
    private string _licenseType;
    /// <summary>
    /// These are nullable, so an unset type code or date reads as null rather than zero or
    /// DateTime.MinValue.
    /// </summary>
    private int? _licenseTypeCode;
    private DateTime? _issueDate;
    private DateTime? _expireDate;
    private DateTime? _supportExpireDate;
    private string _licenseeName;
    private string _licenseeCompany;
    private string _productName;
    private string _productVersion;
    /// <summary>
    /// The three log dictionaries are readonly and created in the constructor. They are never null,
    /// and a caller holding one sees every later change to it.
    /// </summary>
    private readonly Dictionary<LicenseItemTrackingKey, ValidationLog> _featureLogs;
    private readonly Dictionary<LicenseItemTrackingKey, ValidationLog> _fieldLogs;
    private readonly Dictionary<LicenseItemTrackingKey, ValidationLog> _restrictionLogs;
    public ILicense License
    {
        get => _license;
        private set => _license = value;
    }
    /// <summary>
    /// This is the only property with a public setter, so callers can attach or clear a validation
    /// error at any time.
    /// </summary>
    public Exception ValidationError
    {
        get => _validationError;
        set => _validationError = value;
    }
    public string LicenseId
    {
        get => _licenseId;
        private set => _licenseId = value;
    }
    public string LicenseType
    {
        get => _licenseType;
        private set => _licenseType = value;
    }
    public int? LicenseTypeCode
    {
        get => _licenseTypeCode;
        private set => _licenseTypeCode = value;
    }
    public DateTime? IssueDate
    {
        get => _issueDate;
        private set => _issueDate = value;
    }
    public DateTime? ExpireDate
    {
        get => _expireDate;
        private set => _expireDate = value;
    }
    public DateTime? SupportExpireDate
    {
        get => _supportExpireDate;
        private set => _supportExpireDate = value;
    }
    public string LicenseeName
    {
        get => _licenseeName;
        private set => _licenseeName = value;
    }
    public string LicenseeCompany
    {
        get => _licenseeCompany;
        private set => _licenseeCompany = value;
    }
    public string ProductName
    {
        get => _productName;
        private set => _productName = value;
    }
    public string ProductVersion
    {
        get => _productVersion;
        private set => _productVersion = value;
    }
    /// <summary>
    /// Returns the live dictionary, not a copy, so callers can add or remove logs directly.
    /// </summary>
    public Dictionary<LicenseItemTrackingKey, ValidationLog> FeatureLogs
    {
        get => _featureLogs;
    }
    public Dictionary<LicenseItemTrackingKey, ValidationLog> FieldLogs
    {
        get => _fieldLogs;
    }
    public Dictionary<LicenseItemTrackingKey, ValidationLog> RestrictionLogs
    {
        get => _restrictionLogs;
    }
    /// <summary>
    /// The sequence comes from VirtualMachine.Invoke, given the current method's MethodBase, and is
    /// cast to IEnumerable&lt;ITrackedItem&gt;.
    /// </summary>
    public IEnumerable<ITrackedItem> TrackedFeatures
    {
        get
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            return (IEnumerable<ITrackedItem>)VirtualMachine.Invoke(4065695, method, this, null);
        }
    }
    public IEnumerable<ITrackedItem> TrackedFields
    {
        get
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            return (IEnumerable<ITrackedItem>)VirtualMachine.Invoke(4069852, method, this, null);
        }
    }
    public IEnumerable<ITrackedItem> TrackedRestrictions
    {
        get
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            return (IEnumerable<ITrackedItem>)VirtualMachine.Invoke(4072520, method, this, null);
        }
    }
    public LicenseTrackingInfo()
    {
        _featureLogs = new Dictionary<LicenseItemTrackingKey, ValidationLog>();
        _fieldLogs = new Dictionary<LicenseItemTrackingKey, ValidationLog>();
        _restrictionLogs = new Dictionary<LicenseItemTrackingKey, ValidationLog>();
    }
    /// <summary>
    /// Passes the license, in a one-element array, and this method's MethodBase to
    /// VirtualMachine.Invoke.
    /// </summary>
    public void SetLicense(ILicense license)
    {
        MethodBase method = MethodBase.GetCurrentMethod();
        var args = new object[]{ license };
        VirtualMachine.Invoke(4179255, method, this, args);
    }
}
