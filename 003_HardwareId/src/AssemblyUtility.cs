using System;
using System.Reflection;

internal sealed class AssemblyUtility
{
	/// <summary>
	/// Assembly information attribute accessors.
	/// </summary>
	private static string? _title = null;
	private static string? _version = null;
	private static string? _copyright = null;
	public static string Title =>
		_title ??=
			Assembly.GetExecutingAssembly().GetCustomAttributes( typeof(AssemblyTitleAttribute), false ) is var attributes &&
			attributes.Length == 0 ?
				string.Empty :
				((AssemblyTitleAttribute)attributes[0]).Title;
	public static string Version =>
		_version ??=
			Assembly.GetExecutingAssembly().GetCustomAttributes( typeof(AssemblyFileVersionAttribute), false ) is var attributes &&
			attributes.Length == 0 ?
				string.Empty :
				((AssemblyFileVersionAttribute)attributes[0]).Version;
	public static string Copyright =>
		_copyright ??=
			Assembly.GetExecutingAssembly().GetCustomAttributes( typeof(AssemblyCopyrightAttribute), false ) is var attributes &&
			attributes.Length == 0 ?
				string.Empty :
				((AssemblyCopyrightAttribute)attributes[0]).Copyright;

	/// <summary>
	/// Prints the logo (header) in the way that follows GNU command line program conventions.
	/// </summary>
	public static void PrintLogo()
	{
		// Program name and version
		qqdebvvw.sadsihhi( $"{Title} version {Version}" );
		// Empty line
		qqdebvvw.sadsihhi(string.Empty);
		// Legal Copyright
		qqdebvvw.sadsihhi( Copyright.Replace( "©", "(C)" ) );
	}
}
