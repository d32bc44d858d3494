/*
 * Wraps an existing ILicense and forwards every property read and write to it, so changes made
 * through the proxy land on the wrapped object. It derives from License and overrides LicenseKey
 * and Dispose. On disposal it passes the call on to the wrapped license when that object
 * implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torsavex.Licensing;

internal sealed class LicenseProxy : License, ILicense
{
  private ILicense innerLicense;

  public LicenseProxy(ILicense license)
  {
    // Rejecting null here lets every forwarder use innerLicense without a check.
    if (license == null)
      throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 57764));
    this.innerLicense = license;
  }

  /// <summary>
  /// The finalizer calls Dispose(false), which does nothing, so finalization never touches the
  /// wrapped license, which may already have been finalized.
  /// </summary>
  ~LicenseProxy() => this.Dispose(false);

  public ICollection<string> Assemblies => this.innerLicense.Assemblies;

  public ICollection<string> Components => this.innerLicense.Components;

  public DateTime? ExpireDate
  {
    get => this.innerLicense.ExpireDate;
    set => this.innerLicense.ExpireDate = value;
  }

  public DateTime? SupportExpireDate
  {
    get => this.innerLicense.SupportExpireDate;
    set => this.innerLicense.SupportExpireDate = value;
  }

  public ICollection<Feature> Features => this.innerLicense.Features;

  public ICollection<Field> Fields => this.innerLicense.Fields;

  public string Id
  {
    get => this.innerLicense.Id;
    set => this.innerLicense.Id = value;
  }

  public DateTime? IssueDate
  {
    get => this.innerLicense.IssueDate;
    set => this.innerLicense.IssueDate = value;
  }

  public Licensee Licensee
  {
    get => this.innerLicense.Licensee;
    set => this.innerLicense.Licensee = value;
  }

  /// <summary>
  /// LicenseKey is read-only and overrides the base License member, while most of the other
  /// forwarders also have setters.
  /// </summary>
  public override string LicenseKey => this.innerLicense.LicenseKey;

  public Product Product
  {
    get => this.innerLicense.Product;
    set => this.innerLicense.Product = value;
  }

  public ICollection<Restriction> Restrictions => this.innerLicense.Restrictions;

  public string Type
  {
    get => this.innerLicense.Type;
    set => this.innerLicense.Type = value;
  }

  public int? Sites
  {
    get => this.innerLicense.Sites;
    set => this.innerLicense.Sites = value;
  }

  public override void Dispose()
  {
    this.Dispose(true);
    // Suppressing finalization after explicit disposal keeps the finalizer from running later.
    GC.SuppressFinalize((object) this);
  }

  private void Dispose(bool disposing)
  {
    // Only explicit disposal reaches the wrapped object, and only when it implements IDisposable;
    // otherwise nothing is released.
    if (disposing && this.innerLicense is IDisposable)
      ((IDisposable) this.innerLicense).Dispose();
  }
}
