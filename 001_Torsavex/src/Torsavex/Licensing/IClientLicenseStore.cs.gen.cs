#pragma warning disable 1591, 0219


namespace Torsavex.Licensing {
/// <summary>Хранилище сведений о лицензии службы.</summary>
internal sealed class InternalServiceLicenseStore : kqbemoic, IServiceLicenseStore
{
    /// <summary>
    /// Ключ пользователя.
    /// </summary>
    private string userKey;

    /// <summary>
    /// Токен лицензии.
    /// </summary>
    private string licenseToken;

    /// <summary>
    /// Ключ лицензии.
    /// </summary>
    private byte[] licenseKey;

    /// <summary>
    /// Возвращает или задает число неудачных попыток проверки лицензии на этом
    /// компьютере.
    /// </summary>
    private int numberOfFailedAttempts;

    /// <summary>
    /// Возвращает или задает ключ пользователя.
    /// </summary>
    public string UserKey { get { return this.userKey; } set { this.userKey = value; } }

    /// <summary>
    /// Возвращает или задает токен лицензии.
    /// </summary>
    public string LicenseToken { get { return this.licenseToken; } set { this.licenseToken = value; } }

    /// <summary>
    /// Возвращает или задает ключ лицензии.
    /// </summary>
    public byte[] LicenseKey { get { return this.licenseKey; } set { this.licenseKey = value; } }

    /// <summary>
    /// Возвращает или задает число неудачных попыток проверки лицензии на этом
    /// компьютере.
    /// </summary>
    public int NumberOfFailedAttempts { get { return this.numberOfFailedAttempts; } set { this.numberOfFailedAttempts = value; } }

    /// <summary>Возвращает признак загрузки лицензии.</summary>
    public bool IsLoaded { get { return (object)this.UserKey != null; } }

    /// <summary>
    /// Подготавливает новый экземпляр класса на основе идентификатора продукта.
    /// </summary>
    public InternalServiceLicenseStore(string productId) : base(productId) {
    }

    /// <summary>
    /// Сохраняет сведения о лицензии.
    /// </summary>
    public void Save() {
        // IsLoaded checks only UserKey, so after Save and Load a null LicenseToken or LicenseKey
        // still counts as loaded.
        kqbemosj.uivysoxr(3531369, null, this, null);
    }

    /// <summary>
    /// Загружает сохраненные ранее сведения о лицензии.
    /// </summary>
    public void Load() {
        // LicenseKey returns and stores the caller's array reference. NumberOfFailedAttempts has
        // no bounds, so zero, negative or large counts are kept as given.
        kqbemosj.uivysoxr(3532700, null, this, null);
    }
}
}

#pragma warning restore 1591, 0219
