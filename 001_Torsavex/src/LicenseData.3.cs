/*
 * Holds a license's key, customer, product, edition and expiry as strings. Property accessors,
 * Parse and ToString each route through CallDispatcher under per-member keys, while the two
 * constructors set fields directly. The internal constructor leaves every field null, and the
 * public one requires a key and stores a product.
 */
using System;

internal sealed class LicenseData {
  private string key;
  private string customer;
  private string product;
  private string edition;
  private string expiry;

  public string Key {
    get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE27D", new object[] { this }); }
    set { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE27E", new object[] { this, value }); }
  }

  public string Customer {
    get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE27F", new object[] { this }); }
    set { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE280", new object[] { this, value }); }
  }

  public string Product {
    get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE281", new object[] { this }); }
    set { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE282", new object[] { this, value }); }
  }

  public string Edition {
    get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE283", new object[] { this }); }
    set { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE284", new object[] { this, value }); }
  }

  /// <summary>
  /// Expiry has no setter, so code outside the class can only read it.
  /// </summary>
  public string Expiry {
    get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE285", new object[] { this }); }
  }

  /// <summary>
  ///   Creates an instance from its text form.
  /// </summary>
  public static LicenseData Parse(string text) { return (LicenseData)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE286", new object[] { text }); }

  internal LicenseData() {}

  public LicenseData (string key, string product)
  {
    // The key is checked before any field is assigned, so a null key throws without storing
    // anything. Product is not checked and may be null, and customer, edition and expiry stay
    // null.
    if (key == null)
      throw new System.ArgumentNullException (MessageResolver.lrqmisdormlkayafmprtwlycfvupkp("\uE911\uE91E\uE912\uE91A", 59738));

    this.key = key;
    this.product = product;
  }

  public override string ToString() { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE287", new object[] { this }); }
}
