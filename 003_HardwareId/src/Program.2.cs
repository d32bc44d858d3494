using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

internal sealed class Program
{
	public static readonly Program Instance = new Program();
	private List<string>? _arguments;
	private bool _showHeader;
	private string? _consoleArguments;
	private bool _interactive;
	private int _length;
	private byte[]? _text;
	private int? _cost;

	/// <summary>
	/// Gets or sets a value indicating whether the headers (logo) should be printed out.
	/// </summary>
	public bool ShowHeader
	{
		get => _showHeader;
		set => _showHeader = value;
	}

	/// <summary>
	/// Sets console arguments.
	/// </summary>
	public string ConsoleArguments
	{
		set => _consoleArguments = value;
	}

	/// <summary>
	/// Sets a value indicating whether the application should enter interactive mode.
	/// </summary>
	public bool Interactive
	{
		set => _interactive = value;
	}

	/// <summary>
	/// Gets or sets a value indicating the length of the text in bytes.
	/// </summary>
	public int Length { get => _length; set => _length = value; }

	/// <summary>
	/// Gets or sets the text.
	/// </summary>
	public byte[]? Text { get => _text; set => _text = value; }

	/// <summary>
	/// Gets or sets the count of iterations.
	/// </summary>
	public int? Cost { get => _cost; set => _cost = value; }

	/// <summary>
	/// Gets the argument filenames.
	/// </summary>
	public List<string> Arguments { get => _arguments ??= new(); internal set => _arguments = value; }

	/// <summary>
	/// Runs the program.
	/// </summary>
	internal void Run()
	{
		// show header
		if ( ShowHeader )
			AssemblyUtility.PrintLogo();
		LoadAssemblies();
		var length = Length;
		if ( length == 0 )
			length = 32;
		var text = Text;
		qqdebwae generator = new(length);
		if ( text is not null )
			generator.tjqulrbc = text;
		qqdebvvw.sadsihhi( qqdebwev.pgnfnahx("", 59096), generator.htpxghgz(Cost ?? 5) );
		if (text is not null && text.Length != 0)
		{
			qqdebvzx renderer = new();
			qqdebvvw.sadsihhi( qqdebwev.pgnfnahx("", 60390), renderer.tixqiepq(text) );
		}
	}

	private void LoadAssemblies()
	{
		foreach ( var item in Arguments )
		{
			try
			{
				var assembly = LoadAssemblyFile(item);
				GetShellExtensions(assembly);
			}
			catch(Exception e)
			{
				throw new ApplicationException( string.Format(qqdebwev.pgnfnahx("", 58842), item, e.Message), e );
			}
		}
	}

	private Assembly LoadAssemblyFile(string filename)
	{
		return File.Exists( filename ) ?
			Assembly.LoadFile( Path.GetFullPath( filename ) ) :
			Assembly.Load( filename );
	}

	private void GetShellExtensions( Assembly assembly )
	{
		var services = new[] { typeof( qqdebwbd ), typeof( qqdebwaj ), typeof( qqdebwas ) };
		var exportedTypes = assembly.GetExportedTypes()
			.Where(
				exportedType =>
					services.Any(
						candidate => candidate.IsAssignableFrom(exportedType)
					)
			).ToArray();
		if ( exportedTypes.Length == 0 )
			return;
		var container = qqdebwbi.tjtgwtnb;
		foreach ( var type in exportedTypes )
		{
			try
			{
				var instance = Activator.CreateInstance( type );
				foreach ( var service in services.Where( candidate => candidate.IsAssignableFrom( type ) ) )
				{
					container.dhlfvean( service, instance );
				}
			}
			catch ( Exception e )
			{
				throw new ApplicationException( string.Format(qqdebwev.pgnfnahx("", 62190), type.FullName, e.Message), e );
			}
		}
	}
}
