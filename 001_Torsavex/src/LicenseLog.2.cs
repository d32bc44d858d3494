using System;
using System.Collections.Generic;

/// <summary>
///   This class provides access to a trace log of the license validation.
/// </summary>
internal sealed class LicenseLog
{
  /// <summary>
  /// Lets callers skip building costly log data when logging for the given id is turned off.
  /// </summary>
  public static bool IsEnabled ( int id ) { return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE22C", new object[] { id }); }

  /// <summary>
  /// Logs an event with no payload. The id alone identifies the event.
  /// </summary>
  public static void Log ( int id ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE22D", new object[] { id }); }

  /// <param name="id">
  ///   Log identifier.
  /// </param>
  /// <param name="results">
  ///   Results from the license verification.
  /// </param>
  public static void LogResults ( int id, System.Collections.Generic.IEnumerable<Torsavex.Licensing.LicenseValidationResult> results ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE22E", new object[] { id, results }); }

  /// <summary>
  ///   Converts an integer code to a license status.
  /// </summary>
  public static Torsavex.Licensing.LicenseStatus GetStatus ( int code ) { return (Torsavex.Licensing.LicenseStatus)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE22F", new object[] { code }); }

  /// <summary>
  /// Takes no arguments, so it acts on shared static log state.
  /// </summary>
  public static void Reset() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE230", new object[] { }); }

  /// <summary>
  /// The exception is optional. When it is left out, null is passed on and only the id is logged.
  /// </summary>
  public static void LogException ( int id, System.Exception exception = null ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE231", new object[] { id, exception }); }

  /// <param name="id">
  ///   Log identifier.
  /// </param>
  /// <param name="results">
  ///   Results from the license verification.
  /// </param>
  public static void LogResultsSummary ( int id, System.Collections.Generic.IEnumerable<Torsavex.Licensing.LicenseValidationResult> results ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE232", new object[] { id, results }); }
}
