#pragma warning disable 1591, 0219

using System;
using System.Collections.Generic;
using System.Collections;

using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;

namespace Torsavex.Licensing {
/// <summary>
/// Предоставляет методы, которые помогают выполнять операции, зависящие от платформы
/// и связанные с языками.
/// </summary>
internal abstract class Platform
{
    /// <summary>
    /// Компонент операция сравнения, который помогает выполнить операции,
    /// учитывающие язык.
    /// </summary>
    private static readonly CompareInfo InvariantCompareInfo = CultureInfo.InvariantCulture.CompareInfo;

    /// <summary>
    /// Возвращает разделитель строк, соответствующий текущей платформе.
    /// </summary>
    internal static readonly string NewLine = GetNewLine();

    /// <summary>
    /// Возвращает разделитель строк, соответствующий текущей платформе.
    /// </summary>
    private static string GetNewLine() {
        // Read once during type initialization and then reused.
        return Environment.NewLine;
    }

    /// <summary>
    /// Пытается возвратить значение переменной среды для текущего процесса,
    /// используя данный ключ.
    /// </summary>
    internal static string GetEnvironmentVariable(string variable) {
        // A SecurityException returns null, the same as an unset variable, so callers cannot tell
        // the two apart. Other exceptions, such as one for a null name, still propagate.
        try {
            return Environment.GetEnvironmentVariable(variable);
        } catch (SecurityException) {
            // We don't have permission, so pretend the env var doesn't exist
            return null;
        }
    }

    /// <summary>
    /// Создает новое исключение по заданному сообщению.
    /// </summary>
    internal static Exception CreateNotImplementedException(string message) {
        // Returns rather than throws, so callers write throw
        // Platform.CreateNotImplementedException(...), which keeps the throw visible to flow
        // analysis.
        return new NotImplementedException(message);
    }

    /// <summary>
    /// Создает пустой список.
    /// </summary>
    internal static IList CreateArrayList() {
        return new ArrayList();
    }

    /// <summary>
    /// Создает пустой список с заданной начальной вместимостью.
    /// </summary>
    internal static IList CreateArrayList(int capacity) {
        return new ArrayList(capacity);
    }

    /// <summary>
    /// Создает список, содержащий элементы заданной коллекции.
    /// </summary>
    internal static IList CreateArrayList(ICollection collection) {
        return new ArrayList(collection);
    }

    /// <summary>
    /// Создает пустой словарь.
    /// </summary>
    internal static IDictionary CreateHashtable() {
        // Hashtable rejects null keys and returns null for a missing key instead of throwing.
        return new Hashtable();
    }

    /// <summary>
    /// Возвращает копию заданной строки, в которой все буквы
    /// преобразованы в строчные.
    /// </summary>
    internal static string ToLowerInvariant(string text) {
        // The invariant culture keeps results independent of the current culture, for example
        // Turkish dotted and dotless I. A null text throws.
        return text.ToLower(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Возвращает копию заданной строки, в которой все буквы
    /// преобразованы в прописные.
    /// </summary>
    internal static string ToUpperInvariant(string text) {
        return text.ToUpper(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Закрывает текущий поток ввода-вывода и освобождает все ресурсы,
    /// связанные с этим потоком.
    /// </summary>
    internal static void Dispose(Stream stream) {
        // Stream.Close calls Dispose(true). A null stream throws.
        stream.Close();
    }

    /// <summary>
    /// Возвращает полное имя типа для заданного объекта.
    /// </summary>
    internal static string GetTypeName(object value) {
        return value.GetType().FullName;
    }

    /// <summary>
    /// Проверяет заданное условие в отладочной сборке.
    /// </summary>
    internal static void DebugAssert(bool condition) {
        // Debug.Assert exists only in builds with DEBUG defined, but callers still evaluate
        // condition because this wrapper is always compiled.
        Debug.Assert(condition);
    }

    protected Platform() {
    }
}
}

#pragma warning restore 1591, 0219
