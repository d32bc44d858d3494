/*
 * Wraps an untyped sequence as an IEnumerable<ILicense>. It also keeps lookup data resolved from a
 * target type's assembly-qualified name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed partial class LicenseTypeFilter : IEnumerable<ILicense>
    {
        private IEnumerable innerEnumerable;
        private vyxtngtn targetInfo;

        private LicenseTypeFilter(IEnumerable innerEnumerable, Type targetType)
        {
            if (innerEnumerable == null)
                throw new ArgumentNullException("innerEnumerable");

            this.innerEnumerable = innerEnumerable;
            // The assembly-qualified name is resolved once, at construction, and only its cikwdepu
            // member is kept.
            targetInfo = vyxtngto.romqfcgx(targetType.AssemblyQualifiedName).cikwdepu;
        }
    }
}
