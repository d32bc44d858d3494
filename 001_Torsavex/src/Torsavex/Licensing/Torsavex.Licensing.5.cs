namespace Torsavex.Licensing
{
	using Torsavex.Licensing.SystemInformation;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Xml;

	/// <summary>
	/// Represents a regular expression built from a wildcard pattern.
	/// </summary>
	internal sealed class WildcardRegex : Regex
	{
		/// <summary>
		/// Converts the given wildcard <paramref name="pattern"/> to a regular expression pattern.
		/// </summary>
		/// <param name="pattern">The wildcard pattern.</param>
		/// <returns>The regular expression pattern.</returns>
		public static string WildcardToRegex(string pattern)
		{
			return "" + Regex.Escape(pattern).Replace("", "").Replace("", "") + "";
		}

		/// <summary>
		/// Determines whether the given <paramref name="pattern"/> contains wildcard characters.
		/// </summary>
		/// <param name="pattern">The pattern.</param>
		/// <returns><c>true</c> if the pattern contains wildcards; otherwise, <c>false</c>.</returns>
		public static bool HasWildcards(string pattern)
		{
			return pattern.IndexOfAny("".ToCharArray()) != -1;
		}

		public WildcardRegex(string pattern)
			: base(WildcardToRegex(pattern))
		{
		}

		public WildcardRegex(string pattern, RegexOptions options)
			: base(WildcardToRegex(pattern), options)
		{
		}
	}

	/// <summary>
	/// Represents the envorinment Torsavex.Licensing is running on.
	/// </summary>
	internal sealed class AbstractEnvironmentInformation : IEnvironmentInformation
	{
		/// <summary>
		/// The one and only instance.
		/// </summary>
		public static readonly AbstractEnvironmentInformation Instance = new AbstractEnvironmentInformation();

		/// <summary>
		/// Gets a value indicating whether the current environment is a (known) virtual environment.
		/// </summary>
		/// <value><c>true</c> if the current environment is a virtual environment; otherwise, <c>false</c>.</value>
		public bool IsVirtualEnvironment
		{
			get
			{
				return VirtualEnvironmentInformation.IsVirtualEnvironment;
			}
		}

		/// <summary>
		/// Gets the name of the environment if it is a virtual environment.
		/// </summary>
		/// <value>The name of the environment.</value>
		public string VirtualEnvironment
		{
			get
			{
				return VirtualEnvironmentInformation.KnownVirtualEnvironment;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this system clock has been rollback.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the system clock is know to have been rollback.; otherwise, <c>false</c>.
		/// </value>
		public bool IsSystemClockRollback
		{
			get
			{
				return SystemTimeVerifier.IsSystemTimeRolledBack();
			}
		}

		/// <summary>
		/// Gets the name of the application.
		/// </summary>
		/// <value>The name of the application.</value>
		public string ApplicationName
		{
			get
			{
				return ApplicationInformation.ExecutionName;
			}
		}

		/// <summary>
		/// Gets the name of the process starting the application.
		/// </summary>
		/// <value>The name of the application.</value>
		public string ProcessName
		{
			get
			{
				return this.ApplicationName;
			}
		}

		/// <summary>
		/// Gets the number of running instances of the same process returned by <see cref="ApplicationName" />.
		/// </summary>
		/// <value>The instance count.</value>
		public int InstanceCount
		{
			get
			{
				try
				{
					return ApplicationInformation.ExecutionNameInstanceCount;
				}
				catch (Exception)
				{
					var result = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length;
					return result;
				}
			}
		}

		/// <summary>
		/// Gets the application version.
		/// </summary>
		/// <value>The application version.</value>
		public string ApplicationVersion
		{
			get
			{
				return SystemTimeVerifier.GetApplicationVersion();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this application is running as a 64bit process.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is 64bit process; otherwise, <c>false</c>.
		/// </value>
		public bool Is64BitProcess
		{
			get
			{
				return Environment.Is64BitProcess;
			}
		}

		/// <summary>
		/// Gets the license usage mode for the specified <paramref name="context"/>.
		/// </summary>
		/// <param name="context">The context.</param>
		public string GetLicenseUsageMode(ILicenseContext context)
		{
			return context != null ? context.ContextName : string.Empty;
		}
	}

	/// <summary>
	/// Represents the Torsavex license context.
	/// </summary>
	internal sealed class InternalLicenseContext : Torsavex.Licensing.TorsavexLicenseContext
	{
		/// <summary>
		/// Gets the context name.
		/// </summary>
		public override string ContextName
		{
			get
			{
				return typeof(TorsavexLicense).Assembly.GetName().Name;
			}
		}
	}

	/// <summary>
	/// De-/Serializer for <see cref="BetaRestriction"/>.
	/// </summary>
	internal sealed class BetaRestrictionSerializer : RestrictionDeSerializer, ILicenseSerializable
	{
		private readonly BetaRestriction restriction;

		public BetaRestrictionSerializer(BetaRestriction restriction)
			: base(restriction)
		{
			this.restriction = restriction;
		}

		public void Read(object source)
		{
			var r = source as XmlReader;

			if (r == null)
			{
				return;
			}

			while (r.Read())
			{
				if (XmlNodeType.Element == r.NodeType)
				{
					if (r.Name == BetaRestriction.TagTorsavexLicenseBetaRestriction)
					{
						var ac = r.AttributeCount;

						for (var i = 0; i < ac; i++)
						{
							r.MoveToAttribute(i);

							if (IsNamespaceDeclaration(r))
							{
								continue;
							}

							if (r.Name == BetaRestriction.TagBuildType)
							{
								this.restriction.BuildType = r.Value;
							}
						}
					}
					else if (r.Name == BetaRestriction.TagRecentChanges)
					{
						this.restriction.RecentChanges = AsString(r);
					}
				}
			}
		}

		public void Write(object dest)
		{
			var w = dest as XmlWriter;

			if (w != null)
			{
				if (string.IsNullOrEmpty(this.restriction.BuildType) == false)
				{
					w.WriteAttributeString(BetaRestriction.TagBuildType, this.restriction.BuildType);
				}

				if (string.IsNullOrEmpty(this.restriction.RecentChanges) == false)
				{
					w.WriteElementString(BetaRestriction.TagRecentChanges, this.restriction.RecentChanges);
				}
			}
		}
	}

	/// <summary>
	/// De-/Serializer for <see cref="DomainRestriction"/>.
	/// </summary>
	internal sealed class DomainRestrictionSerializer : RestrictionDeSerializer, ILicenseSerializable
	{
		private readonly DomainRestriction restriction;

		public DomainRestrictionSerializer(DomainRestriction restriction)
			: base(restriction)
		{
			this.restriction = restriction;
		}

		public void Read(object source)
		{
			var r = source as XmlReader;

			if (r == null)
			{
				return;
			}

			while (r.Read())
			{
				if (XmlNodeType.Element == r.NodeType)
				{
					if (r.Name == DomainRestriction.TagTorsavexLicenseDomainRestriction)
					{
						var ac = r.AttributeCount;

						for (var i = 0; i < ac; i++)
						{
							r.MoveToAttribute(i);

							if (IsNamespaceDeclaration(r))
							{
								continue;
							}

							switch (r.Name)
							{
								case DomainRestriction.TagDomain:
									this.restriction.Domain = r.Value;
									break;

								case DomainRestriction.TagRole:
									this.restriction.Role = r.Value;
									break;

								case DomainRestriction.TagPrincipal:
									this.restriction.Role = r.Value;
									break;
							}
						}
					}
				}
			}
		}

		public void Write(object dest)
		{
			var w = dest as XmlWriter;

			if (w != null)
			{
				if (string.IsNullOrEmpty(this.restriction.Domain) == false)
				{
					w.WriteAttributeString(DomainRestriction.TagDomain, this.restriction.Domain);
				}

				if (string.IsNullOrEmpty(this.restriction.Role) == false)
				{
					w.WriteAttributeString(DomainRestriction.TagRole, this.restriction.Role);
				}
			}
		}
	}

	/// <summary>
	/// De-/Serializer for <see cref="HardwareRestriction"/>.
	/// </summary>
	internal sealed class HardwareRestrictionSerializer : RestrictionDeSerializer, ILicenseSerializable
	{
		private readonly HardwareRestriction restriction;

		public HardwareRestrictionSerializer(HardwareRestriction restriction)
			: base(restriction)
		{
			this.restriction = restriction;
		}

		public void Read(object source)
		{
			var r = source as XmlReader;

			if (r == null)
			{
				return;
			}

			while (r.Read())
			{
				if (XmlNodeType.Element == r.NodeType)
				{
					if (r.Name == HardwareRestriction.TagTorsavexLicenseHardwareRestriction)
					{
						var ac = r.AttributeCount;

						for (var i = 0; i < ac; i++)
						{
							r.MoveToAttribute(i);
							IsNamespaceDeclaration(r);
						}
					}
					else if (r.Name == HardwareRestriction.TagHardwareKey)
					{
						this.restriction.HardwareKey = AsString(r);
					}
					else if (r.Name == HardwareRestriction.TagData)
					{
						var dataAsString = AsString(r);

						if (string.IsNullOrEmpty(dataAsString) == false)
						{
							this.restriction.Data = Convert.FromBase64String(dataAsString);
						}
					}
				}
			}
		}

		public void Write(object dest)
		{
			var w = dest as XmlWriter;

			if (w != null)
			{
				if (string.IsNullOrEmpty(this.restriction.HardwareKey) == false)
				{
					w.WriteElementString(HardwareRestriction.TagHardwareKey, this.restriction.HardwareKey);
				}

				if (this.restriction.Data != null)
				{
					if (this.restriction.Data.Length > 0)
					{
						w.WriteElementString(HardwareRestriction.TagData, Convert.ToBase64String(this.restriction.Data));
					}
				}
			}
		}
	}

	/// <summary>
	/// Implements <see cref="ILicenseBuilderProvider" /> for <see cref="Torsavex.Licensing.XmlLicense"/>.
	/// </summary>
	internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<Torsavex.Licensing.XmlLicense>, ILicenseBuilderProvider
	{
		#region ILicenseBuilderProvider Members

		public ILicenseBuilder GetLicenseBuilder()
		{
			return new XmlLicenseBuilder();
		}

		#endregion ILicenseBuilderProvider Members
	}

	/// <summary>
	/// Represents a collection of licenses.
	/// </summary>
	internal sealed class ImplicitLicensesList : IEnumerable<ILicense>
	{
		private IEnumerable enumerable;

		private JustAssemblyIdentity assembly;

		/// <summary>
		/// Enumerates all given <paramref name="licenses"/> based
		/// on the assembly of <paramref name="type"/>.
		/// </summary>
		/// <param name="licenses">The licenses.</param>
		/// <param name="type">A type whichs assembly is used.</param>
		/// <returns>A enumeration of all valid licenses.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="licenses"/> is null while <paramref name="type"/> is not.</exception>
		public static IEnumerable<ILicense> Enumerate(IEnumerable<ILicense> licenses, Type type)
		{
			if (null == type)
			{
				return licenses;
			}

			return new Torsavex.Licensing.ImplicitLicensesList(licenses, type);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImplicitLicensesList" /> class.
		/// </summary>
		/// <param name="licenses">The licenses.</param>
		/// <param name="type">The type.</param>
		private ImplicitLicensesList(IEnumerable licenses, Type type)
		{
			if (null == licenses)
			{
				throw new ArgumentNullException(nameof(licenses));
			}

			this.enumerable = licenses;
			this.assembly = QualifiedTypeName.Parse(type.AssemblyQualifiedName).Assembly;
		}

		public IEnumerator<ILicense> GetEnumerator()
		{
			foreach (ILicense current in this.enumerable)
			{
				if (null != current.Assemblies &&
					current.Assemblies.Count > 0 && this.MatchAssemblyName(current) == false)
				{
					continue;
				}

				yield return current;
			}
		}

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion IEnumerable Members

		private bool MatchAssemblyName(ILicense license)
		{
			if (null == license)
			{
				throw new ArgumentNullException(nameof(license));
			}

			foreach (var an in license.Assemblies)
			{
				var implicitAssembly = JustAssemblyIdentity.Parse(an);

				if (string.Equals(this.assembly.Name, implicitAssembly.Name, StringComparison.OrdinalIgnoreCase) == false)
				{
					if (WildcardRegex.HasWildcards(implicitAssembly.Name) == false)
					{
						continue;
					}

					if (new WildcardRegex(implicitAssembly.Name).IsMatch(this.assembly.Name) == false)
					{
						continue;
					}
				}

				if (null != implicitAssembly.Token)
				{
					if (this.assembly.Token == null)
					{
						continue;
					}

					if (implicitAssembly.Token.Equals(this.assembly.Token, StringComparison.OrdinalIgnoreCase) == false)
					{
						continue;
					}
				}

				if (null != implicitAssembly.Version)
				{
					if (this.assembly.Version == null)
					{
						continue;
					}

					if (AssemblyVersion.TryParse(implicitAssembly.Version, out var v) == false)
					{
						continue;
					}

					if (v.Match(this.assembly.Version) == false)
					{
						continue;
					}
				}

				return true;
			}

			return false;
		}
	}
}
