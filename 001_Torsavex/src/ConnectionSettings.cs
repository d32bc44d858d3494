using System;
using System.Text;

/// <summary>
///   This class holds the settings of a data connection.
/// </summary>
internal sealed class ConnectionSettings
{
  #region Public properties

  /// <summary>
  ///   The data source of the connection.
  /// </summary>
  public string DataSource
  {
    get { return _dataSource; }
    // Every setter clears the cached text, so ConnectionString is rebuilt from current values on
    // its next read.
    set { _dataSource = value; _connectionString = null; }
  }

  /// <summary>
  ///   The user id used for the connection.
  /// </summary>
  public string UserId
  {
    get { return _userId; }
    set { _userId = value; _connectionString = null; }
  }

  /// <summary>
  ///   The password used for the connection.
  /// </summary>
  public string Password
  {
    get { return _password; }
    set { _password = value; _connectionString = null; }
  }

  /// <summary>
  ///   The database of the connection.
  /// </summary>
  public string Database
  {
    get { return _database; }
    set { _database = value; _connectionString= null; }
  }

  /// <summary>
  ///   Flag indicating whether integrated security is used or not.
  /// </summary>
  public bool IntegratedSecurity
  {
    // The two flags are write-only; they are read back only through the composed connection
    // string.
    set { _integratedSecurity = value; _connectionString = null; }
  }

  /// <summary>
  ///   Flag indicating whether security info is persisted or not.
  /// </summary>
  public bool PersistSecurityInfo
  {
    set { _persistSecurityInfo = value; _connectionString = null; }
  }

  /// <summary>
  ///   Returns the connection string composed from the settings.
  /// </summary>
  public string ConnectionString
  {
    get
    {
      // The cache holds until any setter runs; a null cache means the text must be composed again.
      if (_connectionString != null)
      {
        return _connectionString;
      }
      var sb = new StringBuilder();
      sb.Append(_dataSource);
      // An empty password is left out entirely, unlike user and database, which keep their key
      // when empty.
      if (!string.IsNullOrEmpty(_password))
      {
        sb.Append(",");
        sb.Append("licenseId=");
        sb.Append(_password);
      }
      if (_userId != null)
      {
        sb.Append(",");
        sb.Append("customer=");
        // An empty user is written as two quote marks so the key still carries a visible value;
        // null omits the key.
        sb.Append(_userId.Length == 0 ? "\"\"" : _userId);
      }
      if (_database != null)
      {
        sb.Append(",");
        sb.Append("licenseName=");
        sb.Append(_database.Length == 0 ? "\"\"" : _database);
      }
      if (_integratedSecurity)
      {
        // Flags appear only when true, so a false flag and an absent key read back the same way.
        sb.Append(",signed=true");
      }
      if (_persistSecurityInfo)
      {
        sb.Append(",strict=true");
      }
      _connectionString = sb.ToString();
      return _connectionString;
    }
  }

  #endregion

  #region Parsing code

  /// <summary>
  ///   Parses the connection settings from a string.
  /// </summary>
  public static ConnectionSettings Parse(string s)
  {
    if (s == null)
    {
      throw new ArgumentNullException(@"s");
    }
    if (s.Length == 0)
    {
      throw new ArgumentException(@"The license data is empty!");
    }

    // split up the generic key parameters
    var result = new ConnectionSettings();
    // Values holding a comma or an equals sign cannot be stored, since splitting on either would
    // cut them apart.
    var parameters = s.Split(new[] { ',' });
    for (var idx = 0; idx < parameters.Length; idx++)
    {
      // only the first parameter has a different syntax (name only)
      var p = parameters[idx].Trim();
      // The first part is the data source with no key; for example "Acme,customer=7" gives data
      // source "Acme" and user "7".
      if (idx == 0)
      {
        result.DataSource = p;
        continue;
      }

      // now split each paramter into name and value parts
      var param = p.Split(new[] { '=' });
      // Each later part must hold exactly one equals sign, otherwise the whole text is rejected.
      if (param.Length != 2)
      {
        throw new ArgumentException(@"Invalid license data encountered!");
      }

      // and assign the parameter to the matching setting
      var name = param[0].ToLowerInvariant();
      if (name == @"customer" || name == @"customerid")
      {
        // A quoted empty value is kept as the two quote characters here, not turned back into an
        // empty string.
        result.UserId = param[1];
      }
      else if (name == @"licenseid")
      {
        result.Password = param[1];
      }
      else if (name == @"licensename")
      {
        result.Database = param[1];
      }
      else if (name == @"signed")
      {
        var value = param[1];
        // Any value other than "true", in any case, sets the flag to false.
        result.IntegratedSecurity = @"true".Equals(value, StringComparison.OrdinalIgnoreCase);
      }
      else if (name == @"strict")
      {
        var value = param[1];
        result.PersistSecurityInfo = @"true".Equals(value, StringComparison.OrdinalIgnoreCase);
      }
    }

    return result;
  }

  #endregion

  #region Internal variables

  /// <summary>
  ///   Holds the data source.
  /// </summary>
  private string _dataSource;

  /// <summary>
  ///   Holds the user id.
  /// </summary>
  private string _userId;

  /// <summary>
  ///   Holds the password.
  /// </summary>
  private string _password;

  /// <summary>
  ///   Holds the database.
  /// </summary>
  private string _database;

  /// <summary>
  ///   Holds the integrated security flag.
  /// </summary>
  private bool _integratedSecurity;

  /// <summary>
  ///   Holds the persist security info flag.
  /// </summary>
  private bool _persistSecurityInfo;

  /// <summary>
  ///   Holds the cached composited connection string.
  /// </summary>
  private string _connectionString;

  #endregion

  #region Default constructor

  /// <summary>
  ///   Default constructor.
  /// </summary>
  internal ConnectionSettings()
  {
  }

  /// <summary>
  ///   Constructor taking a data source.
  /// </summary>
  public ConnectionSettings(string companyName)
  {
    if (companyName == null)
    {
      throw new ArgumentNullException(@"companyName");
    }
    this._dataSource = companyName;
  }

  /// <summary>
  ///   Constructor taking a data source and a password.
  /// </summary>
  public ConnectionSettings(string companyName, string password)
  {
    if (companyName == null)
    {
      throw new ArgumentNullException(@"companyName");
    }
    this._dataSource = companyName;
    this._password = password;
  }

  #endregion

  #region ToString members

  /// <summary>
  ///   Returns the connection string of these settings.
  /// </summary>
  public override string ToString()
  {
    return ConnectionString;
  }

  #endregion
}
