/*
 * Reads command-line options into one shared settings object, optionally prints a banner taken
 * from assembly attributes, loads plug-in assemblies and then prints a machine key built from the
 * selected hardware components. Program.Main hands the arguments to the command-line handler,
 * which fills IdModule.Instance, and calls Run only when the handler returns 0. Run loads plug-ins
 * first, registering their instances in the shared license service registry, and then creates the
 * generator with the components, salt and group size. A Ctrl+C handler clears the Proceed flag on
 * the same instance and flushes the log.
 */
namespace HardwareId
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Reflection;

   internal sealed class ProgramInfo
   {
      /// <summary>
      /// Each field caches one attribute value, and null means not yet read; when an attribute is
      /// missing, the empty result is not cached, so the lookup repeats on every call.
      /// </summary>
      private static string title;
      private static string fileVersion;
      private static string copyright;

      public static string Title
      {
         get
         {
            if (title != null)
            {
               return title;
            }

            object[] va = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            if (va.Length == 0)
            {
               return string.Empty;
            }

            // The assignment stores the value and returns it, so later calls take the early return
            // above.
            return title = ((AssemblyTitleAttribute)va[0]).Title;
         }
      }

      public static string FileVersion
      {
         get
         {
            if (fileVersion != null)
            {
               return fileVersion;
            }

            object[] va = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            if (va.Length == 0)
            {
               return string.Empty;
            }

            return fileVersion = ((AssemblyFileVersionAttribute)va[0]).Version;
         }
      }

      public static string Copyright
      {
         get
         {
            if (copyright != null)
            {
               return copyright;
            }

            object[] va = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (va.Length == 0)
            {
               return string.Empty;
            }

            return copyright = ((AssemblyCopyrightAttribute)va[0]).Copyright;
         }
      }

      public static void PrintBanner()
      {
         ConsoleLog.Message(string.Format("{0} version {1}", Title, FileVersion));
         ConsoleLog.Message(string.Empty);
         // The © sign is written as the ASCII text (C).
         ConsoleLog.Message(Copyright.Replace("©", "(C)"));
      }
   }

   internal sealed class IdModule
   {
      /// <summary>
      /// Main and the cancel handler both work on this single instance.
      /// </summary>
      public static readonly IdModule Instance = new IdModule();
      private List<string> pluginAssemblies;
      private bool showBanner;
      private string commandLine;
      private bool proceed;
      /// <summary>
      /// Zero stands for the default: Run then uses 32, cast to the hardware components flag type.
      /// </summary>
      private int components;
      private byte[] key;
      /// <summary>
      /// Null means Run falls back to a group size of 5.
      /// </summary>
      private int? groupSize;

      public bool ShowBanner
      {
         get
         {
            return this.showBanner;
         }

         set
         {
            this.showBanner = value;
         }
      }

      public string CommandLine
      {
         set
         {
            this.commandLine = value;
         }
      }

      public bool Proceed
      {
         set
         {
            this.proceed = value;
         }
      }

      public int Components
      {
         get
         {
            return this.components;
         }

         set
         {
            this.components = value;
         }
      }

      public byte[] Key
      {
         get
         {
            return this.key;
         }

         set
         {
            this.key = value;
         }
      }

      public int? GroupSize
      {
         get
         {
            return this.groupSize;
         }

         set
         {
            this.groupSize = value;
         }
      }

      public List<string> PluginAssemblies
      {
         get
         {
            // Created on first read so the handler can add paths without a null check; if the
            // internal setter stores null, the next read creates a fresh empty list.
            if (this.pluginAssemblies == null)
            {
               this.pluginAssemblies = new List<string>();
            }

            return this.pluginAssemblies;
         }

         internal set
         {
            this.pluginAssemblies = value;
         }
      }

      internal void Run()
      {
         if (this.ShowBanner)
         {
            ProgramInfo.PrintBanner();
         }

         // Plug-ins are registered before the generator is created and queried, so any services
         // they add are already in the shared registry.
         this.LoadPlugins();
         int components = this.Components;
         if (components == 0)
         {
            components = 32;
         }

         var key = this.Key;
         var gen = new Torsavex.Licensing.HardwareId((Torsavex.Licensing.HardwareComponents)components);
         // A null key leaves the generator's own salt untouched; an empty array is still assigned
         // but is not printed below.
         if (key != null)
         {
            gen.Salt = key;
         }

         ConsoleLog.Message("{0}", gen.ToMachineKey(this.GroupSize ?? 5));
         if (key != null && key.Length > 0)
         {
            var enc = new Renci.SshNet.Common.Hex();
            // The salt is printed in hex on its own line after the machine key.
            ConsoleLog.Message("{0}", enc.Encode(key));
         }
      }

      private void LoadPlugins()
      {
         // The first assembly that fails stops the loop; assemblies loaded before it stay
         // registered.
         foreach (string source in this.PluginAssemblies)
         {
            try
            {
               // Load the assembly and look for known types
               Assembly assembly = this.LoadAssembly(source);
               this.RegisterTypes(assembly);
            }
            catch (Exception ex)
            {
               throw new ApplicationException(string.Format("Cannot extend plug-in pool using assembly '{0}': {1}", source, ex.Message), ex);
            }
         }
      }

      private Assembly LoadAssembly(string fqn)
      {
         // An existing file is loaded by absolute path, because Assembly.LoadFile rejects relative
         // ones; any other text is treated as an assembly name for Assembly.Load.
         if (File.Exists(fqn))
         {
            return Assembly.LoadFile(Path.GetFullPath(fqn));
         }

         return Assembly.Load(fqn);
      }

      private void RegisterTypes(Assembly assembly)
      {
         Type[] knownTypes = new Type[] { typeof(Torsavex.Licensing.ISystemInformation), typeof(Torsavex.Licensing.IEnvironmentInformation), typeof(Torsavex.Licensing.INetworkInformation) };

         // Locate known- or indirectly related types in the assembly.
         var types = assembly.GetExportedTypes().Where(x => knownTypes.Any(y => y.IsAssignableFrom(x))).ToArray();

         // Instantiate types, register their output
         if (types.Length > 0)
         {
            Torsavex.Licensing.LicenseServices reg = Torsavex.Licensing.LicenseServices.Current;
            foreach (Type type in types)
            {
               try
               {
                  // This needs a public parameterless constructor; a type without one, or an
                  // abstract type, throws here, and the wrapped error ends plug-in loading.
                  var instance = Activator.CreateInstance(type);
                  foreach (Type target in knownTypes.Where(x => x.IsAssignableFrom(type)))
                  {
                     // One instance is registered under every interface it implements, so a class
                     // that implements both system and network information is added twice with the
                     // same object.
                     reg.AddService(target, instance);
                  }
               }
               catch (Exception ex)
               {
                  throw new ApplicationException(string.Format("Cannot extend plug-in pool: Error constructing '{0}': {1}", type.FullName, ex.Message), ex);
               }
            }
         }
      }
   }

   internal sealed class Program
   {
      [MTAThread]
      private static int Main(string[] args)
      {
         int rc = 0;

         Console.CancelKeyPress += new ConsoleCancelEventHandler(Program.OnCancelKeyPress);
         try
         {
            IdModule mod = IdModule.Instance;
            // A return of 0 runs the module, 2 becomes 0 without running, and any other value is
            // returned unchanged.
            rc = CommandLineHandler.Run(args, mod);

            /* '--help', '--version' or similar 'info' switches may not be caught by the host
             * and return rc=2. Avoid this case when actually calling the module. */
            if (rc == 0)
            {
               // Arguments are joined with single spaces, so any original quoting around arguments
               // that contain spaces is lost.
               mod.CommandLine = string.Join(" ", args);
               mod.Run();
            }
            else if (rc == 2)
            {
               rc = 0;
            }

            return rc;
         }
         catch (Exception ex)
         {
            // Every exception, including the wrapped plug-in errors, ends with exit code 1 after
            // being logged.
            rc = 1;
            ConsoleLog.Error(ex);
            return rc;
         }
         finally
         {
            // A failure here is swallowed so that it can't replace the return value or the
            // exception that is already in flight.
            try
            {
               // erase any color changes from the console
               Console.ResetColor();
            }
            catch
            {
            }
         }
      }

      /// <summary>
      /// e.Cancel stays false, so the process still ends after this handler; the flush runs first
      /// so that pending log output is written.
      /// </summary>
      private static void OnCancelKeyPress(object sender, ConsoleCancelEventArgs e)
      {
         try
         {
            // Tell running procedures to stop
            IdModule.Instance.Proceed = false;
            ConsoleLog.Flush();
         }
         finally
         {
            Console.ResetColor();
         }
      }
   }
}
