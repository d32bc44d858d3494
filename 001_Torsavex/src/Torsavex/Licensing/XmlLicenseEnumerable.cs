/*
 * Lazily filters a license sequence and yields only licenses whose type parses, through
 * AssemblyConstraint, to the same ConstraintType as the factory type. The factory's constraint
 * type is fixed at construction, each license's is computed as it is reached, and every
 * enumeration restarts the source.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Torsavex.Licensing
{
	internal sealed class XmlLicenseEnumerable : IEnumerable<ILicense>
	{
		public static IEnumerable<ILicense> Enumerate(IEnumerable<ILicense> licenses,
			Type factoryType)
		{
			return new XmlLicenseEnumerable(licenses, factoryType);
		}

		/// <summary>
		/// Runs when Enumerate is called rather than at the first MoveNext, so a null source fails
		/// immediately.
		/// </summary>
		private XmlLicenseEnumerable(IEnumerable licenses, Type factoryType)
		{
			if (licenses == null)
			{
				throw new ArgumentNullException(nameof(licenses));
			}

			m_licenses = licenses;
			m_constraintAttr = AssemblyConstraint.Parse(factoryType.AssemblyQualifiedName).ConstraintType;
		}

		public IEnumerator<ILicense> GetEnumerator()
		{
			var current = m_licenses.GetEnumerator();

			try
			{
				while (current.MoveNext())
				{
					var license = (ILicense)current.Current;
					if (EqualsConstraint(license))
					{
						yield return license;
					}
				}
			}
			finally
			{
				(current as IDisposable)?.Dispose();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<ILicense>)this).GetEnumerator();
		}

		private bool EqualsConstraint(ILicense license)
		{
			var constraintAttr = AssemblyConstraint.Parse(license.GetType().AssemblyQualifiedName).ConstraintType;
			return Equals(constraintAttr, m_constraintAttr);
		}

		private IEnumerable m_licenses;
		private AssemblyConstraintType m_constraintAttr;
	}
}
