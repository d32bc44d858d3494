/*
 * Presents a non-generic sequence as an ILicense enumerable and stores the assembly identity of a
 * given type alongside it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed partial class LicenseCollectionWrapper : IEnumerable<ILicense>
    {
        private IEnumerable _This;
        private AssemblyIdentity _AssemblyIdentity;

        private LicenseCollectionWrapper(IEnumerable _This, Type _Type)
        {
            if ( _This == null )
            {
                throw new ArgumentNullException("_Type");
            }

            this._This = _This;
            // Only the assembly part of the parsed assembly-qualified name is stored.
            this._AssemblyIdentity = TypeIdentity.Parse(_Type.AssemblyQualifiedName).Assembly;
        }
    }
}
