#pragma warning disable 1591, 0219

using System.IO;

namespace Torsavex.Licensing {
/// <summary>
/// Содержит имя, каталог и размер региона памяти, разделяемого между процессами,
/// выполняющимися на платформе .NET.
/// </summary>
internal sealed class SharedMemoryOptions
{
    /// <summary>
    /// Возвращает имя, используемое для обозначения и поиска региона памяти.
    /// </summary>
    private readonly string name;

    /// <summary>
    /// Возвращает путь каталога непрозрачного файла страницы.
    /// </summary>
    private readonly string directory;

    /// <summary>
    /// Возвращает число байтов, выделяемых для региона памяти.
    /// </summary>
    private readonly long capacity;

    /// <summary>
    /// Подготавливает новый экземпляр объекта класса на основе имени и размера
    /// региона памяти; каталогом служит временный каталог.
    /// </summary>
    public SharedMemoryOptions(string name, long capacity) : this(name, Path.GetTempPath(), capacity) {
    }

    /// <summary>
    /// Подготавливает новый экземпляр объекта на основе имени, каталога и размера
    /// региона памяти.
    /// </summary>
    public SharedMemoryOptions(string name, string directory, long capacity) {
        this.name = name;
        this.directory = directory;
        // Values are stored unchecked. A null name or directory, or a capacity of zero or less, is
        // accepted here. Capacity goes unchanged to both region types, so processes sharing a Name
        // should agree on it.
        this.capacity = capacity;
    }

    /// <summary>
    /// Возвращает имя, используемое для обозначения и поиска региона памяти.
    /// </summary>
    public string Name {
        get { return this.name; }
    }

    /// <summary>
    /// Возвращает путь каталога непрозрачного файла страницы.
    /// </summary>
    public string Directory {
        get { return this.directory; }
    }

    /// <summary>
    /// Возвращает число байтов, выделяемых для региона памяти.
    /// </summary>
    public long Capacity {
        get { return this.capacity; }
    }
}
}

#pragma warning restore 1591, 0219
