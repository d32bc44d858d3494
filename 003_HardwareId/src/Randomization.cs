/*
 * Holds the run settings that the argument parser fills in. Execute first loads each listed
 * plug-in assembly and registers its provider types with PluginManager.Default. It then prints a
 * hex string from a SeedableRand and, when the seed is non-empty, a SHA256 hash of it. Load and
 * instantiation failures are wrapped in an ApplicationException that names the failing path or
 * type, and the first one ends the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

internal sealed class Randomization
{
    /// <summary>
    /// Single shared instance used by both Main and the Ctrl+C handler.
    /// </summary>
    public static readonly Randomization Default = new Randomization();

    private List<string> assemblies;
    private bool confirm;
    private string inPath;
    private bool log;
    private int iterations;
    private byte[] seedBytes;
    private int? generationSize;

    public List<string> Assemblies
    {
        get
        {
            // Created on first access, so callers may add paths without assigning a list first.
            if (this.assemblies == null)
                this.assemblies = new List<string>();

            return this.assemblies;
        }

        internal set { this.assemblies = value; }
    }

    public bool Confirm
    {
        get { return this.confirm; }
        set { this.confirm = value; }
    }

    public string InPath
    {
        set { this.inPath = value; }
    }

    public bool Log
    {
        set { this.log = value; }
    }

    public int Iterations
    {
        get { return this.iterations; }
        set { this.iterations = value; }
    }

    public byte[] SeedBytes
    {
        get { return this.seedBytes; }
        set { this.seedBytes = value; }
    }

    public int? GenerationSize
    {
        get { return this.generationSize; }
        set { this.generationSize = value; }
    }

    internal void Execute()
    {
        if (this.Confirm)
            Harness.DisplayHeader();

        AddAssemblies();

        // The SeedableRand constructor argument comes from Iterations, with the default 0 replaced
        // by 32.
        int seedSize = this.Iterations;
        if (seedSize == 0)
            seedSize = 32;

        byte[] seed = this.SeedBytes;
        SeedableRand rand = new SeedableRand(seedSize);
        // With a null seed the generator's own seed is left in place. An empty array is still
        // assigned, but it skips the hash below.
        if (seed != null)
        {
            rand.Seed = seed;
        }

        // Passes 5 to GenerateHexString when GenerationSize is null.
        Output.WriteLine("    C: {0}", rand.GenerateHexString(this.GenerationSize ?? 5));

        if (seed != null && seed.Length != 0)
        {
            SHA256 sha = new SHA256();
            Output.WriteLine("Input: {0}", sha.GetHash(seed));
        }
    }

    private void AddAssemblies()
    {
        foreach (string assemblyPath in this.Assemblies)
        {
            try
            {
                Assembly assembly = LoadAssembly(assemblyPath);
                AddProviders(assembly);
            }
            catch (Exception x)
            {
                throw new ApplicationException(string.Format("Error loading obfuscator plug-in “{0}”: {1}", assemblyPath, x.Message), x);
            }
        }
    }

    private Assembly LoadAssembly(string uri)
    {
        // An existing file is loaded by its full path, because Assembly.LoadFile requires an
        // absolute path. Any other string is treated as an assembly name.
        if (File.Exists(uri))
            return Assembly.LoadFile(Path.GetFullPath(uri));

        return Assembly.Load(uri);
    }

    private void AddProviders(Assembly assembly)
    {
        // Keeps exported types that are assignable to at least one of the three provider base
        // types.
        Type[] providerTypes = assembly.GetExportedTypes().Where(type => new[] { typeof(VolumeProvider), typeof(DestinationProvider), typeof(SeedProvider) }.Any(parentType => parentType.IsAssignableFrom(type))).ToArray();
        if (providerTypes.Length > 0)
        {
            PluginManager pluginManager = PluginManager.Default;
            foreach (Type providerType in providerTypes)
            {
                try
                {
                    object provider = Activator.CreateInstance(providerType);
                    // A type deriving from several provider bases is registered once per base, and
                    // every registration shares the same instance.
                    foreach (Type parentType in new[] { typeof(VolumeProvider), typeof(DestinationProvider), typeof(SeedProvider) }.Where(parentType => parentType.IsAssignableFrom(providerType)))
                    {
                        pluginManager.AddProvider(parentType, provider);
                    }
                }
                catch (Exception x)
                {
                    // The type name is added here, and AddAssemblies wraps this exception again
                    // with the assembly path.
                    throw new ApplicationException(string.Format("Error loading provider type “{0}”: {1}", providerType.FullName, x.Message), x);
                }
            }
        }
    }
}
