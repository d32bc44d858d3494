using System.Linq;
using System;

/// <summary>
/// The main entry point for the application.
/// </summary>
internal sealed class EntryPoint
{
	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	/// <param name="args">The command line arguments.</param>
	[MTAThread]
	private static int Main(string[] args)
	{
		var exitCode = 0;
		Console.CancelKeyPress += OnCancelKeyPress;
		try
		{
			    var program = Program.Instance;
			    exitCode = qqdebvwi.sxgqtsta(args, program);
			    if ( exitCode == 0 )
			    {
				    program.ConsoleArguments = string.Join( qqdebwev.pgnfnahx("", 58579), args );
				    program.Run();
			    }
			    else if ( exitCode == 2 )
			    {
				    exitCode = 0;
			    }
		}
		catch (Exception e)
		{
			exitCode = 1;
			qqdebvvw.sadsihhg(e);
		}
		finally
		{
			try
			{
				Console.ResetColor();	// Tries to reset back the color of the console.
			}
			catch
			{
				// this is fine, we reset the console color if possible anyway
			}
		}

		return exitCode;
	}

	private static void OnCancelKeyPress ( object? sender, ConsoleCancelEventArgs e )
	{
		try
		{
			// ctrl + C pressed
			Program.Instance.Interactive = false;
			qqdebvvw.sadsihhe();
		}
		finally
		{
			Console.ResetColor();
		}
	}
}
