namespace Torsavex.Licensing
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.Contracts;

    /// <summary>
    /// Contract for a license's named fields; adds lookup by field name on top of the ordinary
    /// collection members.
    /// </summary>
    internal interface IFieldCollection : ICollection<Field>
    {
        ///<summary>
        /// Gets a <see cref="Field"/> by name.
        ///</summary>
        Field this[string name]
        {
            get;
        }
    }

    /// <summary>
    /// Contract for a license's restrictions; lookups are by restriction type, generic or runtime.
    /// </summary>
    internal interface IRestrictionCollection : ICollection<Restriction>
    {
        ///<summary>
        /// Attempts to find the <see cref="Restriction"/> with the type <typeparamref name="T"/>.
        ///</summary>        
        T Find<T>() where T : Restriction;

        ///<summary>
        /// Attempts to find the <see cref="Restriction"/> with the type <paramref name="type"/>.
        ///</summary>
        Restriction Find(Type type);
    }
}
