/*
 * Holds the parts of an assembly-style display name and turns them into one comma-separated
 * string, or parses such a string back into parts. Parse splits the input into a leading name and
 * key=value pairs and passes each one to a property setter. Every setter clears the cached text,
 * so FullName rebuilds it on the next read and reuses it until another part changes. ToString
 * returns the same cached text.
 */
using System;
using System.Text;
using Torsavex.Licensing;

namespace Torsavex.Licensing
{
	internal sealed class AssemblyDisplayName
	{
		private string name;

		private string culture;

		private string version;

		private string publicKeyToken;

		/// <summary>
		/// Cache for FullName. Null means it is stale, and every setter resets it to null.
		/// </summary>
		private string fullName;

		private bool retargetable;

		private bool windowsRuntime;

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
				this.fullName = null;
			}
		}

		public string Culture
		{
			get
			{
				return this.culture;
			}
			set
			{
				this.culture = value;
				this.fullName = null;
			}
		}

		public string Version
		{
			get
			{
				return this.version;
			}
			set
			{
				this.version = value;
				this.fullName = null;
			}
		}

		public string PublicKeyToken
		{
			get
			{
				return this.publicKeyToken;
			}
			set
			{
				this.publicKeyToken = value;
				this.fullName = null;
			}
		}

		public bool Retargetable
		{
			set
			{
				this.retargetable = value;
				this.fullName = null;
			}
		}

		public bool WindowsRuntime
		{
			set
			{
				this.windowsRuntime = value;
				this.fullName = null;
			}
		}

		public string FullName
		{
			get
			{
				if (this.fullName != null)
				{
					return this.fullName;
				}
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(this.name);
				// Version is skipped when it is null or empty, but culture and token are skipped
				// only when null. An empty culture or token is written as a fixed replacement
				// string rather than left out.
				if (!string.IsNullOrEmpty(this.version))
				{
					// Each component is written as the same separator string, then its own key
					// string, then its value.
					stringBuilder.Append(ktxxmrfd.yrebargx("", 58896));
					stringBuilder.Append(ktxxmrfd.yrebargx("", 61833));
					stringBuilder.Append(this.version);
				}
				if (this.culture != null)
				{
					stringBuilder.Append(ktxxmrfd.yrebargx("", 58896));
					stringBuilder.Append(ktxxmrfd.yrebargx("", 59574));
					stringBuilder.Append(this.culture.Length == 0 ? ktxxmrfd.yrebargx("", 60509) : this.culture);
				}
				if (this.publicKeyToken != null)
				{
					stringBuilder.Append(ktxxmrfd.yrebargx("", 58896));
					stringBuilder.Append(ktxxmrfd.yrebargx("", 63457));
					stringBuilder.Append(this.publicKeyToken.Length == 0 ? ktxxmrfd.yrebargx("", 57830) : this.publicKeyToken);
				}
				if (this.retargetable)
				{
					stringBuilder.Append(ktxxmrfd.yrebargx("", 60119));
				}
				if (this.windowsRuntime)
				{
					stringBuilder.Append(ktxxmrfd.yrebargx("", 61842));
				}
				return this.fullName = stringBuilder.ToString();
			}
		}

		public static AssemblyDisplayName Parse(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 59002));
			}
			if (value.Length == 0)
			{
				throw new ArgumentException(ktxxmrfd.yrebargx("", 62335));
			}
			AssemblyDisplayName result = new AssemblyDisplayName();
			// Example: "Lib, Version=1.0" splits into "Lib" and " Version=1.0". After trimming,
			// the first becomes Name and the second gives the pair "Version" and "1.0", whose key
			// is lowercased before matching.
			string[] parts = value.Split(new char[] { ',' });
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i].Trim();
				if (i == 0)
				{
					result.Name = part;
					continue;
				}
				// Only the whole part is trimmed, so spaces around '=' stay in the key or value. A
				// part with no '=' or with a second '=' throws, and so does an empty part such as
				// the one after a trailing comma.
				string[] pair = part.Split(new char[] { '=' });
				if (pair.Length != 2)
				{
					throw new ArgumentException(ktxxmrfd.yrebargx("", 61468));
				}
				string key = pair[0].ToLowerInvariant();
				// A key that matches none of the constants is ignored without error, and a
				// repeated key overwrites the earlier value.
				if (key == ktxxmrfd.yrebargx("", 60816))
				{
					result.Version = pair[1];
				}
				else if (key == ktxxmrfd.yrebargx("", 58427) || key == ktxxmrfd.yrebargx("", 62710))
				{
					result.Culture = pair[1];
				}
				else if (key == ktxxmrfd.yrebargx("", 63340))
				{
					result.PublicKeyToken = pair[1];
				}
				else if (key == ktxxmrfd.yrebargx("", 63150))
				{
					// The flag becomes true only when the value equals one constant, ignoring
					// case. Any other value sets it to false.
					result.Retargetable = ktxxmrfd.yrebargx("", 58907).Equals(pair[1], StringComparison.OrdinalIgnoreCase);
				}
				else if (key == ktxxmrfd.yrebargx("", 61213))
				{
					result.WindowsRuntime = ktxxmrfd.yrebargx("", 59612).Equals(pair[1], StringComparison.OrdinalIgnoreCase);
				}
			}
			return result;
		}

		internal AssemblyDisplayName()
		{
		}

		public AssemblyDisplayName(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 57757));
			}
			this.name = name;
		}

		public AssemblyDisplayName(string name, string version)
		{
			if (name == null)
			{
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 60198));
			}
			this.name = name;
			this.version = version;
		}

		public override string ToString()
		{
			return this.FullName;
		}
	}
}
